/*
 * Removes its own game object if, within checkDuration seconds of starting, it overlaps a trigger
 * collider tagged tagToCompare that has no DynamicObstacle component.
 */
using UnityEngine;

public class ObstacleOcclusionChecker : MonoBehaviour
{
    public string tagToCompare;
    public float checkDuration = 2f;

    float _creationTime;



    void Start()
    {
        _creationTime = Time.time;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Example: with the default of 2 seconds, a contact 2.5 seconds after Start is ignored.
        if (Time.time - _creationTime > checkDuration)
        {
            return;
        }
        if (col.tag == tagToCompare)
        {
            DynamicObstacle dynamicObstacle = col.gameObject.GetComponent<DynamicObstacle>();
            //obstacle dynamic, don't destroy it
            if (null == dynamicObstacle)
            {
                Destroy(this.gameObject);
            }
        }

    }

}
