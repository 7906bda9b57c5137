// Stand-in for the GUI Animator tween component (GEAnim), not the library itself: each move is only logged.
using UnityEngine;

public enum eGUIMove { Self, SelfAndChildren }

public class GEAnim : MonoBehaviour {
	public void MoveIn (eGUIMove move) { Debug.Log(gameObject.name + " moves in"); }
	public void MoveOut (eGUIMove move) { Debug.Log(gameObject.name + " moves out"); }
}
