using UnityEngine;

/// <summary>
/// HERO_IDLE comes first, so a hero that has not started yet is idle.
/// </summary>
public enum HeroState {
	HERO_IDLE,
	HERO_RUN,
	HERO_SLIDE,
	HERO_JUMP,
	HERO_HIGH_JUMP,
	HERO_FALL,
	HERO_HIGH_FALL,
	HERO_LAND,
	HERO_DIE
}
