// Engine stand-in: stands in for UnityEngine.Rigidbody2D (2D rigid body) and RigidbodyInterpolation2D.
// Moved by Physics2D.Simulate each fixed step.
namespace UnityEngine
{
	public enum RigidbodyInterpolation2D { Interpolate = 1 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>Degrees per second about z.</summary>
		public float angularVelocity;
		public float mass = 1f;
		public float drag;
		public float gravityScale = 1f;
		/// <summary>Recorded only.</summary>
		public RigidbodyInterpolation2D interpolation;

		[SerializeField] bool FIsKinematic;

		internal float FForceX, FForceY;
		internal bool FHasMovePosition, FHasMoveRotation;
		/// <summary>Dynamic, but moved by MovePosition over the last step.</summary>
		internal bool FDriven;
		internal float FMoveX, FMoveY, FMoveRotation;
		/// <summary>Velocity a kinematic body had over the last step (from MovePosition or velocity).</summary>
		internal float FStepVX, FStepVY;

		/// <summary>A kinematic body is moved only by MovePosition/MoveRotation/velocity; becoming kinematic stops it.</summary>
		public bool isKinematic
		{
			get { return FIsKinematic; }
			set
			{
				if (value && !FIsKinematic)
				{
					velocity = new Vector2(0f, 0f);
					angularVelocity = 0f;
				}
				FIsKinematic = value;
			}
		}

		/// <summary>ForceMode2D.Force: applied over the next step as force / mass.</summary>
		public void AddForce(Vector2 force)
		{
			FForceX += force.x;
			FForceY += force.y;
		}

		public void MovePosition(Vector2 position)
		{
			FHasMovePosition = true;
			FMoveX = position.x;
			FMoveY = position.y;
		}

		public void MoveRotation(float angle)
		{
			FHasMoveRotation = true;
			FMoveRotation = angle;
		}
	}
}
