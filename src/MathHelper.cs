using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Set methods return a copy of the vector with one axis replaced.
/// </summary>
public static class MathHelper {

	public static Vector3 SetX(this Vector3 vector, float x) {
		vector.x = x;
		return vector;
	}

	public static Vector3 SetY(this Vector3 vector, float y) {
		vector.y = y;
		return vector;
	}

	public static Vector3 SetZ(this Vector3 vector, float z) {
		vector.z = z;
		return vector;
	}

	public static Vector3 Rotate(Vector3 vector, float degrees, Vector3 axis) {
		return Quaternion.AngleAxis(degrees, axis) * vector;
	}

	/// <summary>
	/// The item with the least value, the first of equals; null when there is none.
	/// </summary>
	public static T MinValue<T>(IEnumerable<T> items, System.Func<T, float> value) where T : class {
		T least = null;
		foreach (var item in items) {
			if (least == null || value(item) < value(least)) {
				least = item;
			}
		}
		return least;
	}
}
