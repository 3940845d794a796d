/*
 * Cross-fades background sprites through a repeating morning, afternoon and night cycle. Each
 * period lasts periodLength seconds. The elapsed fraction of the period drives the sprites' alpha,
 * capped at maxAlpha, and ChangeDayTime moves to the next phase and restarts the timer.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	public float periodLength;
	public float maxAlpha;

	public SpriteRenderer backgroundMorning;
	public SpriteRenderer backgroundAfternoon;
	public SpriteRenderer backgroundNight;

	enum DayTime{
		DAY_MORNING,
		DAY_AFTERNOON,
		DAY_NIGHT
	}

	DayTime _dayTime;

	float _startPeriodTimestamp;

	void Start () {
		_dayTime = DayTime.DAY_MORNING;
		_startPeriodTimestamp = Time.time;
	}

	void Update () {
		if(Logic.GetInstance().isPaused){
			return;
		}

		float diff = Time.time - _startPeriodTimestamp;
		// factor grows from 0 to 1 across a period; for example, periodLength 60 with 30 seconds
		// elapsed gives 0.5.
		float factor = diff / periodLength;

		switch(_dayTime){
		case DayTime.DAY_MORNING:
			backgroundAfternoon.color = new Color(backgroundAfternoon.color.r, backgroundAfternoon.color.g, backgroundAfternoon.color.b, (factor > maxAlpha) ? maxAlpha : factor);
			break;
		case DayTime.DAY_AFTERNOON:
			// The afternoon sprite fades out as night fades in. With maxAlpha 0.8 and factor 0.1,
			// the afternoon alpha stays at 0.8 and night is 0.1.
			backgroundAfternoon.color = new Color(backgroundAfternoon.color.r, backgroundAfternoon.color.g, backgroundAfternoon.color.b, (1.0f - factor > maxAlpha) ? maxAlpha : 1.0f - factor);
			backgroundNight.color = new Color(backgroundNight.color.r,backgroundNight.color.g, backgroundNight.color.b, (factor > maxAlpha) ? maxAlpha : factor);
			break;
		case DayTime.DAY_NIGHT:
			// Night only fades out here, and the morning sprite's alpha is never changed.
			backgroundNight.color = new Color(backgroundNight.color.r, backgroundNight.color.g, backgroundNight.color.b, (1.0f - factor > maxAlpha) ? maxAlpha : 1.0f - factor);
			break;
		}

		if (Time.time > _startPeriodTimestamp + periodLength) {
			ChangeDayTime();
		}
	}

	void ChangeDayTime(){
		switch(_dayTime){
		case DayTime.DAY_MORNING:
			_dayTime = DayTime.DAY_AFTERNOON;
			break;
		case DayTime.DAY_AFTERNOON:
			_dayTime = DayTime.DAY_NIGHT;
			break;
		case DayTime.DAY_NIGHT:
			_dayTime = DayTime.DAY_MORNING;
			break;
		}

		_startPeriodTimestamp = Time.time;
	}

	void TransitionBetweenBackgrounds(SpriteRenderer firstBackground, SpriteRenderer secondBackground, float factor){

	}
}
