/*
 * Lazily creates a single busy indicator from a resource prefab under the scene's Canvas,
 * stretches it over its parent, and animates twelve images as a spinning grayscale gradient.
 * OnDestroy clears the static instance so the next access builds a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class TBusy_Window : MonoBehaviour {
	static TBusy_Window FInstance;

	public static TBusy_Window Instance
	{
		get {
			if(FInstance==null){
				GameObject canvas = THelper.Get_GameObject("Canvas", true);
				TBusy_Window prefab = Resources.Load<TBusy_Window>("window/Busy_Window");
				FInstance = Instantiate<TBusy_Window>(prefab);
				FInstance.gameObject.transform.SetParent(canvas.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Busy_Window";
			}
			return FInstance;
		}
	}
    private Image[] Loading_Image_ary = new Image[12]; 
    void Awake(){
        for(int i = 0;i<12;i++){
            Loading_Image_ary[i] = THelper.GetChild_Component<Image>(gameObject,string.Format("Loading_Image{0}",i), true);
        }
    }
       

    void OnDestroy() {
		FInstance = null;
	}

	// Use this for initialization
	void Start () {
		RectTransform rt = gameObject.GetComponent<RectTransform>();
		rt.anchorMax = new Vector2(1.0f,1.0f);
		rt.anchorMin = new Vector2(0.0f,0.0f);
		rt.offsetMax = new Vector2(0.0f,0.0f);
		rt.offsetMin = new Vector2(0.0f,0.0f);
		rt.anchoredPosition = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
        // The gradient moves on by one image every twelfth of a second. At Time.time 1.25, startid
        // is 15, so image 3 gets black and image 2 gets 11/12 of the way to white.
        int startid = (int)(Time.time * 12);
        for(int i = 0; i < 12; i++){
            Loading_Image_ary[(i+startid)%12].color = Color.Lerp(Color.black,Color.white,(float)i/12);
        }
    }

	public void Show(){
		gameObject.SetActive (true);
	}
	public void Hiden(){
		gameObject.SetActive (false);
	}
}
