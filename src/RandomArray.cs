/*
 * Picks an index with probability proportional to its weight by laying the weights end to end and
 * finding which span a uniform random point lands in.
 */
using System;
using UnityEngine;

public class RandomArray
{
	private float[] Ranges;
	private Vector2[] PositionRanges;
	private float TotalLength;
	
	public RandomArray(params float[] Ranges) {
		this.TotalLength = 0;
		this.Ranges = Ranges;

		// Weights 1 and 3 give spans 0 to 1 and 1 to 4, with a total of 4.
		this.PositionRanges = new Vector2[Ranges.Length];
		for(int i = 0; i < Ranges.Length; i++) {
			PositionRanges[i] = new Vector2(TotalLength, TotalLength + Ranges[i]);
			TotalLength += Ranges[i];
		}
	}

	public int GetRandomIndex() {
		float rand = UnityEngine.Random.Range(0, TotalLength);
		for(int i = 0; i < Ranges.Length; i++) {
			if (Ranges[i] > 0 && UniversalFunc.isBetween(rand, PositionRanges[i].x, PositionRanges[i].y)) {
				return i;
			}
		}
		// Fallback when no positive-weight span matches, such as when every weight is zero.
		return 0;
	}
}
