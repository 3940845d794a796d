/*
 * Lets a slider scrub the day-night animation: each change jumps to the given phase, freezes the
 * animator at speed 0 and shows the value in a text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNightCycleDebug : MonoBehaviour
{
	private Animator _anim;
	public float ratio;
	public Text sliderRatio;

	void Start ()
	{
		_anim = GetComponent<Animator> (); 
		_anim.speed = ratio;
	}

	void Update ()
	{
		
	}

	public void OnSliderChanged (float val)
	{
        _anim.Play("DayNightCycle", 0, val);
        _anim.speed = 0;
        
        sliderRatio.text = val.ToString();
    }
}
