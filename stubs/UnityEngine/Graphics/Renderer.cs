// Part of the engine stand-in: stands in for UnityEngine.Renderer, SpriteRenderer and LineRenderer.
// Nothing is drawn; the values are kept as data and bounds are computed from the sprite and transform.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool FEnabled = true;
		private Material FMaterial;

		public bool enabled
		{
			get { return FEnabled; }
			set { FEnabled = value; }
		}

		public Material material
		{
			get { return FMaterial; }
			set { FMaterial = value; }
		}

		// World-space axis-aligned box around the local bounds; a point at the position when there is none.
		public Bounds bounds
		{
			get
			{
				Bounds _local = LocalBounds();
				Vector3 _min = Vector3.zero, _max = Vector3.zero;
				for (int i = 0; i < 4; ++i)
				{
					var _corner = new Vector3((i & 1) == 0 ? _local.min.x : _local.max.x, (i & 2) == 0 ? _local.min.y : _local.max.y, 0);
					Vector3 _w = transform.TransformPoint(_corner);
					if (i == 0 || _w.x < _min.x) _min.x = _w.x;
					if (i == 0 || _w.y < _min.y) _min.y = _w.y;
					if (i == 0 || _w.x > _max.x) _max.x = _w.x;
					if (i == 0 || _w.y > _max.y) _max.y = _w.y;
				}
				_min.z = _max.z = transform.position.z;
				return new Bounds((_min + _max) * 0.5f, _max - _min);
			}
		}

		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
	}

	public class SpriteRenderer : Renderer
	{
		private Sprite FSprite;
		private Color FColor = Color.white;

		public Sprite sprite
		{
			get { return FSprite; }
			set { FSprite = value; }
		}

		public Color color
		{
			get { return FColor; }
			set { FColor = value; }
		}

		internal override Bounds LocalBounds()
		{
			return FSprite != null ? FSprite.bounds : base.LocalBounds();
		}
	}

	public class LineRenderer : Renderer
	{
		private bool FUseWorldSpace = true;
		private float FStartWidth = 1f;
		private float FEndWidth = 1f;
		private Vector3[] FPositions = new Vector3[0];

		public bool useWorldSpace
		{
			set { FUseWorldSpace = value; }
		}

		public void SetWidth(float start, float end)
		{
			FStartWidth = start;
			FEndWidth = end;
		}

		public void SetPositions(Vector3[] positions)
		{
			FPositions = (Vector3[])positions.Clone();
		}
	}
}
