/*
 * Three parameterless hooks: OnAwake, OnUpdate and OnMoveBound, each returning nothing.
 */
using UnityEngine;

public interface LevelBuilderExtener {
	void OnAwake();
	void OnUpdate();
	void OnMoveBound();
}
