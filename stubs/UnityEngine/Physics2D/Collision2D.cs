// Engine stand-in: stands in for UnityEngine.Collision2D (argument of OnCollisionEnter2D/Stay2D/Exit2D)
// and UnityEngine.RaycastHit2D (result of Physics2D.Raycast).
namespace UnityEngine
{
	public class Collision2D
	{
		/// <summary>The other object of the contact.</summary>
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		/// <summary>The collider hit; null when nothing was hit.</summary>
		public Collider2D collider { get; internal set; }
	}
}
