/*
 * Animates rootBlockAnimation through grow and stay clips while the base effect plays. Each Play
 * picks a random heading about world up, restarts grow at time 0 and delays Stay by grow's length,
 * so a 2 s grow clip cross-fades into the looping stay clip 2 s later.
 */
using UnityEngine;

public class NewWorldEffects2 : ShurikenEffect
{	public Animation rootBlockAnimation;
	public AnimationClip growAnimationClip;
	public AnimationClip stayAnimationClip;
	private bool isStayAnimationStart;

	public override bool IsAlive
	{
		get	{
			return base.IsAlive || rootBlockAnimation.isPlaying;
		}
	}

	public override void Play()
	{
		transform.Rotate(Vector3.up, Random.Range(0f, 360f), Space.World);
		
		base.Play();
		
		rootBlockAnimation[growAnimationClip.name].speed = 1;
		rootBlockAnimation[growAnimationClip.name].time = 0;
		rootBlockAnimation.CrossFade(growAnimationClip.name);
		
		isStayAnimationStart = false;
		CancelInvoke("Stay");
		Invoke("Stay", growAnimationClip.length);
	}

	void Stay()
	{
		isStayAnimationStart = true;
		rootBlockAnimation.CrossFade(stayAnimationClip.name);
	}

	public override void Stop()
	{
		base.Stop();
		CancelInvoke("Stay");
		
		rootBlockAnimation[growAnimationClip.name].speed = -1;
		if (isStayAnimationStart) rootBlockAnimation[growAnimationClip.name].time = growAnimationClip.length;
		rootBlockAnimation.CrossFade(growAnimationClip.name);
	}

	void Start()
	{
		// Clamp holds grow on its last frame instead of wrapping, and both clips must be added
		// here before Play runs, because Play looks them up by name.
		growAnimationClip.wrapMode = WrapMode.Clamp;
		rootBlockAnimation.AddClip(growAnimationClip, growAnimationClip.name);
		
		stayAnimationClip.wrapMode = WrapMode.Loop;
		rootBlockAnimation.AddClip(stayAnimationClip, stayAnimationClip.name);
		
		Play();
	}
}
