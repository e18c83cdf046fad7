/*
 * Angle and dot-product helpers callable as extension methods on Vector3.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework {
	public static class Vector3Extensions {
		/// <summary>
		/// Finds angle between vectors v1 and v2. 
		/// angle is the number in degrees through which v1 would have to rotate
		/// to reach v2.
		/// 
		/// value lies between 0 and 180
		/// 
		/// Pre:	v1 != 0
		/// 		v2 != 0
		/// Post:	0 <= angle <= 180
		/// </summary>
		public static float AngleBetween(this Vector3 v1, Vector3 v2) {
			double cos = Dot(v1, v2);
			double length1 = v1.Length();
			double length2 = v2.Length();

			cos /= length1 * length2;
			// Clamping keeps Acos inside its domain when rounding pushes the ratio just past plus
			// or minus 1; for example (1,0,0) and (0,1,0) give a ratio of 0 and an angle of 90
			// degrees.
			cos = System.Math.Max(-1.0, System.Math.Min(1.0, cos));

			return (float)(180.0 / System.Math.PI * System.Math.Acos(cos));
		}

		public static float Dot(this Vector3 v1, Vector3 v2) {
			return v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
		}
	}
}
