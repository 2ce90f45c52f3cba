/*
 * Static helpers used by the other scripts for range tests, bounded or wrapping clamps, angle
 * conversions, stepwise movement and hex color parsing.
 */
using System;
using UnityEngine;

public class UniversalFunc {

	/// <summary>
	/// Bounds may come in either order and both ends are included, so isBetween(5, 10, 0) is true.
	/// </summary>
	public static Boolean isBetween(float param, float a, float b) {
		return (param <= a && param >= b) || (param >= a && param <= b);
	}

	public static Boolean isExist(Transform transform, Transform[] list) {
		if (list == null) {
			return false;
		}

		for (int i = 0; i < list.Length; i++) {
			if (transform == list[i]) {
				return true;
			}
		}

		return false;
	}

	public static Boolean isExist(String str, String[] strs) {
		if (strs == null) {
			return false;
		}

		for (int i = 0; i < strs.Length; i++) {
			if (str.Equals(strs[i])) {
				return true;
			}
		}

		return false;
	}

	public static Quaternion vector2toQuaternion(Vector2 vector, float offset) {
		float angle = offset + Mathf.Atan2 (vector.y, vector.x) * 180 / Mathf.PI;
		return Quaternion.AngleAxis (angle, Vector3.forward);
    }

	/// <summary>
	/// With repeat, the value wraps by the range width, so clamp(370, 0, 360, true) gives 10. Equal
	/// bounds return bound1 at once, which also keeps the wrap loops from running forever.
	/// </summary>
	public static float clamp(float param, float bound1, float bound2, Boolean repeat) {
		float newParam = param;
        float min = Math.Min(bound1, bound2);
        float max = Math.Max (bound1, bound2);
        float distance = max - min;
        if (distance == 0) {
			return bound1;
        }

		if (repeat) {
			while (newParam < min) {
				newParam += distance;
			}

			while (newParam > max) {
				newParam -= distance;
			}
		}
		else {
			if (newParam < min) {
				newParam = min;
			}
			else if (newParam > max) {
				newParam = max;
			}
		}

		return newParam;
	}

	/// <summary>
	/// Steps start toward end by at most movesize and lands exactly on end once it is within reach.
	/// </summary>
	public static Vector2 moveTo(Vector2 start, Vector2 end, float movesize){
		
		float distance = Vector2.Distance (start, end);

		if (distance <= movesize) {
			return new Vector2(end.x, end.y);
		}

		return Vector2.Lerp(start, end, movesize/distance);
    }
    
    /// <summary>
    /// Zero counts as positive.
    /// </summary>
    public static int sign(float param)
	{
		return param >= 0 ? 1 : -1;
	}

	public static long Min(long a, long b)
	{
	    return a < b ? a : b;
	}

	public static long Max(long a, long b)
	{
		return a > b ? a : b;
	}

	/// <summary>
	/// A cast truncates toward zero, so negative non-integers need one subtracted: -2.5 casts to -2
	/// and returns -3.
	/// </summary>
	public static long FloorToLong(double x)
	{
		return x < 0 && (long)x != x ? (long)x - 1 : (long)x;
	}

	/// <summary>
	/// Returns degrees counterclockwise from the positive x axis, from 0 up to but not including
	/// 360: (0, 1) gives 90 and (-1, 0) gives 180.
	/// </summary>
	public static float vector2ToAngle(Vector2 p_vector2)
	{
		float angle;
		
		if(p_vector2.x < 0)
		{
			angle = 360 - Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg  * -1;
		}else
		{
			angle = Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
		}

		angle -= 90;
		angle = -angle;
		if(angle >=  360)
		{
			angle -= 360;
		}
		if(angle < 0)
		{
			angle += 360;
		}

		return angle;
	}

	/// <summary>
	/// Returns the signed shortest offset from origin: offsetOfAngle(10, 350) is 20.
	/// </summary>
	public static float offsetOfAngle (float param, float origin) {
		float newParam = param - origin + 180;
		if (newParam >= 360) {
			newParam %= 360;
		}

		if (newParam < 0) {
			newParam %= 360;
			newParam += 360;
		}

		return newParam - 180;
	}

	/// <summary>
	/// Accepts an optional "#" or "0x" prefix followed by six or eight hex digits, read as RRGGBB
	/// or RRGGBBAA. Null or any other length gives opaque white.
	/// </summary>
	public static Color parseColor(string hexstring)
	{
		if(hexstring == null)
		{
			return new Color(1,1,1,1);
		}

		if(hexstring.StartsWith("#"))
			hexstring = hexstring.Substring(1);

		if(hexstring.StartsWith("0x"))
			hexstring = hexstring.Substring(2);

		if(hexstring.Length != 6 && hexstring.Length != 8)
			return new Color(1,1,1,1);

		System.Globalization.NumberStyles hexstyle = System.Globalization.NumberStyles.HexNumber;
		byte a_r = byte.Parse(hexstring.Substring(0,2), hexstyle);
		byte a_g = byte.Parse(hexstring.Substring(2,2), hexstyle);
		byte a_b = byte.Parse(hexstring.Substring(4,2), hexstyle);
		byte a_a = (hexstring.Length == 8) ? byte.Parse(hexstring.Substring(6,2), hexstyle) : (byte) 255;

		return new Color32(a_r,a_g,a_b,a_a);
	}
}
