using UnityEngine;

public enum EffectTypes { Fireball, FlameSplash, FlameGround }

/// <summary>
/// A visual effect handed out by the PoolManager; it counts as playing while it is alive.
/// </summary>
public abstract class Effect : MonoBehaviour {
	public EffectTypes type;

	public abstract float StartSize { get; set; }
	public abstract float Duration { get; }
	public abstract float TimeLeft { get; }
	public abstract bool IsAlive { get; }

	public bool IsPlaying {
		get { return IsAlive; }
	}

	public abstract void Play();
	public abstract void Stop();
}

/// <summary>
/// An effect over a particle system.
/// </summary>
public class ShurikenEffect : Effect {
	public ParticleSystem particles;

	public override float StartSize {
		get { return particles.startSize; }
		set { particles.startSize = value; }
	}
	public override float Duration {
		get { return particles.duration; }
	}
	public override float TimeLeft {
		get { return particles.duration - particles.time; }
	}
	public override bool IsAlive {
		get { return particles.IsAlive(); }
	}

	public override void Play() {
		particles.Play();
	}

	public override void Stop() {
		particles.Stop();
	}
}
