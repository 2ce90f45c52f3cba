/*
 * Starting 1 s after Start and repeating every ShotPeriod seconds, fires one copy of the Tenis
 * template per entry in ShotAngles from ShotPoint. Once a copy passes EndPoint's x it is frozen,
 * hidden and its particles stop. Each copy is destroyed ShotPeriod seconds after it is fired.
 */
using UnityEngine;

public class TenisTrialAnimationController : MonoBehaviour {

	public float ShotPeriod;
	public float Force;
	public float[] ShotAngles;
	public Transform ShotPoint;
	public Transform EndPoint;

	public ArrowController Tenis;


	// Use this for initialization
	void Start () {
		// InvokeRepeating finds Shot by its name string, so renaming the method stops the shots.
		InvokeRepeating ("Shot", 1, ShotPeriod);
	}


	public void Shot()
	{
		foreach (float angle in ShotAngles) {
			ArrowController NewTenis = Instantiate (Tenis, this.transform, false);
			NewTenis.transform.position = ShotPoint.position;
			NewTenis.transform.rotation = Quaternion.Euler (0, 0, angle);
			foreach (TrailRenderer oneTrail in NewTenis.GetComponentsInChildren<TrailRenderer>(true)) {
				// Clearing trails keeps the copy from drawing a line from the template's old
				// position.
				oneTrail.Clear ();
			}
			NewTenis.gameObject.SetActive (true);
			NewTenis.shot (Force);
			TweenAction act = TweenAction.addTweenAction(
				NewTenis.gameObject,
				delegate(float value) {
					// Checked on every tween step until the copy is destroyed.
					if(NewTenis.transform.position.x > EndPoint.position.x){
						NewTenis.GetComponentInChildren<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
						NewTenis.GetComponentInChildren<UnityEngine.UI.Image> ().enabled = false;
						foreach (ParticleSystem oneParticle in NewTenis.GetComponentsInChildren<ParticleSystem>(true)) {
							oneParticle.Stop ();
						}
					}
				},
				new Vector2 (0, 1),
				ShotPeriod
			);
			act.onFinish = delegate() {
				Destroy (NewTenis.gameObject);
			};
		}
	}
}
