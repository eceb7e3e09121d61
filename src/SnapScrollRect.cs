using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// Snaps the scroll position to the nearest item after a drag, rounding toward the drag direction,
/// and reports the centred item index.
/// </summary>
[RequireComponent (typeof(ScrollRect))]
public class SnapScrollRect : MonoBehaviour , IBeginDragHandler, IEndDragHandler{
	private ScrollRect scrollRect;
	private Tweener tweener;

	private float ScrollValue {
		get {
			return scrollRect.horizontal ? scrollRect.horizontalNormalizedPosition : scrollRect.verticalNormalizedPosition;
		}
		set {
			if (scrollRect.horizontal) {
				scrollRect.horizontalNormalizedPosition = value;
			} else {
				scrollRect.verticalNormalizedPosition = value;
			}
		}
	}

	public float time = 1.0f;
	public Ease ease = Ease.OutExpo;
	public event Action<int> OnItemCentered = (int a) => {};

	private float Old_ScrollValue;

	void Start () {
		scrollRect = GetComponent<ScrollRect> ();
		// Inertia is off so the list does not keep drifting after the snap tween has set the
		// target.
		scrollRect.inertia = false;
	}

	public void OnBeginDrag(PointerEventData eventData) {
		// A new drag stops the running snap so it does not fight the finger.
		if (tweener != null && tweener.IsActive()) {
			tweener.Kill (false);
		}
	}

	public void OnEndDrag(PointerEventData eventData) {
		int num = scrollRect.content.childCount;
		float itemScrollSize = 1.0f;
		if(num > 2) {
			// With 5 children each item is 1/4 of the normalized range; with 2 or fewer children
			// one step spans the whole range.
			itemScrollSize = 1.0f / (num-1);
		}
		float targetScrollValue;
		// Moving forward rounds up to the next item; otherwise it rounds down, so a value already on
		// an item stays there. For example, with a step of 0.25 and a value of 0.3, forward gives
		// 0.5 and backward gives 0.25.
		if (ScrollValue > Old_ScrollValue) {
			targetScrollValue = Mathf.Clamp01 (Mathf.CeilToInt (ScrollValue / itemScrollSize) * itemScrollSize);
		} else {
			targetScrollValue = Mathf.Clamp01 (Mathf.FloorToInt (ScrollValue / itemScrollSize) * itemScrollSize);
		}
		tweener = DOTween.To (() => ScrollValue, (float v) => ScrollValue = v, targetScrollValue, time).SetEase (ease);
		// The index is read from the target, not the current position, so listeners hear about the
		// item before the tween ends.
		int item = Mathf.RoundToInt (targetScrollValue * (num-1));
		OnItemCentered (item);

		// The target is kept as the base for the next drag's direction test.
		Old_ScrollValue = targetScrollValue;
	}
}
