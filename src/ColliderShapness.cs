/*
 * Holds a per-object sharpness value; the setter returns the component for chaining.
 */
using UnityEngine;

public class ColliderShapness : MonoBehaviour
{
	public float sharpness = 1;

	public ColliderShapness setSharpness(float sharpness) {
		this.sharpness = sharpness;
        return this;
    }
}
