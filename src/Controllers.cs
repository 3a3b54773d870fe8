using UnityEngine;
using System.Collections.Generic;

public class TouchController : MonoBehaviour {
	public static Vector3 CameraStartPosition;
}

/// <summary>
/// The game camera; a shake moves it off its place and dies away.
/// </summary>
public class GameCamera : MonoBehaviour {
	static GameCamera instance;
	public float shakeDecayPerSecond = 20;
	float shakeAmount;
	Vector3 restPosition;

	void Awake() {
		instance = this;
		restPosition = transform.localPosition;
		TouchController.CameraStartPosition = transform.position;
	}

	public static void Shake(float anAmount) {
		instance.shakeAmount = anAmount;
	}

	void Update() {
		shakeAmount = Mathf.Max(0, shakeAmount - shakeDecayPerSecond * Time.deltaTime);
		float offset = shakeAmount * 0.01f;
		transform.localPosition = restPosition + new Vector3(Random.Range(-offset, offset), Random.Range(-offset, offset), 0);
	}
}

public class AudioController : MonoBehaviour {
	static AudioController instance;

	void Awake() {
		instance = this;
	}

	public static void PlaySound(AudioClip aClip, float aVolume) {
		instance.GetComponent<AudioSource>().PlayOneShot(aClip, aVolume);
	}
}

public static class GlobalManager {
	public static LevelController currentLevelController;
}

public class LevelController : MonoBehaviour {
	public LinkedList<Mob> mobList = new LinkedList<Mob>();
}

public class Mob : MonoBehaviour {
	public float health = 100;

	/// <summary>
	/// Squared distance on the ground plane (X and Z).
	/// </summary>
	public float GetSqrPlaneDistanceTo(Vector3 aPoint) {
		float dx = transform.position.x - aPoint.x, dz = transform.position.z - aPoint.z;
		return dx * dx + dz * dz;
	}

	/// <summary>
	/// At 0 health the mob dies and leaves the level's mob list.
	/// </summary>
	public void ReceiveDamage(float aDamage) {
		health -= aDamage;
		Debug.Log(string.Format("{0} takes {1} damage, health {2}", name, aDamage, health));
		if (health <= 0) {
			GlobalManager.currentLevelController.mobList.Remove(this);
			Destroy(gameObject);
			Debug.Log(name + " dies");
		}
	}
}
