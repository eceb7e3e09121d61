// Engine stand-in: stands in for UnityEngine.Collider2D and its shapes (CircleCollider2D, BoxCollider2D,
// PolygonCollider2D, EdgeCollider2D) and PhysicsMaterial2D. Shapes are circles or world axis-aligned boxes:
// a polygon is its unit box (-0.5..0.5) and an edge the box around its points, after scale and rotation.
namespace UnityEngine
{
	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
		public float bounciness;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;

		/// <summary>World shape: a circle (Circle, Cx, Cy, R) or a box (MinX..MaxY); both fill the box fields.</summary>
		internal struct Shape
		{
			public bool Circle;
			public float Cx, Cy, R, MinX, MinY, MaxX, MaxY;
		}

		internal abstract Shape WorldShape();

		/// <summary>The body on this object or the nearest parent, as attachedRigidbody.</summary>
		internal Rigidbody2D Body()
		{
			for (Transform _t = transform; _t != null; _t = _t.parent)
			{
				Rigidbody2D _rb = _t.GetComponent<Rigidbody2D>();
				if (_rb != null) return _rb;
			}
			return null;
		}

		/// <summary>Scale along the parent chain (parents' rotations ignored).</summary>
		internal void WorldScale(out float sx, out float sy)
		{
			sx = 1f; sy = 1f;
			for (Transform _t = transform; _t != null; _t = _t.parent)
			{
				Vector3 _s = _t.localScale;
				sx *= _s.x; sy *= _s.y;
			}
		}

		/// <summary>Box around local points after scale, z rotation and position.</summary>
		internal Shape BoxAround(Vector2[] points)
		{
			float _sx, _sy;
			WorldScale(out _sx, out _sy);
			Vector3 _p = transform.position;
			float _a = transform.rotation.eulerAngles.z * (System.MathF.PI / 180f);
			float _cos = System.MathF.Cos(_a), _sin = System.MathF.Sin(_a);
			Shape _s = new Shape { MinX = float.MaxValue, MinY = float.MaxValue, MaxX = float.MinValue, MaxY = float.MinValue };
			foreach (Vector2 _pt in points)
			{
				float _x = _pt.x * _sx, _y = _pt.y * _sy;
				float _wx = _p.x + _x * _cos - _y * _sin, _wy = _p.y + _x * _sin + _y * _cos;
				_s.MinX = System.MathF.Min(_s.MinX, _wx); _s.MaxX = System.MathF.Max(_s.MaxX, _wx);
				_s.MinY = System.MathF.Min(_s.MinY, _wy); _s.MaxY = System.MathF.Max(_s.MaxY, _wy);
			}
			_s.Cx = (_s.MinX + _s.MaxX) / 2f;
			_s.Cy = (_s.MinY + _s.MaxY) / 2f;
			return _s;
		}

		internal Shape CenteredBox(float w, float h)
		{
			return BoxAround(new Vector2[] { new Vector2(-w / 2f, -h / 2f), new Vector2(w / 2f, -h / 2f), new Vector2(w / 2f, h / 2f), new Vector2(-w / 2f, h / 2f) });
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape WorldShape()
		{
			float _sx, _sy;
			WorldScale(out _sx, out _sy);
			Vector3 _p = transform.position;
			float _r = radius * System.MathF.Max(System.MathF.Abs(_sx), System.MathF.Abs(_sy));
			return new Shape { Circle = true, Cx = _p.x, Cy = _p.y, R = _r, MinX = _p.x - _r, MinY = _p.y - _r, MaxX = _p.x + _r, MaxY = _p.y + _r };
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Shape WorldShape() { return CenteredBox(size.x, size.y); }
	}

	public class PolygonCollider2D : Collider2D
	{
		internal override Shape WorldShape() { return CenteredBox(1f, 1f); }
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		internal override Shape WorldShape() { return BoxAround(points); }
	}
}
