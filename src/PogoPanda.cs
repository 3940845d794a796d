/*
 * Makes a physics body hop without end: Start draws one random interval between intervalMin and
 * intervalMax, and each Jump reschedules itself with that same interval.
 */
using UnityEngine;

public class PogoPanda : MonoBehaviour
{
    public float force;
    public float intervalMin;
    public float intervalMax;

    public float horizontalForce;

    private Rigidbody2D _body;
    private Vector2 _forceVector;
    private Animator _anim;

    private float interval;
    AudioSource _pogoSound;

    Hero hero;

    // Use this for initialization
    void Start ()
    {
	    _body = GetComponent<Rigidbody2D>();
        _anim = GetComponent<Animator>();
        _pogoSound = GetComponent<AudioSource>();
        _pogoSound.volume = 0.5f;
        // what we need to do here is random the interval in which the jump will occur
        interval = Random.Range(intervalMin, intervalMax);
        Invoke("Jump", interval);
        hero = Logic.GetInstance().hero;
    }

    void Jump()
    {
        // Volume drops by 9 times the frame's deltaTime once the hero is to the right and
        // otherwise rises by 3.5 times it, one step per hop; AudioSource keeps volume within 0 to
        // 1.
        if (hero.transform.position.x > transform.position.x)
        {
            fadeOut();
        }
        else
        {
            fadeIn();
        }
        // Flipping the sign before each impulse makes consecutive hops alternate left and right.
        horizontalForce *= -1.0f;
        _body.AddForce(new Vector2(horizontalForce, force),ForceMode2D.Impulse);
        _anim.Play("PogoPandaIdle", 0, 0f);
        SoundManager.GetInstance().PlayAudioSource(_pogoSound);
        Invoke("Jump", interval);
    }

    void fadeIn()
    {
        _pogoSound.volume += 3.5f * Time.deltaTime;
    }
    
    void fadeOut()
    {
        _pogoSound.volume -= 9f * Time.deltaTime;
    }

}
