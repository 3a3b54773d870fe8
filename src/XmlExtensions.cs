/*
 * Extension helpers for reading typed attribute values from XML nodes and for appending child
 * elements and attributes. The readers never throw: a null node, a node without an attribute
 * collection, a missing attribute (the indexer yields null, so reading Value throws) or a value
 * that fails to parse all fall back to the supplied default. The builders likewise swallow errors
 * and return null or do nothing instead.
 */
using System;
using System.Xml;
using UnityEngine;

public static class XmlExtensions 
{
	/// <summary>
	/// A present but empty attribute returns "" rather than the default.
	/// </summary>
	public static string GetStringAttributeValue(this XmlNode aNode, string anAttributeName, string aDefaultValue = "")
	{
		string result = aDefaultValue;
		try
		{
			if (aNode.Attributes != null)
				result = aNode.Attributes[anAttributeName].Value;
		}
		catch (Exception) {}

		return result;
	}

	/// <summary>
	/// bool.Parse accepts "true" or "false" in any case and surrounding whitespace; "1" or "yes"
	/// yields the default.
	/// </summary>
	public static bool GetBoolAttributeValue(this XmlNode aNode, string anAttributeName, bool aDefaultValue = false)
	{
		bool result = aDefaultValue;
		try
		{
			if (aNode.Attributes != null)
				result = bool.Parse(aNode.Attributes[anAttributeName].Value);
		}
		catch (Exception) {}
		
		return result;
	}

	/// <summary>
	/// Parsed with the current culture; an out-of-range value such as "3000000000" throws
	/// OverflowException and yields the default.
	/// </summary>
	public static int GetIntAttributeValue(this XmlNode aNode, string anAttributeName, int aDefaultValue = 0)
	{
		int result = aDefaultValue;
		try
		{
			if (aNode.Attributes != null)
				result = int.Parse(aNode.Attributes[anAttributeName].Value);
		}
		catch (Exception) {}

		return result;
	}

	/// <summary>
	/// A negative value such as "-1" is rejected and yields the default.
	/// </summary>
	public static uint GetUintAttributeValue(this XmlNode aNode, string anAttributeName, uint aDefaultValue = 0)
	{
		uint result = aDefaultValue;
		try
		{
			if (aNode.Attributes != null)
				result = uint.Parse(aNode.Attributes[anAttributeName].Value);
		}
		catch (Exception) {}

		return result;
	}

	public static long GetLongAttributeValue(this XmlNode aNode, string anAttributeName, long aDefaultValue = 0)
	{
		long result = aDefaultValue;
		try
		{
			if (aNode.Attributes != null)
				result = long.Parse(aNode.Attributes[anAttributeName].Value);
		}
		catch (Exception) {}

		return result;
	}

	public static float GetFloatAttributeValue(this XmlNode aNode, string anAttributeName, float aDefaultValue = 0)
	{
		float result = aDefaultValue;
		try
		{
			// Read with the invariant culture, so "1.5" means the same under any locale.
			if (aNode.Attributes != null)
				result = float.Parse(aNode.Attributes[anAttributeName].Value, System.Globalization.CultureInfo.InvariantCulture);
		}
		catch (Exception) {}

		return result;
	}

	/// <summary>
	/// Returns a boxed enum value for the caller to cast. Name matching is case-sensitive, and a
	/// numeric string parses even if no member has that value.
	/// </summary>
	public static System.Object GetEnumAttributeValue(this XmlNode aNode, Type enumType, string anAttributeName, System.Object aDefaultValue = null)
	{
		System.Object result = aDefaultValue;
		try
		{
			if (aNode.Attributes != null)
				result = Enum.Parse(enumType, aNode.Attributes[anAttributeName].Value);
		}
		catch (Exception) {}
		
		return result;
	}

	/// <summary>
	/// A document holds only one root element, so a second call throws inside the try and returns
	/// null.
	/// </summary>
	public static XmlNode AddChildNode(this XmlDocument aDocument, string aNodeName)
	{
		try
		{
			XmlNode node = aDocument.CreateElement(aNodeName);
			aDocument.AppendChild(node);
			return node;
		}
		catch (Exception) {}

		return null;
	}

	public static XmlNode AddChildNode(this XmlNode aNode, string aNodeName)
	{
		try
		{
			// A document passed in as an XmlNode has no OwnerDocument, so this overload returns
			// null for it; the XmlDocument overload handles documents.
			if (aNode.OwnerDocument == null) return null;

			XmlNode node = aNode.OwnerDocument.CreateElement(aNodeName);
			aNode.AppendChild(node);
			return node;
		}
		catch (Exception) {}
		
		return null;
	}

	public static void AddAttribute(this XmlNode aNode, string anAttributeName, string aValue)
	{
		try
		{
			if (aNode.OwnerDocument == null) return;

			XmlAttribute att = aNode.OwnerDocument.CreateAttribute(anAttributeName);
			att.Value = aValue;
			// Nodes such as text nodes have no attribute collection and the attribute is silently
			// dropped; appending a name that already exists replaces the old attribute.
			if (aNode.Attributes != null)
				aNode.Attributes.Append(att);
		}
		catch (Exception) {}
	}
}
