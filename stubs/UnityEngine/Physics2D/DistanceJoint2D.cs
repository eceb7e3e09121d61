// Engine stand-in: stands in for UnityEngine.DistanceJoint2D. Keeps its body within the distance it had
// from connectedBody when the joint first acted (max-distance rope); the joined bodies do not collide.
namespace UnityEngine
{
	public class DistanceJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;

		internal Rigidbody2D FMeasuredWith;
		internal float FDistance;
	}
}
