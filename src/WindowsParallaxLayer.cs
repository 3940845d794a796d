/*
 * Parallax layer whose tiles, once a positive _finalX limit is set, stop at that x and show the
 * windowless wall sprite near it; with no limit, tiles move freely.
 */
using UnityEngine;

public class WindowsParallaxLayer : ParallaxLayer
{
    public Sprite noWindowWall;

    override protected void FitOnLimit(int index, Vector3 newPos, Transform t, Vector2 size)
    {
        if (_finalX > 0)
        {
            // With limit 100 and width 10, a tile at 92 ends at 97 and fits, and since the next
            // tile would pass 100 it becomes a plain wall.
            if (newPos.x + (size.x / 2.0f) <= _finalX)
            {
                t.transform.position = newPos;
                if (newPos.x + 1.5f * size.x > _finalX)
                {
                    SpriteRenderer sr = t.gameObject.GetComponent<SpriteRenderer>();
                    if (sr)
                    {
                        sr.sprite = noWindowWall;
                    }
                }
            }
            else
            {
                // A tile that would cross the limit is clamped to end exactly on it, and scrolling
                // stops.
                isScrolling = false;
                newPos = new Vector3(_finalX - (size.x / 2.0f), newPos.y, newPos.z);
                t.transform.position = newPos;
                SpriteRenderer sr = t.gameObject.GetComponent<SpriteRenderer>();
                if (sr)
                {
                    sr.sprite = noWindowWall;
                }
            }
        }
        else
        {
            t.transform.position = newPos;
        }
    }
}
