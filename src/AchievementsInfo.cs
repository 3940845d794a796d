/*
 * Maps game-level achievement ids to per-platform ids and reports progress through Unity's Social
 * API. Start builds the two lookup tables, and unlocking reports 100 percent progress after
 * translating the id for the running platform.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsInfo : MonoBehaviour {

	public string [] achievementsIds;

	public string [] iOSIds;

	public string [] androidIds;

	Dictionary<string,string> translationIOS;

	Dictionary<string,string> translationAndroid;

	void Start(){
		translationIOS = new Dictionary<string, string> ();
		translationAndroid = new Dictionary<string, string> ();
		int count = 0;
		// The three arrays are parallel, so entry i of achievementsIds pairs with entry i of
		// iOSIds and androidIds; if an id repeats, its last pair wins.
		foreach (string ach in achievementsIds) {
			translationAndroid [ach] = androidIds [count];
			translationIOS [ach] = iOSIds [count];
			count++;
		}
	}

	string GetIOSAchievementWithId(string achievementId){
		return translationIOS [achievementId];
	}

	string GetAndroidAchievementWithId(string achievementId){
		return translationAndroid [achievementId];
	}

	string GetPlatformSpecificAchievementId(string achievementId){
		// Every platform other than the iPhone player uses the Android table.
		return Application.platform == RuntimePlatform.IPhonePlayer ? GetIOSAchievementWithId (achievementId) : GetAndroidAchievementWithId (achievementId);
	}

	public void UnlockAchievementWithId(string achievementId){
		ReportProgressForAchievementId (100, achievementId);
	}

	public void ReportProgressForAchievementId(float progress, string achievementId){
		string achievement = GetPlatformSpecificAchievementId (achievementId);

		// The completion callback ignores the result.
		Social.ReportProgress (achievement, progress, (bool success) => {
		});

	}
}
