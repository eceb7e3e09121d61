/*
 * Shows a flag sprite chosen by country code. The sprite is loaded from Resources under flags/ and
 * cached in a dictionary shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class TFlag_Image : MonoBehaviour {
	private Image FSelf_Image;
	private string FCountry_Code;

	private static System.Collections.Generic.Dictionary<string, Sprite> Flags_Sprite_List = new System.Collections.Generic.Dictionary<string, Sprite>();

	void Awake () {
		FSelf_Image = this.GetComponent<Image> ();
	}

	void Start () {
	}

	void Update () {
	}

	public string Country_Code {
		set {
			// Codes are lowercased, so "US" and "us" share one cache entry, and null becomes an
			// empty code.
			if (value != null) {
				FCountry_Code = value.ToLower ();
			} else {
				FCountry_Code = string.Empty;
					
			}
			if (FSelf_Image) {
				Sprite _sprite;
				if (Flags_Sprite_List.TryGetValue (FCountry_Code, out _sprite)) {
					FSelf_Image.sprite = _sprite;
				
				} else {
					_sprite = Resources.Load<Sprite> ("flags/"+FCountry_Code.ToLower());
					// A sprite that fails to load is not cached, so it is looked up again next
					// time, and the previous sprite stays shown.
					if (_sprite != null) {
						Flags_Sprite_List.Add (FCountry_Code, _sprite);
						FSelf_Image.sprite = _sprite;
					}
				}
				gameObject.SetActive (true);
			}
		}
		get {
			return FCountry_Code;
		}
	}

	public void Hiden() {
		gameObject.SetActive (false);
	}
}
