/*
 * Fades this object's image, and every child text and image, in from black. Awake records each
 * starting colour, Fader sets a countdown, and Update lowers it each frame and recolours
 * everything until it reaches zero, where the recorded colours are back.
 */
using UnityEngine;
using UnityEngine.UI;

public class TFader_Image : MonoBehaviour {
	private Image FSelf_Image;
	private Text[] FText_ary;
	private Color[] FText_Color_ary;

	private Image[] FImage_ary;
	private Color[] FImage_Color_ary;

	private float FFader_Time;

	private Color FDefault_Color;
	private Color FDisplay_Color;

	private float FFade_Time;

	void Awake () {
		FSelf_Image = this.GetComponent<Image> ();
		if (FSelf_Image) {
			FDefault_Color = FDisplay_Color = FSelf_Image.color;
		}

		FText_ary = transform.GetComponentsInChildren<Text> ();
		FText_Color_ary = new Color[FText_ary.Length];
		for (int i = 0; i < FText_Color_ary.Length; i++) {
			FText_Color_ary [i] = FText_ary [i].color;
		}

		FImage_ary = transform.GetComponentsInChildren<Image> ();
		FImage_Color_ary = new Color[FImage_ary.Length];
		for (int i = 0; i < FImage_Color_ary.Length; i++) {
			FImage_Color_ary [i] = FImage_ary [i].color;
		}
	}

	void Start () {
	}

	void Update () {
		if (FFader_Time > 0) {
			FFader_Time -= Time.deltaTime;
			if(FFader_Time < 0) {
				FFader_Time = 0;
			}
			FaderColor (FFader_Time);
		}
	}

	void FaderColor (float _t) {
		// Dividing by 0.25 means only the last quarter second is visible, because Lerp clamps.
		// Fader(1) stays black until 0.25 s remain, and at 0.125 s the colours are halfway back.
		_t /= 0.25f;
		for (int i = 0; i < FText_ary.Length; i++) {
			FText_ary [i].color = Color.Lerp (FText_Color_ary [i], Color.black, _t);
		}
		for (int i = 0; i < FImage_ary.Length; i++) {
			FImage_ary [i].color = Color.Lerp (FImage_Color_ary [i], Color.black, _t);
		}
		if (FSelf_Image) {
			FSelf_Image.color = Color.Lerp (FDisplay_Color, Color.black, _t);
		}
	}

	public void Fader(float _t) {
		FFade_Time = _t;
		FFader_Time = _t;
		FaderColor (FFader_Time);
	}
}
