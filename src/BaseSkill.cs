using UnityEngine;

public enum SkillTypes { FlameStrike }

/// <summary>
/// A skill cast on the scene; its attributes come from the properties file named after its type.
/// </summary>
public abstract class BaseSkill : MonoBehaviour {
	public abstract SkillTypes Type { get; }

	bool isActive;
	object attributes;

	public virtual bool IsActive {
		get { return isActive; }
		set { isActive = value; }
	}

	public virtual void Reset() {
		isActive = false;
	}

	protected T GetAttributes<T>() where T : IXmlSerializable, new() {
		if (attributes == null) {
			attributes = Properties.Load<T>(Type.ToString());
		}
		return (T)attributes;
	}

	/// <summary>
	/// Ends the cast, so the skill can be cast again.
	/// </summary>
	protected void RemoveFromScene() {
		Reset();
	}
}
