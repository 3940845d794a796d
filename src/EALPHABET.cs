/*
 * Two alphabet choices, Latin and Japanese; LATIN is the zero default.
 */
using UnityEngine;

public enum EALPHABET {
	LATIN,
	JAPANESE
}
