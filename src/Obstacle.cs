/*
 * Tags an object as an obstacle that carries the HeroDeath it inflicts.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
    public HeroDeath cause;
}
