/*
 * Keeps the Animator disabled from Start and enables it once DelayTime seconds of fixed-step time
 * have passed.
 */
using UnityEngine;

public class TAnimator_Delay : MonoBehaviour {

	private Animator Self_Animator;

	[Range(0, 10)]
	public float DelayTime;
	// Use this for initialization
	void Awake(){
	}
	void Start () {
		Self_Animator = GetComponent<Animator>();
		Self_Animator.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate () {
		if(Self_Animator.enabled == false){
			if(DelayTime >= 0){
				DelayTime -= Time.fixedDeltaTime;
				// Clamping leaves the field at 0. A DelayTime of 0 enables the Animator on the
				// first fixed step.
				if(DelayTime <= 0){
					DelayTime = 0;
					Self_Animator.enabled = true;
				}
			}
		}

	}
}
