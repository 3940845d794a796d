/*
 * Moves the object toward a target with SmoothDamp, optionally on one axis only. It eases dampTime
 * toward a new value over time, and it shakes the object in LateUpdate with a decaying intensity
 * before restoring the starting pose.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour 
{
	public float evolveToDampSpeed;
    public Transform target;
    public Vector3 offset;
    public float dampTime = 0.15f;

    public bool followX = true;
    public bool followY = true;

    private Vector3 velocity = Vector3.zero;
	private bool _shaking;
	private Vector3 originPosition;
	private Quaternion originRotation;
	private float _shake_intensity;
    public  float shake_decay = 0.01f;
    public float shake_intensity = 0.1f;
	private float _dampStart, _dampFinal, _factor;

    void Start ()
    { 
        // Zeroes offset on axes that are not followed, matching the delta masking in Update.
        if (!followX) {
            offset = new Vector3(0, offset.y, 0);
        }

        if (!followY) {
            offset = new Vector3(offset.x, 0, 0);
        }
    }
	
	void Update () 
	{
		if (Logic.GetInstance().isPaused)
		{
			return;
		}
		
	    if (target)
	    {
			Vector3 point = CameraInfo.cam.WorldToViewportPoint(target.position);
			// The delta is the target's distance from the world point at the center of
			// CameraInfo.cam's view, at the target's depth.
			Vector3 delta = target.position -  CameraInfo.cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
		    if (!followX)
		    {
		        delta = new Vector3(0, delta.y, 0);
		    }

		    if (!followY)
		    {
		        delta = new Vector3(delta.x, 0, 0);
		    }

		    Vector3 destination = transform.position + (delta + offset);

		    transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
	    }
		
		// A _dampFinal above 0 marks easing in progress; with evolveToDampSpeed 0.5, dampTime
		// moves from start to final over 2 seconds, and a target of 0 or less never starts.
		if (_dampFinal > 0 && _dampFinal != dampTime)
		{
			_factor += Time.deltaTime * evolveToDampSpeed;
			dampTime = Mathf.Lerp(_dampStart, _dampFinal, Mathf.Clamp(_factor, 0f, 1f));
			if (_factor >= 1f)
			{
				dampTime = _dampFinal;
				_dampFinal = 0;
			}
		}
	}

	public void EvolveDampTimeTo (float endDamp)
	{
		_dampStart = dampTime;
		_dampFinal = endDamp;
		_factor = 0;
	}

	void LateUpdate()
	{
		if (_shaking)
		{
			ApplyShake();
		}
	}

	public void StartShake()
	{
		if (!_shaking)
		{
			// Saved only when a shake begins, so a second StartShake mid-shake resets intensity
			// but keeps the first pose.
			originPosition = transform.localPosition;
			originRotation = transform.localRotation;
		}

		_shaking = true;
		_shake_intensity = shake_intensity;
	}

	private void ApplyShake()
	{
		if (_shake_intensity > 0)
		{
			transform.localPosition = originPosition + Random.insideUnitSphere * _shake_intensity;
			transform.localRotation = new Quaternion(
			originRotation.x + Random.Range(-_shake_intensity, _shake_intensity) * .2f,
			originRotation.y + Random.Range(-_shake_intensity, _shake_intensity) * .2f,
			originRotation.z + Random.Range(-_shake_intensity, _shake_intensity) * .2f,
			originRotation.w + Random.Range(-_shake_intensity, _shake_intensity) * .2f);
			// Decays per LateUpdate frame, so intensity 0.1 with decay 0.01 lasts about ten
			// frames.
			_shake_intensity -= shake_decay;
		}
		else
		{
			_shaking = false;
			transform.localPosition = originPosition;
			transform.localRotation = originRotation;
		}
	}
}
