using UnityEngine;

public static class ResourcesManager
{
	public const string FULL_RESOURCES_PROPERTIES_PATH = "Assets/Resources/Properties";

	/// <summary>
	/// The properties file Properties/&lt;name&gt; under Resources, or null when there is none.
	/// </summary>
	public static TextAsset GetProperties(string aName)
	{
		return Resources.Load<TextAsset>("Properties/" + aName);
	}
}
