/*
 * When a Player-tagged collider hits it, plays its own AudioSource through SoundManager and starts
 * the Pie_Crash animation; its Destroy method only plays that animation.
 */
using UnityEngine;

public class Pie : MonoBehaviour {

    Animator _anim;
    AudioSource _pieSmash;

    // Use this for initialization
    void Start ()
    {
        _anim = GetComponent<Animator>();
        _pieSmash = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.tag == "Player")
        {
            SoundManager.GetInstance().PlayAudioSource(_pieSmash);
            Destroy();
        }
    }
    void Destroy()
    {
        _anim.Play("Pie_Crash");
    }
}
