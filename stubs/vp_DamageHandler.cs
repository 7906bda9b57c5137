// Stand-in for UFPS's damage handler (vp_DamageHandler), not UFPS itself: a health that hits lower.
using UnityEngine;

public class vp_DamageHandler : MonoBehaviour {
	public float CurrentHealth = 100;
	public void Damage (float damage) { CurrentHealth -= damage; }
}
