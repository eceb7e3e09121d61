// Engine stand-in: stands in for UnityEngine.Physics2D (the 2D physics world). Plain and deterministic:
// Simulate(step) integrates bodies, applies distance joints, pushes dynamic bodies out of solid
// colliders and sends the collision/trigger messages; Raycast tests collider bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		/// <summary>A contact closer than this counts as touching (resting bodies stay in contact).</summary>
		const float Skin = 0.005f;
		/// <summary>Approach speeds below this do not bounce.</summary>
		const float BounceThreshold = 1f;
		/// <summary>
		/// One fixed angular drag for every body; Unity uses each Rigidbody2D's own angularDrag,
		/// which defaults to this same 0.05.
		/// </summary>
		const float AngularDrag = 0.05f;

		sealed class Pair
		{
			public Collider2D A, B;
			public bool Trigger;
		}

		static List<Pair> FContacts = new List<Pair>();

		static bool Alive(Component c)
		{
			return c != null && c.gameObject != null && c.gameObject.activeInHierarchy;
		}

		/// <summary>A dynamic body moved by MovePosition in this step acts as a kinematic one.</summary>
		static bool Dynamic(Rigidbody2D rb)
		{
			return rb != null && !rb.isKinematic && !rb.FDriven;
		}

		static float InvMass(Rigidbody2D rb)
		{
			return Dynamic(rb) ? 1f / (rb.mass > 0f ? rb.mass : 1f) : 0f;
		}

		static void Move(Transform t, float dx, float dy)
		{
			Vector3 _p = t.position;
			t.position = new Vector3(_p.x + dx, _p.y + dy, _p.z);
		}

		public static void Simulate(float step)
		{
			if (step <= 0f) return;
			Rigidbody2D[] _bodies = Object.FindObjectsOfType<Rigidbody2D>();
			foreach (Rigidbody2D _rb in _bodies) Integrate(_rb, step);
			Joints();

			List<Collider2D> _cols = new List<Collider2D>();
			foreach (Collider2D _c in Object.FindObjectsOfType<Collider2D>())
				if (_c.enabled) _cols.Add(_c);
			Rigidbody2D[] _owner = new Rigidbody2D[_cols.Count];
			for (int i = 0; i < _cols.Count; i++) _owner[i] = _cols[i].Body();

			List<Pair> _now = new List<Pair>();
			for (int i = 0; i < _cols.Count; i++)
			{
				for (int j = i + 1; j < _cols.Count; j++)
				{
					// as in Box2D: a contact needs a dynamic body; a is the dynamic side
					int _a = i, _b = j;
					if (!Dynamic(_owner[_a])) { _a = j; _b = i; }
					Rigidbody2D _ra = _owner[_a], _rbb = _owner[_b];
					if (!Dynamic(_ra) || (object)_ra == _rbb) continue;
					bool _trigger = _cols[_a].isTrigger || _cols[_b].isTrigger;
					if (!_trigger && Joined(_ra, _rbb)) continue;
					float _nx, _ny, _depth;
					if (!Overlap(_cols[_a].WorldShape(), _cols[_b].WorldShape(), out _nx, out _ny, out _depth)) continue;
					if (_trigger)
					{
						if (_depth > 0f) _now.Add(new Pair { A = _cols[_a], B = _cols[_b], Trigger = true });
						continue;
					}
					if (_depth <= -Skin) continue;
					Resolve(_cols[_a], _ra, _cols[_b], _rbb, _nx, _ny, _depth);
					_now.Add(new Pair { A = _cols[_a], B = _cols[_b] });
				}
			}

			List<Pair> _before = FContacts;
			FContacts = _now;
			foreach (Pair _p in _now)
			{
				if (_p.A == null || _p.B == null) continue;   // destroyed by an earlier message
				bool _known = Find(_before, _p) != null;
				// Trigger pairs only ever get OnTriggerEnter2D here, while Unity also sends
				// OnTriggerStay2D on each step the overlap lasts and OnTriggerExit2D when it ends.
				// Ended trigger pairs are also skipped below.
				if (_p.Trigger)
				{
					if (!_known)
					{
						Send(_p.A, "OnTriggerEnter2D", _p.B);
						Send(_p.B, "OnTriggerEnter2D", _p.A);
					}
				}
				else
				{
					string _msg = _known ? "OnCollisionStay2D" : "OnCollisionEnter2D";
					Send(_p.A, _msg, new Collision2D { gameObject = _p.B.gameObject });
					Send(_p.B, _msg, new Collision2D { gameObject = _p.A.gameObject });
				}
			}
			foreach (Pair _p in _before)
			{
				if (_p.Trigger || Find(_now, _p) != null) continue;
				Send(_p.A, "OnCollisionExit2D", new Collision2D { gameObject = _p.B == null ? null : _p.B.gameObject });
				Send(_p.B, "OnCollisionExit2D", new Collision2D { gameObject = _p.A == null ? null : _p.A.gameObject });
			}
		}

		static Pair Find(List<Pair> list, Pair p)
		{
			foreach (Pair _q in list)
				if (_q.Trigger == p.Trigger && (Same(_q.A, p.A) && Same(_q.B, p.B) || Same(_q.A, p.B) && Same(_q.B, p.A))) return _q;
			return null;
		}

		static bool Same(object a, object b)
		{
			return a == b;
		}

		static void Send(Collider2D to, string method, object arg)
		{
			if (Alive(to)) to.gameObject.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		}

		static void Integrate(Rigidbody2D rb, float dt)
		{
			Transform _t = rb.transform;
			Vector3 _p = _t.position;
			float _z = _t.rotation.eulerAngles.z;
			float _x = _p.x, _y = _p.y;
			if (rb.isKinematic)
			{
				if (rb.FHasMovePosition) { _x = rb.FMoveX; _y = rb.FMoveY; }
				else { _x += rb.velocity.x * dt; _y += rb.velocity.y * dt; }
				if (rb.FHasMoveRotation) _z = rb.FMoveRotation;
				else _z += rb.angularVelocity * dt;
			}
			else
			{
				// during a MovePosition neither gravity nor drag acts on the body (its velocity is kept)
				if (!rb.FHasMovePosition)
				{
					float _m = rb.mass > 0f ? rb.mass : 1f;
					float _damp = 1f / (1f + dt * rb.drag);
					float _vx = (rb.velocity.x + (gravity.x * rb.gravityScale + rb.FForceX / _m) * dt) * _damp;
					float _vy = (rb.velocity.y + (gravity.y * rb.gravityScale + rb.FForceY / _m) * dt) * _damp;
					rb.velocity = new Vector2(_vx, _vy);
				}
				rb.angularVelocity *= 1f / (1f + dt * AngularDrag);
				if (rb.FHasMovePosition) { _x = rb.FMoveX; _y = rb.FMoveY; }
				else { _x += rb.velocity.x * dt; _y += rb.velocity.y * dt; }
				if (rb.FHasMoveRotation) _z = rb.FMoveRotation;
				else _z += rb.angularVelocity * dt;
			}
			rb.FStepVX = (_x - _p.x) / dt;
			rb.FStepVY = (_y - _p.y) / dt;
			rb.FForceX = rb.FForceY = 0f;
			rb.FDriven = !rb.isKinematic && rb.FHasMovePosition;
			rb.FHasMovePosition = rb.FHasMoveRotation = false;
			if (_x != _p.x || _y != _p.y) _t.position = new Vector3(_x, _y, _p.z);
			if (_z != _t.rotation.eulerAngles.z) _t.rotation = Quaternion.Euler(0f, 0f, _z);
		}

		static List<DistanceJoint2D> FJoints = new List<DistanceJoint2D>();
		static List<Rigidbody2D> FJointBodies = new List<Rigidbody2D>();

		/// <summary>Bodies joined by a joint do not collide with each other.</summary>
		static bool Joined(Rigidbody2D a, Rigidbody2D b)
		{
			if (b == null) return false;
			for (int i = 0; i < FJoints.Count; i++)
			{
				Rigidbody2D _own = FJointBodies[i], _other = FJoints[i].connectedBody;
				if ((_own == a && _other == b) || (_own == b && _other == a)) return true;
			}
			return false;
		}

		static void Joints()
		{
			FJoints.Clear();
			FJointBodies.Clear();
			foreach (DistanceJoint2D _j in Object.FindObjectsOfType<DistanceJoint2D>())
			{
				Rigidbody2D _own = _j.GetComponent<Rigidbody2D>();
				if (_j.enabled && Alive(_j.connectedBody) && _own != null) { FJoints.Add(_j); FJointBodies.Add(_own); }
			}
			for (int _pass = 0; _pass < 20; _pass++)
			{
				for (int i = 0; i < FJoints.Count; i++)
				{
					DistanceJoint2D _j = FJoints[i];
					Rigidbody2D _a = FJointBodies[i], _b = _j.connectedBody;
					Vector3 _pa = _a.transform.position, _pb = _b.transform.position;
					float _dx = _pa.x - _pb.x, _dy = _pa.y - _pb.y;
					float _d = System.MathF.Sqrt(_dx * _dx + _dy * _dy);
					if ((object)_j.FMeasuredWith != _b) { _j.FMeasuredWith = _b; _j.FDistance = _d; continue; }
					// Only stretching is corrected, and a shorter distance is left alone. Unity's
					// default DistanceJoint2D (maxDistanceOnly off) holds the distance both ways.
					if (_d <= _j.FDistance || _d == 0f) continue;
					float _ia = InvMass(_a), _ib = InvMass(_b);
					if (_ia + _ib == 0f) continue;
					float _nx = _dx / _d, _ny = _dy / _d, _c = _d - _j.FDistance;
					Move(_a.transform, -_nx * _c * _ia / (_ia + _ib), -_ny * _c * _ia / (_ia + _ib));
					Move(_b.transform, _nx * _c * _ib / (_ia + _ib), _ny * _c * _ib / (_ia + _ib));
					// remove the separating part of the relative velocity
					float _vn = (_a.velocity.x - _b.velocity.x) * _nx + (_a.velocity.y - _b.velocity.y) * _ny;
					if (_vn > 0f)
					{
						float _k = _vn / (_ia + _ib);
						if (_ia > 0f) _a.velocity = new Vector2(_a.velocity.x - _nx * _k * _ia, _a.velocity.y - _ny * _k * _ia);
						if (_ib > 0f) _b.velocity = new Vector2(_b.velocity.x + _nx * _k * _ib, _b.velocity.y + _ny * _k * _ib);
					}
				}
			}
		}

		/// <summary>Overlap of two shapes: normal (nx, ny) pushes a out of b by depth (negative: apart by that much).</summary>
		static bool Overlap(Collider2D.Shape a, Collider2D.Shape b, out float nx, out float ny, out float depth)
		{
			nx = 0f; ny = 1f; depth = 0f;
			if (a.Circle && b.Circle)
			{
				float _dx = a.Cx - b.Cx, _dy = a.Cy - b.Cy;
				float _d = System.MathF.Sqrt(_dx * _dx + _dy * _dy);
				if (_d > 0f) { nx = _dx / _d; ny = _dy / _d; }
				depth = a.R + b.R - _d;
				return depth > -Skin;
			}
			if (a.Circle) return CircleBox(a, b, out nx, out ny, out depth);
			if (b.Circle)
			{
				bool _hit = CircleBox(b, a, out nx, out ny, out depth);
				nx = -nx; ny = -ny;
				return _hit;
			}
			// shortest move of box a out of box b along x or y (works for a zero-thick edge box too)
			float _right = b.MaxX - a.MinX, _left = a.MaxX - b.MinX, _up = b.MaxY - a.MinY, _down = a.MaxY - b.MinY;
			float _ox = System.MathF.Min(_right, _left), _oy = System.MathF.Min(_up, _down);
			if (_ox <= -Skin || _oy <= -Skin) return false;
			if (_ox < _oy) { nx = _right <= _left ? 1f : -1f; ny = 0f; depth = _ox; }
			else { nx = 0f; ny = _up <= _down ? 1f : -1f; depth = _oy; }
			return true;
		}

		static bool CircleBox(Collider2D.Shape c, Collider2D.Shape b, out float nx, out float ny, out float depth)
		{
			float _qx = System.MathF.Min(System.MathF.Max(c.Cx, b.MinX), b.MaxX);
			float _qy = System.MathF.Min(System.MathF.Max(c.Cy, b.MinY), b.MaxY);
			float _dx = c.Cx - _qx, _dy = c.Cy - _qy;
			float _d = System.MathF.Sqrt(_dx * _dx + _dy * _dy);
			if (_d > 0f)
			{
				nx = _dx / _d; ny = _dy / _d;
				depth = c.R - _d;
				return depth > -Skin;
			}
			// centre inside the box: leave through the nearest side
			float _left = c.Cx - b.MinX, _right = b.MaxX - c.Cx, _down = c.Cy - b.MinY, _up = b.MaxY - c.Cy;
			nx = 0f; ny = 1f; depth = _up;
			if (_down < depth) { ny = -1f; depth = _down; }
			if (_left < depth) { nx = -1f; ny = 0f; depth = _left; }
			if (_right < depth) { nx = 1f; ny = 0f; depth = _right; }
			depth += c.R;
			return true;
		}

		/// <summary>Pushes dynamic body ra (collider a) out of b and removes the approaching velocity.</summary>
		static void Resolve(Collider2D a, Rigidbody2D ra, Collider2D b, Rigidbody2D rb, float nx, float ny, float depth)
		{
			float _ia = InvMass(ra), _ib = InvMass(rb);
			float _sum = _ia + _ib;
			if (depth > 0f)
			{
				Move(ra.transform, nx * depth * _ia / _sum, ny * depth * _ia / _sum);
				if (_ib > 0f) Move(rb.transform, -nx * depth * _ib / _sum, -ny * depth * _ib / _sum);
			}
			float _bvx = 0f, _bvy = 0f;
			if (rb != null)
			{
				if (_ib > 0f) { _bvx = rb.velocity.x; _bvy = rb.velocity.y; }
				else { _bvx = rb.FStepVX; _bvy = rb.FStepVY; }
			}
			float _vn = (ra.velocity.x - _bvx) * nx + (ra.velocity.y - _bvy) * ny;
			if (_vn < 0f)
			{
				float _e = 0f;
				if (-_vn > BounceThreshold)
					_e = System.MathF.Max(a.sharedMaterial != null ? a.sharedMaterial.bounciness : 0f, b.sharedMaterial != null ? b.sharedMaterial.bounciness : 0f);
				float _j = -(1f + _e) * _vn / _sum;
				ra.velocity = new Vector2(ra.velocity.x + nx * _j * _ia, ra.velocity.y + ny * _j * _ia);
				if (_ib > 0f) rb.velocity = new Vector2(rb.velocity.x - nx * _j * _ib, rb.velocity.y - ny * _j * _ib);
			}
			// a circle resting on something rolls with its horizontal speed
			CircleCollider2D _circle = a as CircleCollider2D;
			// PhysicsMaterial2D.friction is never read here. In Unity a rolling circle's spin
			// comes from contact friction, but this stub sets the spin outright from the
			// horizontal speed relative to the other body.
			if (_circle != null && ny > 0.7f)
			{
				float _r = a.WorldShape().R;
				if (_r > 0f) ra.angularVelocity = -(ra.velocity.x - _bvx) / _r * (180f / System.MathF.PI);
			}
		}

		/// <summary>Nearest collider bounds hit within distance; colliders containing origin are not hit.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			RaycastHit2D _hit = new RaycastHit2D();
			float _len = System.MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
			if (_len == 0f) return _hit;
			float _dx = direction.x / _len, _dy = direction.y / _len;
			float _best = float.PositiveInfinity;
			foreach (Collider2D _c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!_c.enabled) continue;
				Collider2D.Shape _s = _c.WorldShape();
				// Unity's default (queriesStartInColliders on) reports a collider that contains
				// the origin as a hit, but this stub skips it.
				if (origin.x >= _s.MinX && origin.x <= _s.MaxX && origin.y >= _s.MinY && origin.y <= _s.MaxY) continue;
				float _t0 = 0f, _t1 = distance;
				if (!Slab(origin.x, _dx, _s.MinX, _s.MaxX, ref _t0, ref _t1)) continue;
				if (!Slab(origin.y, _dy, _s.MinY, _s.MaxY, ref _t0, ref _t1)) continue;
				if (_t0 < _best) { _best = _t0; _hit.collider = _c; }
			}
			return _hit;
		}

		static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (d == 0f) return o >= min && o <= max;
			float _a = (min - o) / d, _b = (max - o) / d;
			if (_a > _b) { float _t = _a; _a = _b; _b = _t; }
			if (_a > t0) t0 = _a;
			if (_b < t1) t1 = _b;
			return t0 <= t1;
		}
	}
}
