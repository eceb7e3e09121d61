/*
 * Spins a ring of twelve child images by shading them from black to near-white, moving the
 * gradient one image every twelfth of a second, so it makes a full turn each second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TBusy_Image : MonoBehaviour {
	private Image[] Loading_Image_ary = new Image[12];

	void Awake() {
		for (int i = 0; i < 12; i++) {
			Loading_Image_ary [i] = THelper.GetChild_Component<Image> (gameObject, string.Format("Loading_Image{0}", i), true);
		}
	}

	void Start () {
	}

	void Update () {
		int _index = (int)(Time.time * 12);
		for (int i = 0; i < 12; i++) {
			Loading_Image_ary [(_index + i) % 12].color = Color.Lerp (Color.black, Color.white, i / 12.0f);
		}
	}

	public void Show() {
		gameObject.SetActive (true);
	}

	public void Hiden() {
		gameObject.SetActive (false);
	}
}
