using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out playing effects, reusing finished ones before instantiating a template.
/// </summary>
public class PoolManager : MonoBehaviour {
	static PoolManager instance;

	/// <summary>
	/// One template for each EffectTypes value, in its order.
	/// </summary>
	public Effect[] effectTemplates;

	List<Effect> pool = new List<Effect>();

	void Awake() {
		instance = this;
	}

	public static Effect Spawn(EffectTypes aType) {
		Effect effect = instance.pool.Find(e => e.type == aType && !e.IsAlive);
		if (effect == null) {
			effect = (Effect)Instantiate(instance.effectTemplates[(int)aType], Vector3.zero, Quaternion.identity);
			effect.type = aType;
			instance.pool.Add(effect);
		}
		effect.gameObject.SetActive(true);
		effect.Play();
		return effect;
	}
}
