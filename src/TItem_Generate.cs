/*
 * Acts as a pooled spawner. After StartTime runs out, it places an Item_Prefab copy 2 units below
 * itself every FrequencyTime seconds. It reuses an inactive item before instantiating a new one.
 * Items falling below y = -10 are deactivated, which returns them to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class TItem_Generate : MonoBehaviour {
	[Separator("物件產生器")]
	[Tooltip("啟動遲延時間")]
	public float StartTime;
	public GameObject Item_Prefab;

	[Tooltip("產生的頻率")]
	[Range(0.5f, 10f)]
	public float FrequencyTime = 5f;

	private List<GameObject> FItem_List;

	private float FDelay_Time;

	// Use this for initialization
	void Awake () {
		FItem_List = new List<GameObject>();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate () {
		for(int i = 0; i < FItem_List.Count; i++) {
			if(FItem_List[i].transform.position.y < -10){
				FItem_List[i].SetActive(false);
			}
		}
		if(StartTime > 0) {
			StartTime -= Time.fixedDeltaTime;
			if(StartTime <= 0) {
				StartTime = 0;
			}
			else {
				return;
			}
		}

		// FDelay_Time starts at 0, so the first item appears on the first fixed step after the
		// start delay. With FrequencyTime 5, the next one comes about 5 s later.
		if(FDelay_Time >= 0) {
			FDelay_Time -= Time.fixedDeltaTime;
			if(FDelay_Time <= 0) {
				FDelay_Time = FrequencyTime;

				GameObject item = null;
				for(int i = 0; i < FItem_List.Count; i++) {
					if(!FItem_List[i].gameObject.activeSelf) {
						item = FItem_List[i];
						break;
					}
				}
				if(item == null) {
					item = (GameObject)Instantiate(Item_Prefab);
					FItem_List.Add(item);
				}
				item.transform.SetParent(this.transform);
				item.transform.position = this.transform.position + new Vector3(0f, -2f, 0f);
				item.SetActive(true);
			}
		}
	}
}
