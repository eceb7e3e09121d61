using UnityEngine;

/// <summary>
/// Stretches this panel to the full parent area minus the ad banner height at the top.
/// </summary>
public class TPlay_Content : MonoBehaviour 
{
	// Use this for initialization
	void Start()
	{
		RectTransform _transform = this.gameObject.GetComponent<RectTransform>();
		_transform.anchorMax = new Vector2(1f, 1f);
		_transform.anchorMin = new Vector2(0f, 0f);
		_transform.offsetMax = new Vector2(0f, (float)-THelper.AD_Height);
		_transform.offsetMin = new Vector2(0f, 0f);
	}
	// Update is called once per frame
	void Update()
	{
    }
}
