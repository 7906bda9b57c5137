using UnityEngine;

/// <summary>
/// Set on each spawn point; AgentSpawn hands the flags to the creature spawned there.
/// </summary>
public class SpawnBehaviour : MonoBehaviour {
	public float flyLevel;
	public bool startInAir;
	public bool eat;
	public bool run;
}
