/*
 * Masks vectors to or away from a grid axis, and turns a snap unit into a float factor. Both mask
 * methods treat a negative axis exactly like its positive counterpart. A value outside the enum
 * leaves the vector unchanged.
 */
using UnityEngine;

namespace ProGrids 
{
	/// <summary>
	/// A grid axis; the negative axes are masked like the positive ones.
	/// </summary>
	public enum Axis
	{
		X,
		Y,
		Z,
		NegX,
		NegY,
		NegZ
	}

	/// <summary>
	/// Units a snap value can be given in (see SnapUnitValue).
	/// </summary>
	public enum SnapUnit
	{
		Meter,
		Centimeter,
		Millimeter,
		Inch,
		Foot,
		Yard,
		Parsec
	}

	public static class pg_Enum
	{
		/// <summary>
		/// Zeroes the component along the axis and keeps the other two; e.g. (2,3,4) with Axis.Y or
		/// Axis.NegY gives (2,0,4).
		/// </summary>
		public static Vector3 InverseAxisMask(Vector3 v, Axis axis)
		{
			switch(axis)
			{
				case Axis.X:
				case Axis.NegX:
					return Vector3.Scale(v, new Vector3(0f,1f,1f));
				case Axis.Y:
				case Axis.NegY:
					return Vector3.Scale(v, new Vector3(1f,0f,1f));
				case Axis.Z:
				case Axis.NegZ:
					return Vector3.Scale(v, new Vector3(1f,1f,0f));
				default:
					return v;
			}
		}
		
		/// <summary>
		/// Keeps only the component along the axis; e.g. (2,3,4) with Axis.NegZ gives (0,0,4).
		/// </summary>
		public static Vector3 AxisMask(Vector3 v, Axis axis)
		{
			switch(axis)
			{
				case Axis.X:
				case Axis.NegX:
					return Vector3.Scale(v, new Vector3(1f,0f,0f));
				case Axis.Y:
				case Axis.NegY:
					return Vector3.Scale(v, new Vector3(0f,1f,0f));
				case Axis.Z:
				case Axis.NegZ:
					return Vector3.Scale(v, new Vector3(0f,0f,1f));
				default:
					return v;
			}
		}

		/// <summary>
		/// Returns the factor for the unit, with Meter as 1; an unlisted value also returns 1.
		/// </summary>
		public static float SnapUnitValue(SnapUnit su)
		{
			switch(su)
			{
				case SnapUnit.Meter:
					return 1f;
				case SnapUnit.Centimeter:
					return .01f;
				case SnapUnit.Millimeter:
					return .001f;
				case SnapUnit.Inch:
					return 0.025399987f;
				case SnapUnit.Foot:
					return 0.3048f;
				case SnapUnit.Yard:
					return 0.9144f;
				case SnapUnit.Parsec:
					return 5f;
				default:
					return 1f;
			}
		}
	}
}
