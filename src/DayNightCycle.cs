/*
 * Plays a day-night animation at the speed in ratio and restores its phase from a stored value at
 * start. It reduces the animator's time to a 0–1 phase that IsDawn, IsDusk, IsDay and IsNight test
 * against fixed ranges.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{
	private Animator _anim;

    public float ratio;

	void Start ()
	{
		_anim = GetComponent<Animator> (); 
		_anim.speed = ratio;

        if(PlayerPrefs.HasKey(GameConstants.DAY_CYCLE_KEY))
        {
			float normalizedTime = EncryptedPlayerPrefs.GetFloat(GameConstants.DAY_CYCLE_KEY);
            ResumeDayNightCycle(normalizedTime);
        }
	}

	void Update ()
	{
		if (Logic.GetInstance ().isPaused) 
		{
			return;	
		}

		_anim.speed = ratio;
    }
	
	public void OnSliderChanged (float val)
	{
        ratio = val;
		_anim.speed = val; 					 
	}

	public float GetNormalizedTime ()
	{
		if (_anim == null) { return 0f; }

		float time = _anim.GetCurrentAnimatorStateInfo (0).normalizedTime;

		// normalizedTime keeps counting across loops, so 2.35 becomes 0.35 here.
		return time - Mathf.Floor (time);	 
	}

    public bool IsDawn ()
    {
		float normalizedTime = GetNormalizedTime ();

		return normalizedTime > .015f && normalizedTime <= .04f;
    }

    public bool IsDusk ()
    {
		float normalizedTime = GetNormalizedTime ();

		return normalizedTime > .23f && normalizedTime <= .30f;
    }

	public bool IsDay ()
	{	
		float normalizedTime = GetNormalizedTime ();

		// Day is (0, 0.3] plus (0.6, 1] and night is (0.3, 0.6], so 0.45 is night and 0.7 is day;
		// dusk (0.23, 0.30] lies inside day, and exactly 0 is neither.
		return (normalizedTime > 0f && normalizedTime <= .3f) || (normalizedTime > .6f && normalizedTime <= 1f);
	}

	public bool IsNight ()
    {
		float normalizedTime = GetNormalizedTime ();

		return normalizedTime > 0.3f && normalizedTime <= 0.6f;
	}

	/// <summary>
	/// _anim is only set in Start, so this works only once Start has run.
	/// </summary>
	public void ResumeDayNightCycle(float val)
	{
		_anim.Play ("DayNightCycle", 0, val);
	}
}
