/*
 * A level chunk bounded by start and end marker objects. It is placed by its start marker. It
 * tells the section generator once when its start scrolls off the left of the camera and once when
 * its end becomes visible. It destroys itself after its rightmost sprite or collider extent has
 * also passed the left edge, and all of this is skipped while the game is paused.
 */
using UnityEngine;

public class Section : MonoBehaviour
{
    public GameObject start;
    public GameObject end;
    public bool isConnection;
    float _rightmostX;
    bool _notifiedStartInvisible;
    bool _notifiedEndVisible;
	public float maxSpeeed = -1f;

    void OnDrawGizmos()
    {
        //large area that the player can walk thorugh
        Gizmos.color = new Color(1f, 1f, 0, 0.15F);
        
        float sectionSize = 0f;
        if (start && end)
        {
            sectionSize = end.transform.position.x - start.transform.position.x;
        }
        Vector3 p = new Vector3((start.transform.position.x + sectionSize * 0.5f), 0.5f, 1f);
        Vector3 s = new Vector3(sectionSize, 26.5f, 1f);
        Gizmos.DrawCube(p, s);
    }

    void Start()
    {
        _rightmostX = GetRightmostX();
    }

    public float GetRightmostX()
    {
        return GetRightmostXAux(transform);
    }

    /// <summary>
    /// Recursive over this transform and every descendant: a node offers its x plus its sprite
    /// width, or its 2D collider width if it has no sprite, or 0 with neither, and the largest
    /// value wins. E.g. a root with neither and a child sprite at x 3, width 2, gives 5.
    /// </summary>
    float GetRightmostXAux(Transform t)
    {
        float rightmostX = -99999;
        SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
        BoxCollider2D col2D = t.gameObject.GetComponent<BoxCollider2D>();
        float thisLimit = 0.0f;
        if (sr != null)
        {
            thisLimit = t.position.x + sr.bounds.size.x;
        }
        else if (col2D != null)
        {
            thisLimit = t.position.x + col2D.bounds.size.x;
        }

        if (thisLimit > rightmostX)
        {
            rightmostX = thisLimit;
        }

        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            thisLimit = GetRightmostXAux(child);
            if (thisLimit > rightmostX)
            {
                rightmostX = thisLimit;
            }
        }
        return rightmostX;
    }

    void Update()
    {
        if (Logic.GetInstance().isPaused)
            return;

        if (CameraInfo.IsXToTheLeft(start.transform.position.x) && !_notifiedStartInvisible)
        {
            Logic.GetInstance().GetSectionGenerator().TouchedLeftSideOfScreen(this);
            _notifiedStartInvisible = true;
        }

        if (CameraInfo.IsXVisible(GetEndPos()) && !_notifiedEndVisible)
        {
            Logic.GetInstance().GetSectionGenerator().TouchedRightSideOfScreen(this);
            _notifiedEndVisible = true;
        }

        // Only a positive extent, measured once in Start, can trigger destruction.
        if (_rightmostX > 0 && CameraInfo.IsXToTheLeft(_rightmostX))
        {
            Destroy(gameObject);
        }
    }

    public void SetPosition(float posX)
    {
        Vector3 startOriginalPos = transform.position;
        // Shifts the root so the start marker lands on posX while keeping their offset: root at
        // 10, start at 12 and posX 30 moves the root to 28.
        transform.position = new Vector3(posX + (startOriginalPos.x - start.transform.position.x), startOriginalPos.y, startOriginalPos.z);
    }

    public float GetEndPos()
    {
        return end.transform.position.x;
    }
}
