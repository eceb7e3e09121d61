// Part of the engine stand-in: stands in for UnityEngine.UI.Graphic and the graphics built on it
// (Image, Text). Nothing is drawn; the values are kept as data.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private Color FColor = Color.white;

		public virtual Color color
		{
			get { return FColor; }
			set { FColor = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Image : Graphic
	{
		private Sprite FSprite;

		public Sprite sprite
		{
			get { return FSprite; }
			set { FSprite = value; }
		}
	}

	public class Text : Graphic
	{
		private string FText = string.Empty;

		public virtual string text
		{
			get { return FText; }
			set { FText = value ?? string.Empty; }
		}
	}
}
