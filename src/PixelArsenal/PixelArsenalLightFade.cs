/*
 * Dims the attached Light linearly to zero over life seconds and, if killAfterLife is set, then
 * destroys the object.
 */
using UnityEngine;

namespace PixelArsenal
{
	public class PixelArsenalLightFade : MonoBehaviour 
	{
		Light li;
		float initIntensity;
		// Fade the light over the course of x seconds
		[Header("Seconds to dim the light")]
		public float life = 0.2F;
		public bool killAfterLife = true;

		void Start ()
		{
			
			if(gameObject.GetComponent<Light> ()) {
				li = gameObject.GetComponent<Light> ();
				initIntensity = li.intensity;				
			} else {
				print ("No light object found on " + gameObject.name); 
			}

		}

		void Update ()
		{
			if (gameObject.GetComponent<Light> ()) {
				// Each frame removes initIntensity * deltaTime / life, e.g. intensity 2, life 0.2
				// and 0.02 s frames: 0.2 per frame, zero after 10 frames.
				li.intensity -= initIntensity * (Time.deltaTime / life);
				if(killAfterLife && li.intensity <= 0) {
					Destroy(gameObject);
					
				}
			}
		}
	}
}
