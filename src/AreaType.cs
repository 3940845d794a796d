/*
 * Three area kinds: HQ, forest and football; AREA_HQ is the zero default.
 */
using UnityEngine;

public enum AreaType {
	AREA_HQ,
	AREA_FOREST,
	AREA_FOOTBALL
}
