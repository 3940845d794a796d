/*
 * Builds the scrolling level left to right by instantiating Section prefabs from the active Area,
 * with _lastFilledX marking where the next section's start goes. GenerateSections fills while that
 * x is on screen. CreateExitSection picks a different random area and places the old area's exit
 * and the new area's entrance. Section callbacks then activate the new area when the exit's end
 * shows and deactivate the old one once the exit's start leaves the left edge, and falling leaves
 * are triggered at random.
 */
using System;
using UnityEngine;

public class SectionGenerator : MonoBehaviour
{
    public Area firstArea;
    public Area[] areas;
    public float startingX;
    public GameObject startSection;
    public GameObject fallingLeaves;
    public float leavesDuration;
    [Range(0, 1)]
    public float leavesProbability;

    protected Area _activeArea;

    /// <summary>
    /// Advances to each placed section's end, to an entrance's rightmost extent, or to a stopped
    /// area's stop x.
    /// </summary>
    float _lastFilledX;
    float _timeToStartFallingLeaves;
    float _timeToStopFallingLeaves;
    Area _previousArea;
    Section _activeSection;
    Section _lastAreaSection;
    GameObject _previousGeneratedPrefab;

    void Awake()
    {
        _lastFilledX = startingX;
        fallingLeaves.GetComponent<ParticleSystem>().Stop();

        _activeArea = firstArea;
        _activeArea.gameObject.SetActive(true);

        foreach (Area a in areas)
        {
            if (a != _activeArea)
            {
                a.gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        if (Logic.GetInstance().isPaused)
            return;

        // Leaves may start only with no area change pending, but stopping is checked on every
        // unpaused frame.
        if (_previousArea == null && _activeArea.allowFallingLeaves)
        {
            GenerateFallingLeaves();
        }

        if (Time.time > _timeToStopFallingLeaves)
        {
            fallingLeaves.GetComponent<ParticleSystem>().Stop();
        }
    }

    private void PlaceEntrance(AreaType type)
    {
        if (_activeArea.entrancePrefab != null)
        {
            GameObject section = _activeArea.EntranceForAreaType(type);
            GameObject newSection = Instantiate(section);
            _activeSection = newSection.GetComponent<Section>();
            _activeSection.SetPosition(_lastFilledX);
            _previousGeneratedPrefab = section;
            _activeArea.PlacedEntrance();
        }
    }

    private void PlaceSection()
    {
        // With no section placed yet, startSection serves as the previous section, else the last
        // exit section.
        Section last = _activeSection;

        //si es la primera seccion del area y no hay entrance
        if (last == null && startSection != null)
        {
            last = startSection.GetComponent<Section>();
        }
        else if (last == null && _lastAreaSection != null)
        {
            last = _lastAreaSection.GetComponent<Section>();
        }

        GameObject section = GetSection();
        // Rerolls so a prefab is not placed twice running; a pool of one accepts the repeat, since
        // no other result exists.
        while (section == _previousGeneratedPrefab && _activeArea.sectionPool.Length > 1)
        {
            section = GetSection();
        }

        GameObject newSection = Instantiate(section);
        _activeSection = newSection.GetComponent<Section>();
        _activeSection.SetPosition(_lastFilledX);

        float nextStopPos = _activeArea.GetRightmostX();
        // In a stopped area a non-connection section must end before the area's stop x: e.g. with
        // stop x 50, a section ending at 55 is destroyed and the previous section stays active.
        // Either way filling resumes at the stop x.
        if (_activeArea.isStopped && !_activeSection.isConnection)
        {
            if (nextStopPos <= _activeSection.GetEndPos())
            {
                Destroy(newSection);
                _activeSection = last;
            }
            _lastFilledX = nextStopPos;
        }
        else
        {
            // Keeps the tint continuous by copying the previous section's painter colour.
            SetPainter sp = newSection.GetComponent<SetPainter>();
            if (sp != null && last != null)
            {
                SetPainter lastSP = last.GetComponent<SetPainter>();
                if (lastSP != null)
                {
                    sp.color = lastSP.color;
                }
            }

            _lastFilledX = _activeSection.GetEndPos();
            _previousGeneratedPrefab = section;

        }
    }

    public virtual GameObject GetSection()
    {
        return _activeArea.GetSection();
    }

    public void GenerateSections()
    {
        while (CameraInfo.IsXVisible(_lastFilledX) && !_activeArea.isStopped)
        {
            PlaceSection();
        }
    }

    public Area GetActiveArea()
    {
        return _activeArea;
    }

    public Section GetLastGeneratedSection()
    {
        return _activeSection;
    }

    public virtual void TouchedLeftSideOfScreen(Section s)
    {
        if (s == _lastAreaSection && _previousArea != _activeArea)
        {
            DisablePreviousArea();
        }
    }

    public void TouchedRightSideOfScreen(Section s)
    {
        if ((s == _lastAreaSection || _lastAreaSection == null) && _previousArea != null)
        {
            PrepareNewArea();
        }
    }

    void DisablePreviousArea()
    {
        if (_previousArea != null)
        {
            _previousArea.gameObject.SetActive(false);
            _previousArea = null;
        }
    }

    void RestoreTimeScale()
    {
    }

    public void SwitchArea()
    {
        _previousArea = _activeArea;
        // Draws until a different area comes up, so areas needs at least two distinct entries or
        // this never returns.
        while (_previousArea == _activeArea)
        {
            int rn = UnityEngine.Random.Range(0, areas.Length);
            _activeArea = areas[rn];
        }
        _activeArea.ResetEntrancePlacement();
    }

    public void PrepareNewArea()
    {
        _activeArea.gameObject.SetActive(true);
        _activeArea.Reset(_lastFilledX);

        if (_activeArea.entrancePrefab)
        {
            // An entrance placed by CreateExitSection is still the active section, so filling
            // continues past its rightmost extent.
            _lastFilledX = _activeSection.GetRightmostX();
        }

        _activeArea.StartShowing();
    }

    public GameObject CreateExitSection(float atX)
    {
        // SwitchArea runs first so _previousArea is the old area and the exit can match the new
        // area's type. The exit moves to atX, the new area's entrance follows at its end, and the
        // exit takes the colour of the active section, which is that entrance when one was placed.
        SwitchArea();
        GameObject createdExitSection = Instantiate(_previousArea.ExitForAreaType(_activeArea.areaType));
        _lastAreaSection = createdExitSection.GetComponent<Section>();
        Vector3 origPos = createdExitSection.transform.localPosition;
        createdExitSection.transform.localPosition = new Vector3(atX, origPos.y, origPos.z);
        _lastFilledX = _lastAreaSection.GetEndPos();
        PlaceEntrance(_previousArea.areaType);

        SetPainter sp = createdExitSection.GetComponent<SetPainter>();
        if (sp && _activeSection && _activeSection.GetComponent<SetPainter>())
        {
            Color c = _activeSection.GetComponent<SetPainter>().color;
            sp.color = c;
        }
        return createdExitSection;
    }

    void GenerateFallingLeaves()
    {
        float rn = UnityEngine.Random.Range(0f, 1f);
        // Rolled on every unpaused frame; after a run of leavesDuration seconds, another
        // leavesDuration must pass before the next, e.g. duration 5 starting at 10 stops at 15 and
        // may restart after 20.
        if (rn < leavesProbability && Time.time > _timeToStartFallingLeaves)
        {
            fallingLeaves.GetComponent<ParticleSystem>().Play();
            _timeToStopFallingLeaves = Time.time + leavesDuration;
            _timeToStartFallingLeaves = _timeToStopFallingLeaves + leavesDuration;
        }
    }

    public virtual void CancelInvokes()
    {
    }
}
