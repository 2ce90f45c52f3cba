// Stand-in for Unity's ParticleSystem: Play/Stop and the module settings are held; no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) { this.constant = constant; }
			public float constant { get; set; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
		// Modules, as in Unity, are handles onto their system's settings.
		public struct MainModule
		{
			internal ParticleSystem system;
			public float duration { get { return system.duration; } set { system.duration = value; } }
			public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value; } }
		}
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public MinMaxCurve rateOverTime { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
		}
		public struct CollisionModule
		{
			internal ParticleSystem system;
			public bool enabled { get { return system.collisionEnabled; } set { system.collisionEnabled = value; } }
		}

		float duration = 5f;
		MinMaxCurve startLifetime = 5f, rateOverTime = 10f;
		bool collisionEnabled;

		public MainModule main { get { return new MainModule { system = this }; } }
		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
		public CollisionModule collision { get { return new CollisionModule { system = this }; } }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		// No particles outlive emission here, so the system is alive while it plays.
		public bool IsAlive() { return isPlaying; }
	}
}
