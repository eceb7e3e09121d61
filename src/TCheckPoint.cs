/*
 * Acts as a checkpoint trigger. When a Player-tagged collider enters, each TCheckPoint found at
 * Start is told whether it is this one, so only this one ends up checked. The Checked setter
 * updates the Animator and plays the clip only on a change. Every true assignment copies position,
 * time and star data into TMap_Manger's static fields.
 */
using UnityEngine;

public class TCheckPoint : MonoBehaviour {
	private TCheckPoint[] FCheckPoints;
	private Animator FAnimator;

	public AudioClip CheckPoint_AudioClip;

	private bool FChecked;

	// Use this for initialization
	void Awake () {
		FAnimator = GetComponent<Animator>();
	}
	
	void Start () {
		FCheckPoints = FindObjectsOfType<TCheckPoint>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag != "Player")
			return;
		
		for(int i=0; i<FCheckPoints.Length; i++) {
			FCheckPoints[i].Checked = (FCheckPoints[i] == this) ? true : false;
		}
	}

	public bool Checked {
		get { return FChecked; }
		set {
			if(value != FChecked) {
				FChecked = value;
				FAnimator.SetBool("Checked", FChecked);
				if(FChecked) THelper.PlaySound(CheckPoint_AudioClip);	
			}
			if(FChecked) {
				//紀錄位置
				Debug.Log("x:" + TTimer_Group.Instance.Star);
				TMap_Manger.CheckPoint_Flag = true;
 				TMap_Manger.CheckPoint_Pos = this.transform.position;
 				TMap_Manger.CheckPoint_Time_Sec = TTimer_Group.Instance.Time_Sec;
 				TMap_Manger.CheckPoint_Star = TTimer_Group.Instance.Star;
 				// Only the first Star entries are copied, so both arrays must hold at least that
 				// many.
 				for(int i = 0; i < TTimer_Group.Instance.Star; i++) {
 					TMap_Manger.CheckPoint_Star_Position_ary[i] = TTimer_Group.Instance.Star_Position_ary[i];
 				}
			}
		}
	}
}
