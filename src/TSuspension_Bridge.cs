/*
 * At Start, fills the gap between the Start_Link and End_Link children with Chain_Link_prefab
 * copies. Each copy's DistanceJoint2D is linked to the previous body. End_Link is then joined to
 * the last link, and gets the joint added if it lacks one.
 */
using UnityEngine;

public class TSuspension_Bridge : MonoBehaviour {
	private GameObject Start_Link;
	public GameObject Chain_Link_prefab;
	private GameObject End_Link;

	// Use this for initialization
	void Awake () {
		Start_Link = THelper.GetChild_GameObject(this.gameObject, "Start_Link", true);
		End_Link = THelper.GetChild_GameObject(this.gameObject, "End_Link", true);
	}
	
	// Use this for initialization
	void Start () {
		Vector3 start_pos = Start_Link.transform.position;
		Vector3 end_pos = End_Link.transform.position;
		float distance = Vector3.Distance(start_pos, end_pos);

		Bounds tBounds = Chain_Link_prefab.GetComponent<SpriteRenderer>().bounds;

		// The count is how many sprite widths fit: 5 units over a 1.2-wide sprite gives 4 links.
		// With 0 links, End_Link connects straight to Start_Link.
		int number = Mathf.FloorToInt(distance / tBounds.size.x);

		GameObject tGameObject;
		GameObject LastGameObject = Start_Link;
		for(int i = 0; i< number; i++) {
			tGameObject = (GameObject)Instantiate(Chain_Link_prefab);
			tGameObject.transform.SetParent(this.transform);
			// Link i sits at fraction (i+1)/(number+1), so 4 links land at 1/5 through 4/5, with
			// equal gaps at both ends.
			tGameObject.transform.position = Vector3.Lerp(start_pos, end_pos, 1f/(number+1)*(i+1));
			tGameObject.GetComponent<DistanceJoint2D>().connectedBody = LastGameObject.GetComponent<Rigidbody2D>();
			LastGameObject = tGameObject;
		}
		DistanceJoint2D tDistanceJoint2D = End_Link.GetComponent<DistanceJoint2D>();
		if(tDistanceJoint2D == null) {
			tDistanceJoint2D = End_Link.AddComponent<DistanceJoint2D>(); 
		}
		tDistanceJoint2D.connectedBody = LastGameObject.GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
