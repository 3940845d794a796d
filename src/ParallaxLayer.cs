/*
 * Scrolls a background layer against the camera at a fixed rate and recycles child pieces that
 * leave the view by moving them forward, so the layer repeats. Start caches each direct child with
 * its SpriteRenderer and BoxCollider2D in index-aligned lists. Each Update shifts the parent and
 * measures each child's width and visibility from its renderer, its box collider or its child
 * colliders. It raises _lastX to the right edge of visible children and moves a child ahead when
 * it stops being visible. StopAtX sets a limit that FitOnLimit enforces by ending scrolling, and
 * Reset puts the layer and its children back at their start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxLayer : MonoBehaviour
{

    public bool log;
    /// <summary>
    /// Fraction of camera movement applied in the opposite direction; with rate 0.5, a camera step
    /// of 2 units to the right moves the layer 1 unit to the left.
    /// </summary>
    public float rate;
    //if this is set will be used instead of the renderer's width
    public float customWidth;
    public float imageOverlapFix;

    /// <summary>
    /// Multiplier on a child's width that gives the recycle jump; 3 pieces 4 units wide jump 12
    /// units.
    /// </summary>
    public int numberRepeatingElements;

    //should the layer stop scrolling at some point? (eg clouds)
    public bool isScrolling = true;
    public bool shouldHideWhenStopped;
    public float resetPosX;

    Vector3 _lastCamPos;
    protected List<Transform> _children;
    /// <summary>
    /// Per-child visibility from the previous frame; a child is recycled only on the frame it turns
    /// from visible to not visible.
    /// </summary>
    protected bool[] _wasVisible;
    protected float _lastX;
    /// <summary>
    /// Stop limit set by StopAtX; zero or below means no limit.
    /// </summary>
    protected float _finalX;

    List<SpriteRenderer> _renderers;
    List<BoxCollider2D> _colliders;

    void Start()
    {
        _lastCamPos = Camera.main.transform.position;

        _children = new List<Transform>();
        _renderers = new List<SpriteRenderer>();
        _colliders = new List<BoxCollider2D>();
        // Only direct children are collected; a child without a SpriteRenderer or BoxCollider2D
        // leaves a null entry, so all three lists keep the same indices.
        foreach (Transform child in transform)
        {
            _children.Add(child);
            _renderers.Add(child.GetComponent<SpriteRenderer>());
            _colliders.Add(child.gameObject.GetComponent<BoxCollider2D>());
        }
        _wasVisible = new bool[_children.Count];
        for (int i = 0; i < _wasVisible.Length; i++)
        {
            _wasVisible[i] = false;
        }
    }

    void Log(string str)
    {
    }

    void Update()
    {
        //when the game is paused
        if (Logic.GetInstance().isPaused)
        {
            //don't do anything
            return;
        }

        if (null == _children)
        {
            return;
        }
        // Get the change in the camera's position
        Vector3 camPos = CameraInfo.cam.transform.position;
        Vector3 change = camPos - _lastCamPos;

        // Move the parent transform by our rate
        Vector3 p = transform.position;
        transform.position = new Vector3(p.x - (change.x * rate), p.y, p.z);

        _lastCamPos = camPos;

        //layers start from x = 0
        float halfOfLayerWidth = 0.0f;
        for (int i = 0; i < _children.Count; i++)
        {
            Transform layerChild = _children[i];
            SpriteRenderer layerRenderer = _renderers[i];
            BoxCollider2D layerCollider = _colliders[i];

            bool isVisible = false;
            Collider2D[] childColliders = null;
            if (layerRenderer)
            {
                isVisible = layerRenderer.isVisible;
                float r = layerChild.position.x + layerRenderer.bounds.size.x;
                // _lastX only grows while the layer runs; Reset sets it back to zero.
                if (r > _lastX && isVisible)
                {
                    _lastX = r;
                }
            }
            //layer child might have just box colliders
            else if (layerCollider)
            {
                isVisible = CameraUtils.IsVisible2D(layerCollider);
                float r = layerChild.position.x + layerCollider.bounds.size.x;
                if (r > _lastX && isVisible)
                {
                    _lastX = r;
                    Log("lastx is " + _lastX);
                }
            }
            //there are levels where the child has a spritesheet with a box collider2D for the entire spritesheet
            else
            {
                // This branch needs at least one Collider2D under the child and takes the width of
                // the first one.
                childColliders = layerChild.GetComponentsInChildren<Collider2D>();
                isVisible = CameraUtils.IsVisible2D(childColliders);
                float r = layerChild.position.x + childColliders[0].bounds.size.x;
                if (r > _lastX && isVisible)
                {
                    _lastX = r;
                    Log("lastx is " + _lastX);
                }
            }


            Vector2 size;
            // A customWidth above 0.1 is used as the full jump distance and is not multiplied by
            // numberRepeatingElements.
            if (customWidth > 0.1f)
            {
                halfOfLayerWidth = customWidth;
                size = new Vector2(halfOfLayerWidth, 0f);

            }
            else if (layerRenderer)
            {
                size = layerRenderer.bounds.size;
                halfOfLayerWidth = numberRepeatingElements * size.x;

            }
            else
            {
                size = layerCollider ? layerCollider.bounds.size : childColliders[0].bounds.size;
                halfOfLayerWidth = numberRepeatingElements * size.x;
            }

            if (!isVisible && _wasVisible[i])
            {
                if (isScrolling)
                {
                    Vector3 newPos = new Vector3(layerChild.position.x + halfOfLayerWidth + imageOverlapFix, layerChild.position.y,
                        layerChild.position.z);
                    FitOnLimit(i, newPos, layerChild, size);
                }
            }
            else if (!isScrolling && shouldHideWhenStopped && _finalX > 0.0f)
            {
                if (layerChild.position.x >= _finalX)
                {
                    layerChild.gameObject.SetActive(false);
                }
            }

            _wasVisible[i] = isVisible;
        }
    }

    public void Reset()
    {
        isScrolling = true;
        _finalX = 0.0f;
        _lastX = 0.0f;
        //tutorial slides
        if (_wasVisible != null)
        {
            for (int i = 0; i < _wasVisible.Length; i++)
            {
                _wasVisible[i] = false;
            }
        }
        // Order matters: the layer returns to resetPosX, the children are laid out again, and the
        // stored camera position is refreshed so the next Update does not treat the camera's jump
        // as scrolling.
        transform.localPosition = new Vector3(resetPosX, transform.localPosition.y, transform.localPosition.z);
        RepositionChildrenNextToCamera();
        _lastCamPos = Camera.main.transform.position;

    }

    /// <summary>
    /// Walks every descendant of root depth first and adds change to each SpriteRenderer's
    /// sortingOrder; root's own renderer is not changed.
    /// </summary>
    public void ChangeZOrderAux(GameObject root, int change)
    {
        int childCount = root.transform.childCount;
        if (0 == childCount)
        {
            return;
        }
        for (int i = 0; i < childCount; i++)
        {
            Transform child = root.transform.GetChild(i);
            SpriteRenderer r = child.GetComponent<SpriteRenderer>();
            if (r)
            {
                r.sortingOrder += change;
            }
            ChangeZOrderAux(child.gameObject, change);


        }
    }

    private void RepositionChildrenNextToCamera()
    {
        if (_children == null)
        {
            return;
        }
        for (int i = 0; i < _children.Count; i++)
        {
            Transform child = _children[i];
            //activate current child
            child.gameObject.SetActive(true);
            Vector2 size;
            //there were visible bugs with floating point, so custom width is pretty handy
            if (customWidth > 0.1f)
            {
                size = new Vector2(customWidth, 0f);
            }
            else if (_renderers[i])
            {
                size = _renderers[i].bounds.size;
            }
            else
            {
                size = _colliders[i] ? _colliders[i].bounds.size : child.GetComponentInChildren<Collider2D>().bounds.size;
            }
            // Children are placed in a row from local x 0 by index; with width 4 they land at 0, 4
            // and 8.
            Vector3 newPos = new Vector3(0f + (size.x * i), child.localPosition.y, child.localPosition.z);
            child.localPosition = newPos;

        }
    }

    protected virtual void FitOnLimit(int index, Vector3 newPos, Transform t, Vector2 size)
    {
        Log("going to stop at " + _finalX + " nr of repeating elements " + numberRepeatingElements);
        if (_finalX > 0.0f)
        {
            // The move is accepted only while newPos.x plus half the width stays at or before
            // _finalX. With _finalX 100, newPos.x 95 and width 8, the result 99 passes. Width 12
            // gives 101, which stops the whole layer and leaves the child where it is.
            if (newPos.x + size.x / 2 <= _finalX)
            {
                t.transform.position = newPos;
            }
            else
            {
                isScrolling = false;
            }
        }
        else
        {
            t.transform.position = newPos;
        }

    }

    public float GetLastX()
    {
        return _lastX;
    }

    public void StopAtX(float x)
    {
        _finalX = x;
        Log("finalX is " + _finalX);
    }
}
