// Stand-in for the iTween plugin: ScaleTo(GameObject, Hashtable) and Hash(...), run by an iTween component on the target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector3 FFrom;
	private Vector3 FTo;
	private float FTime;
	private float FElapsed;
	private string FEaseType;

	// Keys read: "scale" (Vector3), "time" (seconds), "easeType"; "loopType" "none" is the only loop used.
	// A new ScaleTo replaces a running one on the same object, as iTween does.
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		foreach (iTween _old in target.GetComponents<iTween>())
		{
			_old.enabled = false;
			Destroy(_old);
		}
		iTween _tween = target.AddComponent<iTween>();
		_tween.FFrom = target.transform.localScale;
		_tween.FTo = (Vector3)args["scale"];
		_tween.FTime = System.Convert.ToSingle(args["time"]);
		_tween.FEaseType = (string)args["easeType"];
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable _table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			_table[args[i]] = args[i + 1];
		return _table;
	}

	void Update()
	{
		FElapsed += Time.deltaTime;
		float _t = FTime <= 0 ? 1f : Mathf.Clamp01(FElapsed / FTime);
		float _k = Ease(FEaseType, _t);
		transform.localScale = new Vector3(
			FFrom.x + (FTo.x - FFrom.x) * _k,
			FFrom.y + (FTo.y - FFrom.y) * _k,
			FFrom.z + (FTo.z - FFrom.z) * _k);
		if (_t >= 1f)
		{
			enabled = false;
			Destroy(this);
		}
	}

	static float Ease(string easeType, float t)
	{
		switch (easeType)
		{
			case "easeOutBounce":
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + .984375f;
		}
		throw new System.ArgumentException("iTween stand-in: ease not implemented: " + easeType);
	}
}
