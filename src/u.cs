/*
 * Static shortcuts around UnityEngine.Random.
 */
using UnityEngine;

public class u
{
	static public float RandomN()
	{
		return UnityEngine.Random.Range(0f, 1f);
	}

	/// <summary>
	/// Float in [-v, v]; RandomVec3 draws each axis the same way independently.
	/// </summary>
	static internal float RR(float v)
	{
		return UnityEngine.Random.Range(-v, v);
	}

	static internal Vector3 RandomVec3(float v)
	{
		return new Vector3(UnityEngine.Random.Range(-v, v), UnityEngine.Random.Range(-v, v), UnityEngine.Random.Range(-v, v));
	}

	static internal float Range(float v1, float v2)
	{
		return UnityEngine.Random.Range(v1, v2);
	}

	/// <summary>
	/// The int overload excludes v2, so Range(0, 3) returns 0, 1 or 2; the float versions include
	/// both ends.
	/// </summary>
	static internal int Range(int v1, int v2)
	{
		return UnityEngine.Random.Range(v1, v2);
	}
}
