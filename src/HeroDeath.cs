using UnityEngine;

/// <summary>
/// What killed the hero; an Obstacle carries one as its cause and Hero picks the death animation by it.
/// </summary>
public enum HeroDeath {
	DIE_HEAD_OBSTACLE,
	DIE_BELLY_OBSTACLE,
	DIE_BALL_POOL,
	DIE_MUD,
	DIE_BALLOON,
	DIE_PIE,
	DIE_BASKETBALL,
	DIE_SOCCER,
	DIE_FOOTBALL,
	DIE_PLAYER,
	DIE_LOG,
	DIE_BOWLING,
	DIE_DRONE,
	DIE_BOX,
	DIE_SLIDE,
	DIE_RC_CAR,
	DIE_HOLE
}
