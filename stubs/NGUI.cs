// Stand-in for the NGUI widgets that the scripts use, not NGUI itself: plain fields, nothing drawn.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour {
	public Color color = Color.white;
}

public class UIFollowTarget : MonoBehaviour {
	public Transform target;
}

/// <summary>Types the label's text out in NGUI; here the text stands whole at once.</summary>
public class TypewriterEffect : MonoBehaviour {
	public int charsPerSecond;
}

public class UISlider : MonoBehaviour {
	public float value = 1;
}
