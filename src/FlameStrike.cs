/*
 * Runs a timed flame strike skill as a chain of pooled effects, all driven from FixedUpdate.
 * Activating the skill spawns a fireball at its position. After timeToHit seconds the fireball is
 * swapped for a splash that deals one area hit and turns on burning. A ground flame is then
 * spawned once, and burning repeats area hits about once a second. When burning ends the ground
 * flame is stopped, and once it stops playing the skill removes itself from the scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 火柱类
/// </summary>
public class FlameStrike : BaseSkill {

	public override SkillTypes Type {
		get { return SkillTypes.FlameStrike; }
	}
	public override bool IsActive {
		get { return base.IsActive; }
		// Setting true spawns the fireball at once; setting false only passes the flag to the base
		// class.
		set {
			base.IsActive = value;
			if (value) {
				fireball = PoolManager.Spawn(EffectTypes.Fireball);
				if (fireball == null) Debug.LogError("fireball instance = null");
				fireballStartPosition = new Vector3(
					0, TouchController.CameraStartPosition.y, 0
				);
				fireball.transform.position = transform.position;
			}
		}
	}
	/// <summary>
	/// 起始点到到终点后的时间
	/// <summary>
	public float timeToHit = 2.0f;
	/// <summary>
	/// 爆炸声
	/// <summary>
	public AudioClip detonateSound;
	/// <summary>
	/// 爆炸声的音量
	/// <summary>
	public float detonateSoundVolume = 1.0f;

	Effect fireball;
	Effect flameSplash;
	Effect flameGround;
	Vector3 fireballStartPosition;
	float timeSinceActive = 0;
	/// <summary>
	/// Zeroed on each burn tick, so ticks land about one second apart.
	/// </summary>
	float timeSinceLastBurnHit = 0;
	float timeSinceStartBurnHitting = 0;
	bool hasBurnHitting = false;

	/// <summary>
	/// 重置
	/// <summary>
	public override void Reset() {
		base.Reset();
		fireball = null;
		flameSplash = null;
		flameGround = null;
		fireballStartPosition = Vector3.zero;
		timeSinceActive = 0;
		timeSinceLastBurnHit = 0;
		timeSinceStartBurnHitting = 0;
		hasBurnHitting = false;
	}
	/// <summary>
	/// 火球过程
	/// <summary>
	void FireballEffect() {
		if (fireball != null) {
			// The check comes before the add, so the blast fires on the first step after the timer
			// reaches timeToHit.
			if (timeSinceActive >= timeToHit) {
				fireball.Stop();
				fireball = null;
				FlameStrikeAttributes attr = GetAttributes<FlameStrikeAttributes>();
				/*------- flamesplash -------*/
				flameSplash = PoolManager.Spawn(EffectTypes.FlameSplash);
				flameSplash.StartSize = attr.radius * 2;
				flameSplash.transform.localScale = new Vector3(attr.radius, attr.radius, attr.radius);
				flameSplash.transform.position = transform.position;
				/*------- flamesplash end -------*/
				HitInArea(attr.damage);
				// This flag also keeps the ground flame playing in FlameGroundEffect until burning
				// ends.
				hasBurnHitting = true;
				GameCamera.Shake(10);
				if (detonateSound != null) {
					AudioController.PlaySound(detonateSound, detonateSoundVolume);
				}
			}
			else {
				timeSinceActive += Time.deltaTime;
			}
		}
	}
	/// <summary>
	/// 飞溅效果
	/// <summary>
	void FlameSplashEffect() {
		if (flameSplash != null) {
			// The null check keeps it to one ground flame per strike, and spawning is allowed only
			// while more than 10% of the splash time remains.
			if (flameGround == null && flameSplash.TimeLeft > flameSplash.Duration * 0.1f) {
				FlameStrikeAttributes attr = GetAttributes<FlameStrikeAttributes>();
				flameGround = PoolManager.Spawn(EffectTypes.FlameGround);
				flameGround.StartSize = attr.radius * 2;
				flameGround.transform.localScale = new Vector3(attr.radius, attr.radius, attr.radius);
				flameGround.transform.position = transform.position;
				flameGround.transform.Translate(0, 0.05f, 0);
			}
			if (!flameSplash.IsPlaying) {
				flameSplash = null;
			}
		}
	}
	/// <summary>
	/// 燃烧效果
	/// <summary>
	void FlameGroundEffect() {
		if (flameGround != null) {
			if (!hasBurnHitting) {
				flameGround.Stop();
			}
			if (!flameGround.IsPlaying) {
				flameGround = null;
				// The skill ends only after burning has finished and the ground effect has stopped
				// playing.
				RemoveFromScene();
			}
		}
	}
	/// <summary>
	/// 在区域爆炸
	/// </summary>
	void HitInArea(float aDamageValue) {
		LinkedListNode<Mob> node = GlobalManager.currentLevelController.mobList.Last;
		FlameStrikeAttributes attr = GetAttributes<FlameStrikeAttributes>();
		while (node != null) {
			Mob mob = node.Value;
			// The previous node is read before damage is dealt, so the walk goes on even if
			// ReceiveDamage unlinks this mob.
			node = node.Previous;
			if (mob != null && mob.GetSqrPlaneDistanceTo(transform.position) <= attr.SqrRadius) {
				mob.ReceiveDamage(aDamageValue);
			}
		}
	}
	/// <summary>
	/// 持续烧伤
	/// </summary>
	void BurnHitting() {
		if (hasBurnHitting) {
			FlameStrikeAttributes attr = GetAttributes<FlameStrikeAttributes>();
			// Example: with additionalDamageDuration 3, ticks fall near 1, 2 and 3 seconds and
			// burning stops at 3.5, so the extra 0.5 lets the last tick land.
			if (timeSinceStartBurnHitting >= attr.additionalDamageDuration + 0.5f) {
				hasBurnHitting = false;
				return;
			}
			if (timeSinceLastBurnHit >= 1) {
				HitInArea(attr.additionalDamagePerSecond);
				timeSinceLastBurnHit = 0;
			}
			timeSinceLastBurnHit += Time.deltaTime;
			timeSinceStartBurnHitting += Time.deltaTime;
		}
	}

	void Awake() {
		Reset();
	}

	void FixedUpdate() {
		// The splash that FireballEffect spawns is handled in this same step, because
		// FlameSplashEffect runs right after it.
		if (IsActive) {
			FireballEffect();
			FlameSplashEffect();
			FlameGroundEffect();
			BurnHitting();
		}
	}
}
