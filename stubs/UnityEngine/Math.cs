// Stand-in for Unity 4 UnityEngine math value types: Vector2, Vector3, Quaternion, Color, Mathf, Random.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float iX, float iY, float iZ) { x = iX; y = iY; z = iZ; }
		public Vector3(float iX, float iY) { x = iX; y = iY; z = 0f; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		internal float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float lLength = magnitude; return lLength > 1e-5f ? this / lLength : zero; } }
		public void Normalize() { this = normalized; }
		public static float Distance(Vector3 iA, Vector3 iB) { return (iA - iB).magnitude; }
		public static Vector3 Lerp(Vector3 iA, Vector3 iB, float iT) { iT = Mathf.Clamp(iT, 0f, 1f); return iA + (iB - iA) * iT; }
		internal static Vector3 Cross(Vector3 iA, Vector3 iB) { return new Vector3(iA.y * iB.z - iA.z * iB.y, iA.z * iB.x - iA.x * iB.z, iA.x * iB.y - iA.y * iB.x); }
		internal static Vector3 Scale(Vector3 iA, Vector3 iB) { return new Vector3(iA.x * iB.x, iA.y * iB.y, iA.z * iB.z); }
		public static Vector3 operator +(Vector3 iA, Vector3 iB) { return new Vector3(iA.x + iB.x, iA.y + iB.y, iA.z + iB.z); }
		public static Vector3 operator -(Vector3 iA, Vector3 iB) { return new Vector3(iA.x - iB.x, iA.y - iB.y, iA.z - iB.z); }
		public static Vector3 operator -(Vector3 iA) { return new Vector3(-iA.x, -iA.y, -iA.z); }
		public static Vector3 operator *(Vector3 iA, float iD) { return new Vector3(iA.x * iD, iA.y * iD, iA.z * iD); }
		public static Vector3 operator *(float iD, Vector3 iA) { return iA * iD; }
		public static Vector3 operator /(Vector3 iA, float iD) { return new Vector3(iA.x / iD, iA.y / iD, iA.z / iD); }
		// approximate, like Unity
		public static bool operator ==(Vector3 iA, Vector3 iB) { return (iA - iB).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 iA, Vector3 iB) { return !(iA == iB); }
		public override bool Equals(object iOther) { return iOther is Vector3 && this == (Vector3)iOther; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float iX, float iY) { x = iX; y = iY; }
		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 iA, Vector2 iB) { return new Vector2(iA.x + iB.x, iA.y + iB.y); }
		public static Vector2 operator -(Vector2 iA, Vector2 iB) { return new Vector2(iA.x - iB.x, iA.y - iB.y); }
		public static Vector2 operator -(Vector2 iA) { return new Vector2(-iA.x, -iA.y); }
		public static Vector2 operator *(Vector2 iA, float iD) { return new Vector2(iA.x * iD, iA.y * iD); }
		public static Vector2 operator /(Vector2 iA, float iD) { return new Vector2(iA.x / iD, iA.y / iD); }
		public static implicit operator Vector2(Vector3 iV) { return new Vector2(iV.x, iV.y); }
		public static implicit operator Vector3(Vector2 iV) { return new Vector3(iV.x, iV.y, 0f); }
		public static bool operator ==(Vector2 iA, Vector2 iB) { Vector2 lD = iA - iB; return lD.x * lD.x + lD.y * lD.y < 1e-10f; }
		public static bool operator !=(Vector2 iA, Vector2 iB) { return !(iA == iB); }
		public override bool Equals(object iOther) { return iOther is Vector2 && this == (Vector2)iOther; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
	}

	/// <summary>
	/// This stub defines no == or != for Quaternion, unlike Unity, so such comparisons do not
	/// compile against it.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float iX, float iY, float iZ, float iW) { x = iX; y = iY; z = iZ; w = iW; }
		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Unity order: z, then x, then y (degrees)
		public static Quaternion Euler(Vector3 iEuler) { return AngleAxis(iEuler.y, Vector3.up) * AngleAxis(iEuler.x, Vector3.right) * AngleAxis(iEuler.z, Vector3.forward); }

		public Vector3 eulerAngles
		{
			get
			{
				float lM12 = 2f * (y * z - w * x);
				float lX = (float)Math.Asin(Mathf.Clamp(-lM12, -1f, 1f));
				float lY, lZ;
				if (Math.Abs(lM12) < 0.99999f) {
					lY = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					lZ = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				} else {
					lY = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					lZ = 0f;
				}
				return new Vector3(Degrees360(lX), Degrees360(lY), Degrees360(lZ));
			}
		}

		static float Degrees360(float iRadians)
		{
			float lDegrees = iRadians * 180f / Mathf.PI;
			return lDegrees < 0f ? lDegrees + 360f : lDegrees;
		}

		internal static Quaternion AngleAxis(float iDegrees, Vector3 iAxis)
		{
			float lHalf = iDegrees * Mathf.PI / 360f;
			Vector3 lAxis = iAxis.normalized * (float)Math.Sin(lHalf);
			return new Quaternion(lAxis.x, lAxis.y, lAxis.z, (float)Math.Cos(lHalf));
		}

		public static Quaternion Lerp(Quaternion iA, Quaternion iB, float iT)
		{
			iT = Mathf.Clamp(iT, 0f, 1f);
			if (iA.x * iB.x + iA.y * iB.y + iA.z * iB.z + iA.w * iB.w < 0f) {
				iB = new Quaternion(-iB.x, -iB.y, -iB.z, -iB.w);
			}
			Quaternion lQ = new Quaternion(iA.x + (iB.x - iA.x) * iT, iA.y + (iB.y - iA.y) * iT, iA.z + (iB.z - iA.z) * iT, iA.w + (iB.w - iA.w) * iT);
			float lLength = (float)Math.Sqrt(lQ.x * lQ.x + lQ.y * lQ.y + lQ.z * lQ.z + lQ.w * lQ.w);
			return new Quaternion(lQ.x / lLength, lQ.y / lLength, lQ.z / lLength, lQ.w / lLength);
		}

		internal static Quaternion Inverse(Quaternion iQ) { return new Quaternion(-iQ.x, -iQ.y, -iQ.z, iQ.w); }

		// rotation whose forward is iForward and whose up is as close to iUp as possible
		internal static Quaternion LookRotation(Vector3 iForward, Vector3 iUp)
		{
			Vector3 lZ = iForward.normalized;
			if (lZ.sqrMagnitude < 1e-10f) {
				return identity;
			}
			Vector3 lX = Vector3.Cross(iUp, lZ).normalized;
			if (lX.sqrMagnitude < 1e-10f) {
				lX = Vector3.Cross(Vector3.forward, lZ).normalized;
			}
			Vector3 lY = Vector3.Cross(lZ, lX);
			float lTrace = lX.x + lY.y + lZ.z;
			if (lTrace > 0f) {
				float lS = (float)Math.Sqrt(lTrace + 1f) * 2f;
				return new Quaternion((lY.z - lZ.y) / lS, (lZ.x - lX.z) / lS, (lX.y - lY.x) / lS, 0.25f * lS);
			}
			if (lX.x > lY.y && lX.x > lZ.z) {
				float lS = (float)Math.Sqrt(1f + lX.x - lY.y - lZ.z) * 2f;
				return new Quaternion(0.25f * lS, (lY.x + lX.y) / lS, (lZ.x + lX.z) / lS, (lY.z - lZ.y) / lS);
			}
			if (lY.y > lZ.z) {
				float lS = (float)Math.Sqrt(1f + lY.y - lX.x - lZ.z) * 2f;
				return new Quaternion((lY.x + lX.y) / lS, 0.25f * lS, (lZ.y + lY.z) / lS, (lZ.x - lX.z) / lS);
			}
			float lS2 = (float)Math.Sqrt(1f + lZ.z - lX.x - lY.y) * 2f;
			return new Quaternion((lZ.x + lX.z) / lS2, (lZ.y + lY.z) / lS2, 0.25f * lS2, (lX.y - lY.x) / lS2);
		}

		public static Quaternion operator *(Quaternion iA, Quaternion iB)
		{
			return new Quaternion(
				iA.w * iB.x + iA.x * iB.w + iA.y * iB.z - iA.z * iB.y,
				iA.w * iB.y + iA.y * iB.w + iA.z * iB.x - iA.x * iB.z,
				iA.w * iB.z + iA.z * iB.w + iA.x * iB.y - iA.y * iB.x,
				iA.w * iB.w - iA.x * iB.x - iA.y * iB.y - iA.z * iB.z);
		}

		public static Vector3 operator *(Quaternion iQ, Vector3 iV)
		{
			Vector3 lU = new Vector3(iQ.x, iQ.y, iQ.z);
			Vector3 lT = Vector3.Cross(lU, iV) * 2f;
			return iV + lT * iQ.w + Vector3.Cross(lU, lT);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float iR, float iG, float iB, float iA) { r = iR; g = iG; b = iB; a = iA; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color Lerp(Color iA, Color iB, float iT)
		{
			iT = Mathf.Clamp(iT, 0f, 1f);
			return new Color(iA.r + (iB.r - iA.r) * iT, iA.g + (iB.g - iA.g) * iT, iA.b + (iB.b - iA.b) * iT, iA.a + (iB.a - iA.a) * iT);
		}
		public static Color operator *(Color iA, float iB) { return new Color(iA.r * iB, iA.g * iB, iA.b * iB, iA.a * iB); }
	}

	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float iF) { return Math.Abs(iF); }
		public static float Clamp(float iValue, float iMin, float iMax) { return iValue < iMin ? iMin : (iValue > iMax ? iMax : iValue); }
		public static int Clamp(int iValue, int iMin, int iMax) { return iValue < iMin ? iMin : (iValue > iMax ? iMax : iValue); }
		public static float Lerp(float iA, float iB, float iT) { return iA + (iB - iA) * Clamp(iT, 0f, 1f); }
		public static float Max(float iA, float iB) { return iA > iB ? iA : iB; }
		public static int Max(int iA, int iB) { return iA > iB ? iA : iB; }
		public static float Min(float iA, float iB) { return iA < iB ? iA : iB; }
		public static int Min(int iA, int iB) { return iA < iB ? iA : iB; }
		public static float PingPong(float iT, float iLength)
		{
			float lT = iT - (float)Math.Floor(iT / (iLength * 2f)) * iLength * 2f;
			return iLength - Math.Abs(lT - iLength);
		}
		public static float Sin(float iF) { return (float)Math.Sin(iF); }
	}

	public static class Random
	{
		/// <summary>
		/// The float Range below draws from NextDouble, which stays below 1, so iMax comes back
		/// only through float rounding, unlike Unity's float Range, which includes the max. The
		/// stub also offers no seed to set, unlike Unity.
		/// </summary>
		static System.Random sRandom = new System.Random();
		// both ends included
		public static float Range(float iMin, float iMax) { return iMin + (float)sRandom.NextDouble() * (iMax - iMin); }
		// iMax excluded
		public static int Range(int iMin, int iMax) { return iMax <= iMin ? iMin : sRandom.Next(iMin, iMax); }
	}
}
