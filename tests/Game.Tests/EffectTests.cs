/*
 * Tests of the flame strike and root effects, driven frame by frame through Frames.Run.
 * FlameStrikeTests reads the pool's private effect list by reflection, to see which pooled effects
 * play and whether finished ones are reused.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FlameStrikeTests
{
	readonly Scene scene = new Scene();

	Mob AddMob(float x, float z, float aHealth)
	{
		var mob = new GameObject("mob").AddComponent<Mob>();
		mob.transform.position = new Vector3(x, 0, z);
		mob.health = aHealth;
		scene.level.mobList.AddLast(mob);
		return mob;
	}

	List<Effect> Pool()
	{
		return (List<Effect>)typeof(PoolManager).GetField("pool", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.pool);
	}

	void Cast(float x, float z)
	{
		scene.flameStrike.transform.position = new Vector3(x, 0, z);
		scene.flameStrike.IsActive = true;
	}

	[Fact]
	public void FireballHitsMobsInTheRadiusThenTheGroundBurnsThemUntilTheSkillLeaves()
	{
		// Against radius 3 (9 squared): inside, at squared distance 5, and edge, at exactly 9, are
		// hit, but outside, at 10, is not. Dying, with 30 health, falls to the 40 damage and
		// leaves the mob list.
		Mob inside = AddMob(1, 2, 100), edge = AddMob(0, 3, 100), outside = AddMob(3, 1, 100), dying = AddMob(-1, 0, 30);
		Cast(0, 0);
		Frames.Run(2.1f);
		Assert.Equal(new[] { EffectTypes.FlameSplash, EffectTypes.FlameGround }, Pool().Where(e => e.GetComponent<ParticleSystem>().isPlaying).Select(e => e.type));
		Assert.Equal(new[] { 60f, 60, 100 }, new[] { inside.health, edge.health, outside.health });
		Assert.False(dying);
		Assert.Equal(new[] { inside, edge, outside }, scene.level.mobList);
		Assert.NotEqual(0, scene.camera.transform.position.x);
		Frames.Run(4);
		// Over the next four seconds, the burning ground has taken 3 s × 10 per second, so 60 − 30
		// = 30.
		Assert.Equal(30, inside.health);
		Assert.True(scene.flameStrike.IsActive);
		Frames.Run(1.5f);
		Assert.False(scene.flameStrike.IsActive);
		Assert.DoesNotContain(Pool(), e => e.IsAlive);
	}

	[Fact]
	public void ACastAfterTheLastOneReusesTheFinishedEffects()
	{
		Cast(0, 0);
		Frames.Run(8);
		Cast(5, 5);
		Frames.Run(2.5f);
		Assert.Equal(3, Pool().Count);
		// The second cast reuses the three pooled effects and sets the ground 0.05 above the cast
		// point.
		Assert.Equal(new Vector3(5, 0.05f, 5).ToString(), Pool().Single(e => e.type == EffectTypes.FlameGround).transform.position.ToString());
	}
}

public class RootEffectTests
{
	[Fact]
	public void RootsGrowStayAndShrinkFromFullLength()
	{
		var root = (RootsEffect)Program.Root("roots");
		root.transform.Rotate(Vector3.up, 30, Space.World);
		Frames.Run(0.5f);
		Animation animation = root.rootBlockAnimation;
		Assert.Equal(0.5f, animation["grow"].time, 3);
		Assert.Equal(Quaternion.AngleAxis(-80, Vector3.up).ToString(), root.transform.localRotation.ToString());
		Frames.Run(1);
		Assert.True(animation["stay"].time > 0);
		root.Stop();
		// Stop jumps grow to its full length, so the roots then shrink back from there, 1 to 0.5
		// in half a second.
		Assert.Equal(1, animation["grow"].time);
		Frames.Run(0.5f);
		Assert.Equal(0.5f, animation["grow"].time, 3);
		Assert.True(root.IsAlive);
		Frames.Run(1);
		Assert.False(root.IsAlive);
	}

	[Fact]
	public void NewWorldEffectsTurnRandomlyAndShrinkFromWhereGrowStopped()
	{
		foreach (string kind in new[] { "world1", "world2" })
		{
			ShurikenEffect effect = Program.Root(kind);
			Frames.Run(0.5f);
			var animation = (Animation)effect.GetType().GetField("rootBlockAnimation").GetValue(effect);
			Assert.NotEqual(Quaternion.identity.ToString(), effect.transform.localRotation.ToString());
			effect.Stop();
			Frames.Run(0.1f);
			Assert.Equal(-1, animation["grow"].speed);
			// These effects reverse grow from where it stopped, 0.5 − 0.1 = 0.4. After another 0.5
			// s the clip has run out and stopped, while the effect stays alive.
			Assert.Equal(0.4f, animation["grow"].time, 3);
			Frames.Run(0.5f);
			Assert.False(animation.isPlaying);
			Assert.True(effect.IsAlive);
		}
	}
}
