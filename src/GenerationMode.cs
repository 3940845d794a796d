/*
 * Two generation modes, building and forest; MODE_BUILDING is the zero default.
 */
using UnityEngine;

public enum GenerationMode {
	MODE_BUILDING,
	MODE_FOREST
}
