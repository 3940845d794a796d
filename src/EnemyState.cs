/*
 * Two enemy states, running and jumping; ENEMY_RUN is the zero default.
 */
using UnityEngine;

public enum EnemyState {
	ENEMY_RUN,
	ENEMY_JUMP
}
