// The host's level layout, built for each of "Level1" to "Level16" (see Host.cs).
using UnityEngine;

public partial class Host {
	void Level (int n) {
	}
}
