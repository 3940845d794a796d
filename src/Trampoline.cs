/*
 * On each 2D collision it launches the colliding object's Hero with jumpForce and plays the bounce
 * animation.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour
{
    public Vector2 jumpForce;
    public Animator anim;
    void OnCollisionEnter2D(Collision2D col)
    {
        Hero h = col.collider.gameObject.GetComponent<Hero>();
        h.TrampolineJump(jumpForce);
        anim.Play("Trampoline_Jump");
    }
}
