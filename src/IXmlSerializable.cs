using System.Xml;

/// <summary>
/// Filled from a properties element; implementations accept a null element and keep their defaults.
/// </summary>
public interface IXmlSerializable
{
	void Deserialize(XmlElement anElement);
}
