/*
 * Builds a settings object from an XML properties resource: the text is fetched by name through
 * ResourcesManager, parsed into a document, and its root element is handed to the object's
 * Deserialize.
 */
using System;
using System.Xml;
using UnityEngine;

public static class Properties
{
	public static T Load<T>(string aFileName) where T : IXmlSerializable, new()
	{
		T result = new T();
		// Receives null when the name is null or empty or when loading or parsing fails.
		result.Deserialize(LoadFromXml(aFileName));
		return result;
	}

	private static XmlElement LoadFromXml(string aFileName)
	{
		if (string.IsNullOrEmpty(aFileName)) return null;

		try
		{
			// The logged path is informational only; loading goes through
			// ResourcesManager.GetProperties with the bare name.
			ZALLENORDebug.LogSystem(string.Format("Loading properties from \"{0}\"", GetFullPath(aFileName)));

			XmlDocument xmlDocument = new XmlDocument();
			// With no resolver, external entities and DTDs referenced by the text are not fetched
			// while parsing.
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(ResourcesManager.GetProperties(aFileName).text);
			return xmlDocument.DocumentElement;
		}
		catch (Exception exception)
		{
			ZALLENORDebug.LogException(exception);
		}

		return null;
	}

	private static string GetFullPath(string aFileName)
	{
		// For example "audio" becomes FULL_RESOURCES_PROPERTIES_PATH followed by "/audio.xml".
		return string.Format("{0}/{1}.xml", ResourcesManager.FULL_RESOURCES_PROPERTIES_PATH, aFileName);
	}
}
