/*
 * Lazily builds a single notice panel from a resource prefab under the Canvas, with localized
 * message text and two buttons. Awake finds the child widgets and wires the buttons, and Start
 * then sets the layout and fills in the texts. Exit loads the "ExitGame" scene and Retry reloads
 * the current one. OnDestroy clears the static instance so the next access recreates the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class TDiscount_Window : MonoBehaviour {
	static TDiscount_Window FInstance;

	public static TDiscount_Window Instance
	{
		get {
			if(FInstance==null){
				GameObject canvas = THelper.Get_GameObject("Canvas", true);
				TDiscount_Window prefab = Resources.Load<TDiscount_Window>("window/Discount_Window");
				FInstance = Instantiate<TDiscount_Window>(prefab);
				FInstance.gameObject.transform.SetParent(canvas.transform);
				// SetParent keeps the world scale, so the local scale is reset to one to keep the
				// panel's own size under the Canvas.
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Discount_Window";
			}
			return FInstance;
		}
	}

    private Text Message_Text;
    private Button  Retry_Button;
    private Text Retry_Button_Text;
    private Button  Exit_Button;
    private Text Exit_Button_Text;
    void Awake(){
        Message_Text = THelper.GetChild_Component<Text>(gameObject,"Message_Text", true);

        Exit_Button = THelper.GetChild_Component<Button>(gameObject,"Exit_Button", true);
        Exit_Button_Text = THelper.GetChild_Component<Text>(gameObject,"Exit_Button_Text", true);
        Exit_Button.onClick.AddListener(new UnityAction(
            ()=>{
                Application.LoadLevel("ExitGame");
            }
        ));

        Retry_Button = THelper.GetChild_Component<Button>(gameObject,"Retry_Button", true);
        Retry_Button_Text = THelper.GetChild_Component<Text>(gameObject,"Retry_Button_Text", true);
        Retry_Button.onClick.AddListener(new UnityAction(
            ()=>{
                Application.LoadLevel(Application.loadedLevel);
            }
        ));
    }
    

    void Start() {
    	RectTransform rt = gameObject.GetComponent<RectTransform>();
    	float ntopsta1 = 96;
		rt.anchorMax = new Vector2(1.0f,1.0f);
		rt.anchorMin = new Vector2(0.0f,0.0f);
		// The panel stretches over its whole parent except the top 96 units, which the negative
		// top offset leaves uncovered.
		rt.offsetMax = new Vector2(0.0f,0-ntopsta1);
		rt.offsetMin = new Vector2(0.0f,0.0f);
        
        Message_Text.text = TLang.Get("Discount");
        Exit_Button_Text.text = TLang.Get("Exit");
        Retry_Button_Text.text = TLang.Get("Retry");
	}
    void OnDestroy() {
		FInstance = null;
	}


	// Update is called once per frame
	void Update () {
	}

	public void Show(){
		gameObject.SetActive (true);
	}
	public void Hiden(){
		gameObject.SetActive (false);
	}
}
