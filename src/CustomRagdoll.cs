using UnityEngine;

/// <summary>
/// A creature's body: its spawn set, its floating health bar and its sounds (2 the walk, 3 the run).
/// </summary>
public class CustomRagdoll : MonoBehaviour {
	public int spawnSet;
	public UIFollowTarget hudText;
	public UISlider healthBar;
	public AudioSource[] dinoSounds;
	public bool audioWalkSoundOnce;
	public bool audioRunSoundOnce;

	/// <summary>
	/// The creature goes limp once its health bar is empty.
	/// </summary>
	public bool IsRagdoll () {
		return healthBar.value <= 0;
	}
}
