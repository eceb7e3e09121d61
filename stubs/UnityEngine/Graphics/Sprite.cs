// Part of the engine stand-in: stands in for UnityEngine.Sprite: a rectangle of a texture with a pivot
// (normalized) and a pixels-per-unit scale.
namespace UnityEngine
{
	public class Sprite : Object
	{
		private Texture2D FTexture;
		private Rect FRect;
		private Vector2 FPivot;
		private float FPixelsPerUnit;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { FTexture = texture, FRect = rect, FPivot = pivot, FPixelsPerUnit = pixelsPerUnit };
		}

		public Texture2D texture { get { return FTexture; } }

		public Rect textureRect { get { return FRect; } }

		// Local bounds in world units, centred by the pivot.
		public Bounds bounds
		{
			get
			{
				var _size = new Vector3(FRect.width / FPixelsPerUnit, FRect.height / FPixelsPerUnit, 0);
				var _center = new Vector3(_size.x * (0.5f - FPivot.x), _size.y * (0.5f - FPivot.y), 0);
				return new Bounds(_center, _size);
			}
		}
	}
}
