using UnityEngine;

/// <summary>
/// Set on each target of a walker; a walker that reaches a target with eat stops there to eat.
/// </summary>
public class TargetBehaviour : MonoBehaviour {
	public bool eat;
}
