/*
 * Forwards Unity's dimension-change message to one assignable delegate, passing this object's
 * RectTransform so a listener on another object can react.
 */
using System;
using UnityEngine;

public class RectTransformDimensionsCallback : MonoBehaviour
{
	public System.Action<RectTransform> onDimensionChanged;

	private RectTransform _rectTransform;
	
	public RectTransform rectTransform
	{
		get
		{
			if(_rectTransform == null)
			{
				_rectTransform = GetComponent<RectTransform> ();
			}
			return _rectTransform;
		}
	}

	void OnRectTransformDimensionsChange()
	{
		if (onDimensionChanged != null) {
			onDimensionChanged (rectTransform);
		}
	}
}
