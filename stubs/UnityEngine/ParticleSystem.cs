// Stand-in for UnityEngine.ParticleSystem and its modules: data only (play state and settings), nothing is simulated.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

	public class ParticleSystem : Component
	{
		public bool loop;
		public float duration = 5f;
		public int maxParticles = 1000;
		public ParticleSystemSimulationSpace simulationSpace;
		public Transform customSimulationSpace;
		public MinMaxGradient startColor = new MinMaxGradient(Color.white);
		public bool colorOverLifetimeEnabled, velocityEnabled;
		public MinMaxGradient colorOverLifetimeColor = new MinMaxGradient(Color.white);
		public MinMaxCurve velocityX, velocityY, velocityZ;
		[System.NonSerialized] public int playCount;
		[System.NonSerialized] private float m_PlayedAt = float.NegativeInfinity;
		[System.NonSerialized] private bool m_Playing;
		[System.NonSerialized] private Particle[] m_Particles = new Particle[0];

		public bool isPlaying { get { return m_Playing && (loop || Time.time < m_PlayedAt + duration); } }
		public bool isStopped { get { return !isPlaying; } }
		/// <summary>
		/// This flag is stored but nothing is emitted here, so it has no effect, unlike Unity,
		/// where turning it off stops emission.
		/// </summary>
		public bool enableEmission = true;

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				p.m_Playing = true;
				p.m_PlayedAt = Time.time;
				p.playCount++;
			}
		}
		public void Clear() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Particles = new Particle[0]; }
		/// <summary>
		/// This gives back only the particles last stored by SetParticles, because this stub
		/// simulates nothing, while Unity copies out the live particles.
		/// </summary>
		public int GetParticles(Particle[] particles)
		{
			int n = System.Math.Min(particles.Length, m_Particles.Length);
			System.Array.Copy(m_Particles, particles, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size)
		{
			m_Particles = new Particle[size];
			System.Array.Copy(particles, m_Particles, size);
		}

		public MainModule main { get { return new MainModule(this); } }
		public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
		public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

		public struct Particle
		{
			public Vector3 position { get; set; }
		}

		public struct MinMaxCurve
		{
			public float constant { get; set; }
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public Gradient gradient { get; set; }
			public MinMaxGradient(Color color) { this.color = color; gradient = null; }
			public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
			public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
		}

		public struct MainModule
		{
			private readonly ParticleSystem m_P;
			internal MainModule(ParticleSystem p) { m_P = p; }
			public int maxParticles { get { return m_P.maxParticles; } set { m_P.maxParticles = value; } }
			public float duration { get { return m_P.duration; } set { m_P.duration = value; } }
			public bool loop { get { return m_P.loop; } set { m_P.loop = value; } }
			public MinMaxGradient startColor { get { return m_P.startColor; } set { m_P.startColor = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return m_P.simulationSpace; } set { m_P.simulationSpace = value; } }
			public Transform customSimulationSpace { get { return m_P.customSimulationSpace; } set { m_P.customSimulationSpace = value; } }
		}

		public struct ColorOverLifetimeModule
		{
			private readonly ParticleSystem m_P;
			internal ColorOverLifetimeModule(ParticleSystem p) { m_P = p; }
			public bool enabled { get { return m_P.colorOverLifetimeEnabled; } set { m_P.colorOverLifetimeEnabled = value; } }
			public MinMaxGradient color { get { return m_P.colorOverLifetimeColor; } set { m_P.colorOverLifetimeColor = value; } }
		}

		public struct VelocityOverLifetimeModule
		{
			private readonly ParticleSystem m_P;
			internal VelocityOverLifetimeModule(ParticleSystem p) { m_P = p; }
			public bool enabled { get { return m_P.velocityEnabled; } set { m_P.velocityEnabled = value; } }
			public MinMaxCurve x { get { return m_P.velocityX; } set { m_P.velocityX = value; } }
			public MinMaxCurve y { get { return m_P.velocityY; } set { m_P.velocityY = value; } }
			public MinMaxCurve z { get { return m_P.velocityZ; } set { m_P.velocityZ = value; } }
		}
	}
}
