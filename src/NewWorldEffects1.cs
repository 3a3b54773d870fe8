/*
 * Runs a grow-then-stay animation on rootBlockAnimation alongside the base effect. Play turns the
 * object to a random heading, plays grow forward and schedules Stay for the end of grow. Stop
 * cancels that schedule and plays grow backwards, which keeps IsAlive true until the reverse run
 * finishes.
 */
using UnityEngine;

public class NewWorldEffects1 : ShurikenEffect 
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
		// Once the looping stay clip has begun, grow's own time no longer matters, so the reverse
		// run starts from grow's end; stopped earlier, say 1 s into a 2 s grow, it rewinds from 1
		// s.
		if (isStayAnimationStart) rootBlockAnimation[growAnimationClip.name].time = growAnimationClip.length;
		rootBlockAnimation.CrossFade(growAnimationClip.name);
	}

	void Start()
	{
		growAnimationClip.wrapMode = WrapMode.Clamp;
		rootBlockAnimation.AddClip(growAnimationClip, growAnimationClip.name);
		
		stayAnimationClip.wrapMode = WrapMode.Loop;
		rootBlockAnimation.AddClip(stayAnimationClip, stayAnimationClip.name);
		
		Play();
	}
}
