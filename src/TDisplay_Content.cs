/*
 * On start, stretches this rect to fill its parent, leaving THelper.AD_Height free at the top and
 * 128 units at the bottom.
 */
using UnityEngine;

public class TDisplay_Content : MonoBehaviour {
	void Start () {
		// Resize to screen coordinates.
		RectTransform _myrect = gameObject.GetComponent<RectTransform> ();
		_myrect.anchorMax = new Vector2 (1.0f, 1.0f);
		_myrect.anchorMin = new Vector2 (0.0f, 0.0f);
		_myrect.offsetMax = new Vector2(0.0f, -THelper.AD_Height);
		_myrect.offsetMin = new Vector2 (0.0f, 128.0f);
	}

	void Update () {
	}
}
