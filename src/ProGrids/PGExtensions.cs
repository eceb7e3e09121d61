/*
 * Small extensions: a reference search in a Transform array, the sum of a vector's components, and
 * a camera visibility test for a world point.
 */
using UnityEngine;

namespace ProGrids
{
	public static class PGExtensions
	{
		public static bool Contains(this Transform[] t_arr, Transform t)
		{
			for(int i = 0; i < t_arr.Length; i++)
			{
				if(t_arr[i] == t)
					return true;
			}
			return false;
		}

		public static float Sum(this Vector3 v)
		{
			return v[0] + v[1] + v[2];
		}

		public static bool InFrustum(this Camera cam, Vector3 point)
		{
			// A z of 0 or more means the point is not behind the camera.
			Vector3 view = cam.WorldToViewportPoint(point);
			bool inFrust = 	view.x >= 0f &&
							view.x <= 1f &&
							view.y >= 0f &&
							view.y <= 1f &&
							view.z >= 0f;
			return inFrust;
		}
	}
}
