using UnityEngine;

/// <summary>
/// Counts the creatures that escape a level, and fails the mission past its allowance.
/// </summary>
public class GameController : MonoBehaviour {
	public static int escaped;

	void Start () {
		escaped = 0;
	}

	public void CheckEscaped () {
		if (escaped > MissionParameters.escapeAllowance) {
			Debug.Log("mission failed: " + escaped + " escaped");
			MenuController.loadLevels = false;
			Application.LoadLevel("Loading");
		}
	}
}
