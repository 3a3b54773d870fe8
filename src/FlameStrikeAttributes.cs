/*
 * Holds the Flame Strike numbers, read as float attributes of one properties element, with
 * SqrRadius for comparing against squared ground distances.
 */
using System.Xml;

public class FlameStrikeAttributes : IXmlSerializable {
	public float radius;
	public float damage;
	public float additionalDamageDuration;
	public float additionalDamagePerSecond;

	public float SqrRadius {
		get { return radius * radius; }
	}

	public void Deserialize(XmlElement anElement) {
		radius = anElement.GetFloatAttributeValue("radius");
		damage = anElement.GetFloatAttributeValue("damage");
		additionalDamageDuration = anElement.GetFloatAttributeValue("additionalDamageDuration");
		additionalDamagePerSecond = anElement.GetFloatAttributeValue("additionalDamagePerSecond");
	}
}
