/*
 * Drives rootBlockAnimation through grow and stay clips alongside the base effect, and holds the
 * object at a fixed heading every frame. Play restarts grow forward and schedules Stay after
 * grow's length. Stop cancels that schedule and reverses grow, and IsAlive reports true while the
 * base effect or that animation is still running.
 */
using UnityEngine;

public class RootsEffect : ShurikenEffect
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
		Debug.LogError("ROOT ROT");
		
		base.Play();
		
		rootBlockAnimation[growAnimationClip.name].speed = 1;
		rootBlockAnimation[growAnimationClip.name].time = 0;
		rootBlockAnimation.CrossFade(growAnimationClip.name);
		
		isStayAnimationStart = false;
		CancelInvoke("Stay");
		Invoke("Stay", growAnimationClip.length);
	}

	void Update()
	{
		// Because this is reassigned every frame, any other rotation of this object is overwritten
		// by a fixed turn of -80 degrees about the up axis relative to its parent.
		transform.localRotation = Quaternion.AngleAxis(-80, Vector3.up);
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
		growAnimationClip.wrapMode = WrapMode.Clamp;
		rootBlockAnimation.AddClip(growAnimationClip, growAnimationClip.name);
		
		stayAnimationClip.wrapMode = WrapMode.Loop;
		rootBlockAnimation.AddClip(stayAnimationClip, stayAnimationClip.name);
		
		Play();
	}
}
