// Stand-in for NGUI, the user interface kit the game draws its panels with. No renderer here:
// widgets keep their state only. Only the members the game's scripts call.
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite = string.Empty;
	public string pressedSprite = string.Empty;
	public string hoverSprite = string.Empty;
	public string disabledSprite = string.Empty;
	public bool isEnabled = true;
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100;

	/// <summary>Lays out the active children one under another, in name order.</summary>
	public void Reposition()
	{
		int row = 0;
		foreach (Transform child in transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OrderBy(t => t.name, System.StringComparer.Ordinal))
			child.localPosition = new Vector3(0, -cellHeight * row++, 0);
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Scrolls back to the start of the content.</summary>
	public void ResetPosition()
	{
		transform.localPosition = Vector3.zero;
	}
}

public class UIPanel : MonoBehaviour
{
	public int depth;
}

public static class EventDelegate
{
	public delegate void Callback();
}

public static class RealTime
{
	public static float deltaTime { get { return Time.deltaTime; } }
}
