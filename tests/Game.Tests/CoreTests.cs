/*
 * Unit tests for the game's signals, event matching, property loading, XML helpers and transform
 * helpers. Frames.Run drives the frame loop for tests that need time to pass. The tests share
 * static state, such as the live behaviour list, Time.time and the current culture, so the
 * assembly attribute turns off parallel runs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Assets.Scripts.Signals;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Frames
{
	public static void Run(float aSeconds, float aDeltaTime = 0.1f)
	{
		// Runs round(aSeconds / aDeltaTime) frames, so Run(2.1f) steps 21 frames of 0.1 s;
		// rounding stops a float quotient a hair under a whole number from losing a frame, as
		// truncation would.
		for (int i = (int)System.Math.Round(aSeconds / aDeltaTime); i > 0; i--) MonoBehaviour.RunFrame(aDeltaTime);
	}
}

public class SignalTests
{
	[Fact]
	public void ListenersHearEveryDispatchOnceListenersOnlyTheNext()
	{
		var heard = new List<string>();
		var signal = new Signal<int, string, bool, float>();
		System.Action<int, string, bool, float> listener = (a, b, c, d) => heard.Add("listener " + a + b + c + d);
		signal.AddListener(listener);
		signal.AddOnce((a, b, c, d) => heard.Add("once " + a));
		signal.Dispatch(1, "x", true, 2.5f);
		signal.Dispatch(2, "y", false, 0);
		signal.RemoveListener(listener);
		signal.Dispatch(3, "z", true, 1);
		// The listener hears dispatches 1 and 2, the once listener hears only 1, and nothing hears
		// 3 after RemoveListener.
		Assert.Equal(new[] { "listener 1xTrue2.5", "once 1", "listener 2yFalse0" }, heard);
	}

	[Fact]
	public void OnceListenerAddedDuringDispatchNeverFires()
	{
		int calls = 0;
		var signal = new Signal();
		// The outer once listener adds an inner one while the first dispatch runs; the test
		// expects the inner one to fire on neither that dispatch nor the next.
		signal.AddOnce(() => signal.AddOnce(() => calls++));
		signal.Dispatch();
		signal.Dispatch();
		Assert.Equal(0, calls);
	}
}

public class GameEventTests
{
	[Fact]
	public void EventsMatchTheirOwnKindAndPrintIt()
	{
		Assert.True(new UpgradeEvent(UpgradeEvent.ActionTypes.TowerUpgrade).Matches(new UpgradeEvent(UpgradeEvent.ActionTypes.TowerUpgrade)));
		Assert.False(new UpgradeEvent().Matches(new UpgradeEvent(UpgradeEvent.ActionTypes.TowerUpgrade)));
		Assert.False(new UpgradeEvent().Matches(new WaveEvent()));
		Assert.Equal("Type=Upgrade Action=TowerUpgrade", new UpgradeEvent(UpgradeEvent.ActionTypes.TowerUpgrade).ToString());
		Assert.Equal("Type=Wave State=Defeated Number=3", new WaveEvent(WaveEvent.StateTypes.Defeated, 3).ToString());
		Assert.Equal("Type=Wave State=Defeated", new WaveEvent(WaveEvent.StateTypes.Defeated).ToString());
	}

	[Fact]
	public void WaveWildcardMatchesOneWay()
	{
		var wildcard = new WaveEvent(WaveEvent.StateTypes.Defeated);
		var third = new WaveEvent(WaveEvent.StateTypes.Defeated, 3);
		// A state-only WaveEvent matches any number in that state, but a numbered one does not
		// match the state-only one.
		Assert.True(wildcard.Matches(third));
		Assert.False(third.Matches(wildcard));
		Assert.False(wildcard.Matches(new WaveEvent(WaveEvent.StateTypes.BeginSpawning, 3)));
		// With no arguments the event matches BeginSpawning 0 but not BeginSpawning 1, so it
		// carries number 0 rather than a wildcard.
		Assert.True(new WaveEvent().Matches(new WaveEvent(WaveEvent.StateTypes.BeginSpawning, 0)));
		Assert.False(new WaveEvent().Matches(new WaveEvent(WaveEvent.StateTypes.BeginSpawning, 1)));
	}
}

public class PropertiesTests
{
	[Fact]
	public void LoadReadsThePropertiesFileAndGivesDefaultsWithoutIt()
	{
		// Reads FlameStrike.xml from Assets/Resources beside the test output; SqrRadius is 3 × 3 =
		// 9, and a missing file leaves the fields at zero.
		var attributes = Properties.Load<FlameStrikeAttributes>("FlameStrike");
		Assert.Equal(new[] { 3f, 40, 3, 10 }, new[] { attributes.radius, attributes.damage, attributes.additionalDamageDuration, attributes.additionalDamagePerSecond });
		Assert.Equal(9, attributes.SqrRadius);
		var missing = Properties.Load<FlameStrikeAttributes>("NoSuchFile");
		Assert.Equal(0, missing.radius + missing.damage);
	}
}

public class XmlExtensionsTests
{
	[Fact]
	public void AddedNodesAndAttributesReadBackTyped()
	{
		var document = new XmlDocument();
		XmlNode node = document.AddChildNode("root").AddChildNode("item");
		node.AddAttribute("count", "5");
		node.AddAttribute("rate", "1.5");
		node.AddAttribute("on", "true");
		node.AddAttribute("space", "Self");
		Assert.Equal("<root><item count=\"5\" rate=\"1.5\" on=\"true\" space=\"Self\" /></root>", document.OuterXml);
		Assert.Equal(5, node.GetIntAttributeValue("count"));
		Assert.Equal(5u, node.GetUintAttributeValue("count"));
		Assert.Equal(5L, node.GetLongAttributeValue("count"));
		Assert.Equal(1.5f, node.GetFloatAttributeValue("rate"));
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German culture writes decimals with a comma, so reading 1.5 here shows that float reads
		// ignore the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Assert.Equal(1.5f, node.GetFloatAttributeValue("rate"));
		CultureInfo.CurrentCulture = culture;
		Assert.True(node.GetBoolAttributeValue("on"));
		Assert.Equal("5", node.GetStringAttributeValue("count"));
		Assert.Equal(Space.Self, node.GetEnumAttributeValue(typeof(Space), "space"));
	}

	[Fact]
	public void ReadsFallBackToDefaultsAndWritesThatCannotBeDoneAreSkipped()
	{
		var document = new XmlDocument();
		XmlNode node = document.AddChildNode("root");
		node.AddAttribute("rate", "fast");
		// Unparseable or missing attributes and a null node give the passed default; an
		// unparseable enum gives null.
		Assert.Equal(-1, node.GetIntAttributeValue("rate", -1));
		Assert.Equal(7, node.GetFloatAttributeValue("missing", 7));
		Assert.Equal("none", ((XmlNode)null).GetStringAttributeValue("rate", "none"));
		Assert.Null(node.GetEnumAttributeValue(typeof(Space), "rate"));
		// The document already has its root, so a second top node gives null, and an attribute on
		// the document itself is dropped, leaving the XML unchanged.
		Assert.Null(document.AddChildNode("second"));
		document.AddAttribute("rate", "1");
		Assert.Equal("<root rate=\"fast\" />", document.OuterXml);
	}
}

public class TransformExtensionsTests
{
	static Transform Make(string aName, Transform aParent)
	{
		var t = new GameObject(aName).transform;
		t.parent = aParent;
		return t;
	}

	[Fact]
	public void ComponentsAreListedDepthFirst()
	{
		Transform root = Make("root", null), a = Make("a", root), a1 = Make("a1", a);
		Make("b", root);
		a1.gameObject.AddComponent<Mob>();
		root.gameObject.AddComponent<Mob>();
		// Depth first, each parent before its children and siblings in the order they were added;
		// the GameObject form finds only the holders of a Mob.
		Assert.Equal("root a a1 b", string.Join(" ", root.GetAllComponentsInChildren<Transform>().Select(t => t.name)));
		Assert.Equal(new[] { "root", "a1" }, root.gameObject.GetAllComponentsInChildren<Mob>().Select(m => m.name));
		Assert.Empty(a.GetAllComponentsInChildren<LevelController>());
	}

	[Fact]
	public void SetParentKeepsLocalPlacementAndScaleOnlyWhenAsked()
	{
		Transform parent = Make("parent", null), child = Make("child", null), other = Make("other", null);
		parent.position = new Vector3(10, 0, 0);
		parent.localScale = new Vector3(2, 2, 2);
		child.localPosition = other.localPosition = new Vector3(1, 2, 3);
		child.SetParent(parent, true);
		other.SetParent(parent);
		// With true, local (1, 2, 3) and scale 1 stay, so the world position is (10 + 2×1, 2×2,
		// 2×3) = (12, 4, 6); without it, the local position still stays but the scale becomes 0.5,
		// keeping the world scale at 2 × 0.5 = 1.
		Assert.Equal("(1, 2, 3) (12, 4, 6) (1, 1, 1)", child.localPosition + " " + child.position + " " + child.localScale);
		Assert.Equal("(1, 2, 3) (0.5, 0.5, 0.5)", other.localPosition + " " + other.localScale);
	}
}
