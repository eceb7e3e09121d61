/*
 * Pulses this image between gray and white. A timer counts down and wraps every Flash_Time
 * seconds, and the image dims to gray around each wrap.
 */
using UnityEngine;
using UnityEngine.UI;

public class TFlash_Image : MonoBehaviour {
	private Image Self_Image;
	public float Flash_Time = 2.0f;
	private float Temp_Flash_Time;

	void Awake() {
		Self_Image = GetComponent<Image> ();
	}

	void Start () {
	}

	void Update () {
		if (Temp_Flash_Time >= 0) {
			Temp_Flash_Time -= Time.deltaTime;
			if (Temp_Flash_Time < 0) {
				Temp_Flash_Time += Flash_Time;
			}
		}
		// With Flash_Time 2, the last and first half second of each cycle fade through gray, and
		// the middle second stays white.
		float _t = Temp_Flash_Time /Flash_Time;
		if (_t > 0.75f) {
			Self_Image.color = Color.Lerp (Color.gray, Color.white, (1-_t)*4.0f);
		} else if (_t < 0.25f) {
			Self_Image.color = Color.Lerp (Color.gray, Color.white, _t*4.0f);
		} else {
			Self_Image.color = Color.white;
		}
	}
}
