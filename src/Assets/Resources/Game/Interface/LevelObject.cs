/*
 * Declares a read-write integer Level property for implementing types.
 */
using UnityEngine;

public interface LevelObject {
	int Level{set;get;}
}
