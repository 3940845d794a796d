/*
 * Waits until a Player-tagged collider enters its trigger, then pushes its body along x with a
 * force of speed on every physics step and plays its engine sound. moveHazard is never cleared,
 * and nothing happens while Logic reports a pause.
 */
using UnityEngine;

public class RCCar : MonoBehaviour {
    public float speed;
    private Rigidbody2D _body;
    private bool moveHazard=false;
    private AudioSource engineSound;
    Hero telletix;


    // Use this for initialization
    void Start()
    {
        _body = GetComponent<Rigidbody2D>();
        engineSound = GetComponent<AudioSource>();
        engineSound.volume = 0.6f;
        telletix = Logic.GetInstance().hero;
    }

    // Update is called once per frame
    void Update()
    {
        //when the game is paused
        if (Logic.GetInstance().isPaused)
        {
            //don't do anything
            return;
        }
        if (moveHazard) {
            // Engine volume fades out at 0.4 per second once the hero has passed the car and fades
            // in at 0.1 per second while the hero is behind it; the sound stops when the hero
            // dies.
            if (telletix.transform.position.x > transform.position.x)
            {
                fadeOut();
            }
            else
            {
                fadeIn();
            }
            if (telletix.IsDead())
            {
                engineSound.Stop();
            }
        }
    }

    void FixedUpdate()
    {
        //when the game is paused
        if (Logic.GetInstance().isPaused)
        {
            //don't do anything
            return;
        }
        if (moveHazard)
        {
            _body.AddForce(new Vector2(speed, 0));
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            moveHazard = true;
            SoundManager.GetInstance().PlayAudioSource(engineSound);
        }
    }
    void fadeIn()
    {
        engineSound.volume +=  0.1f * Time.deltaTime;
    }

    void fadeOut()
    {
        engineSound.volume -=  0.4f * Time.deltaTime;
    }


}
