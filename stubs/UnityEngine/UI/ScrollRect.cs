// Part of the engine stand-in: stands in for UnityEngine.UI.ScrollRect. The scroll state is kept as plain
// values (no layout, no dragging).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		private RectTransform FContent;
		private bool FHorizontal = true;
		private bool FVertical = true;
		private bool FInertia = true;
		private Vector2 FNormalizedPosition;

		public RectTransform content
		{
			get { return FContent; }
			set { FContent = value; }
		}

		public bool horizontal
		{
			get { return FHorizontal; }
		}

		public bool vertical
		{
			set { FVertical = value; }
		}

		public bool inertia
		{
			get { return FInertia; }
			set { FInertia = value; }
		}

		public float horizontalNormalizedPosition
		{
			get { return FNormalizedPosition.x; }
			set { FNormalizedPosition = new Vector2(value, FNormalizedPosition.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return FNormalizedPosition.y; }
			set { FNormalizedPosition = new Vector2(FNormalizedPosition.x, value); }
		}
	}
}
