/*
 * Drives the scene from console lines: Main reads one command per line, Run splits it on spaces
 * and dispatches on the first word, and a command that throws has its message printed instead of
 * ending the loop. Commands work on state kept in static fields: five signals indexed by argument
 * count, listeners and events numbered as they are added, named game objects, placed root effects
 * and popup ids. After each known command Run advances the scene one Frame, and step advances as
 * many frames as the given seconds hold. The shop, dialog and popup commands call the game's
 * panels, then print what UIManager reports as shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Assets.Scripts.Signals;
using UnityEngine;

/// <summary>
/// Does Unity's part for the scene: builds it, steps frames and reads the player's touches and
/// clicks as typed commands (see README).
/// </summary>
public static class Program
{
	/// <summary>
	/// Seconds per simulated frame; every known command advances one, and step advances many.
	/// </summary>
	const float Frame = 0.1f;
	static Scene scene;
	/// <summary>
	/// The index is the signal's argument count, 0 to 4, so listen N and dispatch with N words
	/// reach the same signal; all are called through reflection because their generic types differ.
	/// </summary>
	static readonly object[] signals = { new Signal(), new Signal<string>(), new Signal<string, string>(), new Signal<string, string, string>(), new Signal<string, string, string, string>() };
	/// <summary>
	/// Listener id to its signal index and the exact delegate registered, so unlisten can hand that
	/// same instance back to RemoveListener.
	/// </summary>
	static readonly Dictionary<int, Tuple<int, Delegate>> listeners = new Dictionary<int, Tuple<int, Delegate>>();
	/// <summary>
	/// Events in the order added; a list index is the # number printed and then used by match.
	/// </summary>
	static readonly List<GameEvent> events = new List<GameEvent>();
	static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
	static readonly List<ShurikenEffect> roots = new List<ShurikenEffect>();
	static readonly List<string> popupIds = new List<string>();
	/// <summary>
	/// The last summary Step printed, compared so that frames with no change print nothing.
	/// </summary>
	static string status = string.Empty;

	public static void Main()
	{
		// Popup keys saved through PlayerPrefs go to this file, and PrintKeys reads them back from
		// it.
		PlayerPrefs.SavePath = "PlayerPrefs.json";
		scene = new Scene();
		Console.WriteLine("Scene ready. Commands are listed in README.md; 'quit' ends.");
		string line;
		// Ends at end of input or on the word quit; blank lines are skipped and run no frame.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			// A missing argument, unknown name or unparsable number throws; the message is
			// printed, that command's frame is not run, and the loop goes on.
			try
			{
				Run(line.Trim());
			}
			catch (Exception exception)
			{
				Console.WriteLine("Cannot do that: " + exception.Message);
			}
		}
	}

	/// <summary>
	/// Only the lowercase word on counts as true; any other word means off.
	/// </summary>
	static bool On(string aValue)
	{
		return aValue == "on";
	}

	/// <summary>
	/// Invariant culture makes 1.5 parse the same under any system locale; text that is not a
	/// number throws.
	/// </summary>
	static float F(string aValue)
	{
		return float.Parse(aValue, CultureInfo.InvariantCulture);
	}

	static void Run(string aLine)
	{
		// Repeated spaces produce no empty words, and Main passes only trimmed, non-empty lines,
		// so a[0] is the command word.
		string[] a = aLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (a[0])
		{
			case "listen": case "once": Listen(int.Parse(a[1]), a[0] == "once"); break;
			case "unlisten":
				// The entry stays in listeners after removal, so the dictionary never shrinks and
				// ids are not reused.
				var listener = listeners[int.Parse(a[1])];
				signals[listener.Item1].GetType().GetMethod("RemoveListener").Invoke(signals[listener.Item1], new object[] { listener.Item2 });
				Console.WriteLine("listener " + a[1] + " removed");
				break;
			case "dispatch":
				// The words after dispatch are its string arguments and their count picks the
				// signal: dispatch a b uses the signal of two arguments.
				object signal = signals[a.Length - 1];
				signal.GetType().GetMethod("Dispatch").Invoke(signal, a.Skip(1).ToArray());
				break;
			case "upgrade": AddEvent(new UpgradeEvent(a[1] == "tower" ? UpgradeEvent.ActionTypes.TowerUpgrade : UpgradeEvent.ActionTypes.SkillUpgrade)); break;
			case "wave":
				if (a.Length == 1) AddEvent(new WaveEvent());
				else
				{
					// State names are matched ignoring case; an optional third word is parsed as
					// an int for the two-argument constructor.
					var state = (WaveEvent.StateTypes)Enum.Parse(typeof(WaveEvent.StateTypes), a[1], true);
					AddEvent(a.Length == 2 ? new WaveEvent(state) : new WaveEvent(state, int.Parse(a[2])));
				}
				break;
			// Matches is asked of the first event, so once the types agree it is that event's
			// EqualsTo that decides.
			case "match": Console.WriteLine(string.Format("#{0} matches #{1}: {2}", a[1], a[2], events[int.Parse(a[1])].Matches(events[int.Parse(a[2])]))); break;
			case "props":
				var attributes = Properties.Load<FlameStrikeAttributes>(a[1]);
				Console.WriteLine(string.Format("radius={0} damage={1} additionalDamageDuration={2} additionalDamagePerSecond={3}", attributes.radius, attributes.damage, attributes.additionalDamageDuration, attributes.additionalDamagePerSecond));
				break;
			case "xml": Xml(a); break;
			case "object":
				var go = new GameObject(a[1]);
				// The parent is attached before position and scale are set, so those values are
				// taken in the parent's space.
				if (a.Length > 6) go.transform.parent = objects[a[6]].transform;
				go.transform.localPosition = new Vector3(F(a[2]), F(a[3]), F(a[4]));
				go.transform.localScale = Vector3.one * F(a[5]);
				// A repeated name replaces the earlier entry; the earlier object stays in the
				// scene.
				objects[a[1]] = go;
				PrintObject(go);
				break;
			// Turns by the given degrees about the world up axis, whatever the parent's rotation.
			case "turn": objects[a[1]].transform.Rotate(Vector3.up, F(a[2]), Space.World); PrintObject(objects[a[1]]); break;
			case "setparent":
				// The word none clears the parent; with the word scale, worldPositionStays is true
				// and the object keeps its world position, rotation and scale, otherwise it keeps
				// its local values.
				objects[a[1]].transform.SetParent(a[2] == "none" ? null : objects[a[2]].transform, a.Length > 3 && a[3] == "scale");
				PrintObject(objects[a[1]]);
				break;
			case "components": Console.WriteLine(string.Join(" ", objects[a[1]].GetAllComponentsInChildren<Transform>().Select(t => t.name))); break;
			case "mob":
				// Mobs stand on the ground plane at y 0; ReceiveDamage takes one out of this list
				// when its health drops to 0 or below.
				var mob = new GameObject(a[1]).AddComponent<Mob>();
				mob.transform.position = new Vector3(F(a[2]), 0, F(a[3]));
				mob.health = F(a[4]);
				scene.level.mobList.AddLast(mob);
				PrintMobs();
				break;
			case "cast":
				scene.flameStrike.transform.position = new Vector3(F(a[1]), 0, F(a[2]));
				scene.flameStrike.IsActive = true;
				Console.WriteLine("Flame Strike cast at " + scene.flameStrike.transform.position);
				break;
			case "root": Root(a[1]); break;
			case "stoproot": foreach (ShurikenEffect root in roots.Where(r => r.IsAlive)) root.Stop(); PrintRoots(); break;
			case "step":
				// Rounds seconds to the nearest frame count: step 1.5 runs 15 frames, while step
				// 0.04 gives 0.4, which rounds to 0 and runs none.
				for (int i = (int)Math.Round(F(a[1]) / Frame); i > 0; i--) Step();
				PrintMobs();
				PrintRoots();
				break;
			// The callbacks only print, which shows which one the panel runs.
			case "buy": UIGemsShopPanel.ShowToBuy(null, false, () => Console.WriteLine("OK callback ran"), () => Console.WriteLine("cancel callback ran")); PrintShop(); break;
			case "refill": UIGemsShopPanel.ShowToRefill(null, false, () => Console.WriteLine("OK callback ran"), () => Console.WriteLine("cancel callback ran")); PrintShop(); break;
			// Cells are numbered from the top, in the order Cells returns them.
			case "click": Cells()[int.Parse(a[1])].OnClick(); PrintShop(); break;
			case "ok": case "cancel":
				// Acts on whichever shown panel is drawn highest.
				var dialog = (UIBaseDialog)UIManager.TopPanel;
				// The message box and pop-up buttons close their panel before their callback runs.
				if (dialog != scene.shop) dialog.ShowPrevious(0);
				if (a[0] == "ok") dialog.OnOk(); else dialog.OnCancel();
				PrintShop();
				break;
			case "facebook": scene.shop.OnFacebook(); break;
			case "offerwall": scene.shop.OnFyberOfferWall(); break;
			case "video": scene.shop.OnFyberWatchVideo(); PrintShop(); break;
			case "videoavailable": MonoSingleton<SponsorPayManager>.Instance.IsRewardVideoAvailable = true; PrintShop(); break;
			case "requests": Build.HasRequests = On(a[1]); break;
			case "monetization": Build.IsMonetizationOn = On(a[1]); break;
			case "pause": GameManager.CurrentGameState = On(a[1]) ? GameState.PauseGame : GameState.Game; break;
			// GameManager.HasInternetConnection is false only for NotReachable, so on stands for
			// any connection.
			case "internet": Application.internetReachability = On(a[1]) ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
			case "store": Store.IsReachable = On(a[1]); break;
			case "shop": PrintShop(); break;
			case "popup":
				// Drops the six characters of popup and its space and splits the rest on |, so a
				// field may hold spaces; five fields are read.
				string[] p = aLine.Substring(6).Split('|');
				ParsePopupManager.AddPopup(p[0], p[1], p[2], p[3], p[4]);
				// Recorded so that PrintKeys can look up each popup's next-time key.
				popupIds.Add(p[0]);
				break;
			case "savekeys": ParsePopupManager.SaveKeys(); PrintKeys(); break;
			case "keys": PrintKeys(); break;
			// Returns before the frame, so an unknown word does not advance time.
			default: Console.WriteLine("Unknown command: " + a[0]); return;
		}
		MonoBehaviour.RunFrame(Frame);
	}

	static void Listen(int aCount, bool anOnce)
	{
		// Ids start at 1 and follow the dictionary's count, which unlisten never lowers, so each
		// id is new.
		int id = listeners.Count + 1;
		// Every arity goes through this one printer, so all listeners report in the same form.
		Action<object[]> heard = args => Console.WriteLine(string.Format("listener {0} heard ({1})", id, string.Join(", ", args)));
		Delegate callback;
		switch (aCount)
		{
			case 0: callback = new Action(() => heard(new object[0])); break;
			case 1: callback = new Action<string>(x => heard(new object[] { x })); break;
			case 2: callback = new Action<string, string>((x, y) => heard(new object[] { x, y })); break;
			case 3: callback = new Action<string, string, string>((x, y, z) => heard(new object[] { x, y, z })); break;
			default: callback = new Action<string, string, string, string>((x, y, z, w) => heard(new object[] { x, y, z, w })); break;
		}
		// The method is found by name on the signal's own generic type, since that type depends on
		// aCount.
		signals[aCount].GetType().GetMethod(anOnce ? "AddOnce" : "AddListener").Invoke(signals[aCount], new object[] { callback });
		listeners[id] = Tuple.Create(aCount, callback);
		Console.WriteLine(string.Format("listener {0} added{1} to the signal of {2} arguments", id, anOnce ? " once" : "", aCount));
	}

	static void AddEvent(GameEvent anEvent)
	{
		events.Add(anEvent);
		// The number printed is the new event's list index.
		Console.WriteLine(string.Format("#{0}: {1}", events.Count - 1, anEvent));
	}

	/// <summary>xml root child name=value ...: builds the document, then reads each attribute back.</summary>
	static void Xml(string[] a)
	{
		var document = new XmlDocument();
		XmlNode child = document.AddChildNode(a[1]).AddChildNode(a[2]);
		// A one-element pair named missing is appended, so it is read back with the fallbacks but
		// never added; any word without = is likewise read and not added.
		foreach (string[] pair in a.Skip(3).Select(x => x.Split('=')).Append(new[] { "missing" }))
		{
			if (pair.Length > 1) child.AddAttribute(pair[0], pair[1]);
			Console.WriteLine(string.Format("{0}: string={1} int={2} float={3} bool={4} space={5}", pair[0], child.GetStringAttributeValue(pair[0], "-"),
				child.GetIntAttributeValue(pair[0], -1), child.GetFloatAttributeValue(pair[0], -1), child.GetBoolAttributeValue(pair[0]), child.GetEnumAttributeValue(typeof(Space), pair[0], "-")));
		}
		Console.WriteLine(document.OuterXml);
	}

	static void PrintObject(GameObject aGameObject)
	{
		Transform t = aGameObject.transform;
		Console.WriteLine(string.Format("{0}: parent={1} localPosition={2} position={3} localRotation={4} localScale={5}", t.name, t.parent == null ? "none" : t.parent.name, t.localPosition, t.position, t.localRotation, t.localScale));
	}

	/// <summary>
	/// Builds a looping particle effect of the given kind and fills its animation fields by name as
	/// the scene file would; the effect is kept in roots for stoproot and PrintRoots.
	/// </summary>
	public static ShurikenEffect Root(string aKind)
	{
		var go = new GameObject(aKind);
		var particles = go.AddComponent<ParticleSystem>();
		particles.loop = true;
		// roots and world1 pick their types; any other word gives NewWorldEffects2.
		ShurikenEffect root = aKind == "roots" ? go.AddComponent<RootsEffect>() : aKind == "world1" ? (ShurikenEffect)go.AddComponent<NewWorldEffects1>() : go.AddComponent<NewWorldEffects2>();
		root.particles = particles;
		foreach (string field in new[] { "rootBlockAnimation", "growAnimationClip", "stayAnimationClip" })
		{
			// The two clips are named grow and stay from the first four letters of their field
			// names, with lengths of 1 and 2 seconds; PrintRoots looks them up by those names.
			object value = field == "rootBlockAnimation" ? go.AddComponent<Animation>() : (object)new AnimationClip { name = field.Substring(0, 4), length = field[0] == 'g' ? 1 : 2 };
			Scene.Set(root, field, value);
		}
		roots.Add(root);
		Console.WriteLine(aKind + " effect placed; it starts on the next frame");
		return root;
	}

	static void PrintRoots()
	{
		foreach (ShurikenEffect root in roots)
		{
			// GetField with only a name finds public fields, so rootBlockAnimation has to be
			// public on each effect type.
			var animation = (Animation)root.GetType().GetField("rootBlockAnimation").GetValue(root);
			Console.WriteLine(string.Format("{0}: grow time={1:0.0} speed={2} stay time={3:0.0} animating={4} particles={5} alive={6} rotation={7}", root.name,
				animation["grow"].time, animation["grow"].speed, animation["stay"].time, animation.isPlaying, root.particles.isPlaying, root.IsAlive, root.transform.localRotation));
		}
	}

	/// <summary>Steps one frame and prints what changed: effects playing, camera shake, the skill.</summary>
	static void Step()
	{
		MonoBehaviour.RunFrame(Frame);
		// Reads the pool's private list to see every effect it has spawned so far.
		var pool = (List<Effect>)typeof(PoolManager).GetField("pool", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.pool);
		// Only living effects are listed; each is cast to ShurikenEffect, as every template the
		// scene gives the pool is one.
		string now = string.Format("effects: [{0}] camera {1}, Flame Strike {2}",
			string.Join(", ", pool.Where(e => e.IsAlive).Select(e => e.type + (((ShurikenEffect)e).particles.isPlaying ? " at " + e.transform.position : " stopped"))),
			scene.camera.transform.position.x == 0 ? "still" : "shaking", scene.flameStrike.IsActive ? "active" : "idle");
		if (now != status) Console.WriteLine(string.Format("t={0:0.0}s {1}", Time.time, now));
		status = now;
	}

	static void PrintMobs()
	{
		Console.WriteLine("mobs: " + string.Join(", ", scene.level.mobList.Select(m => m.name + " " + m.health)));
	}

	static UIGemShopItem[] Cells()
	{
		// Only active cells, highest local y first, so cell 0 is the top one; the inactive
		// template cell is left out.
		return scene.shop.GetAllComponentsInChildren<UIGemShopItem>().Where(c => c.gameObject.activeSelf).OrderByDescending(c => c.transform.localPosition.y).ToArray();
	}

	static void PrintShop()
	{
		// Runs a frame first so panels the command opened or closed have updated before they are
		// read.
		MonoBehaviour.RunFrame(Frame);
		UIPanelObject top = UIManager.TopPanel;
		Console.WriteLine(string.Format("shown: {0}; gems: {1}", top == null ? "none" : top.PanelType.ToString(), Monetization.Gems));
		if (scene.messageBox.IsShown) Console.WriteLine("message box: " + scene.messageBox.labelText.text);
		// Shop details are printed only while the shop itself is shown.
		if (!scene.shop.IsShown) return;
		var title = (UILabel)typeof(UIGemsShopPanel).GetField("labelTitle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.shop);
		var video = (UIButton)typeof(UIGemsShopPanel).GetField("fyberWatchVideoButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.shop);
		Console.WriteLine(string.Format("title: {0}; depth {1}, scroll view depth {2}; facebook button {3}; video button {4}", title.text, scene.shop.GetComponent<UIPanel>().depth,
			scene.shop.MaxDepth - 1, scene.shop.transform.Cast<Transform>().First(t => t.name == "Facebook").gameObject.activeSelf ? "shown" : "hidden", video.isEnabled ? "enabled" : "disabled"));
		UIGemShopItem[] cells = Cells();
		for (int i = 0; i < cells.Length; i++)
		{
			UIGemShopItem c = cells[i];
			// A cell showing neither the gem nor the heart counts as a star.
			string icon = c.crystalSprite.activeSelf ? "gem" : c.heartSprite.activeSelf ? "heart" : "star";
			// A cell counts as selected when its button's normal sprite name ends in selected.
			Console.WriteLine(string.Format("  cell {0}: {1} {2} for {3} {4}{5}", i, c.Amount, icon, c.labelPrice.text, c.promoObject.activeSelf ? "[" + c.promoLable.text + "] " : "", c.GetComponent<UIButton>().normalSprite.EndsWith("selected") ? "(selected)" : ""));
		}
	}

	static void PrintKeys()
	{
		Console.WriteLine("PARSE_POPUP_OBJECT_TABLE = " + PlayerPrefs.GetString("PARSE_POPUP_OBJECT_TABLE", "(none)"));
		// Distinct, so a popup added more than once prints one line.
		foreach (string id in popupIds.Distinct())
		{
			// The stored value is read as DateTime ticks; a missing key prints (none).
			string ticks = PlayerPrefs.GetString(id + "_next_time", null);
			Console.WriteLine(string.Format("{0}_next_time = {1}", id, ticks == null ? "(none)" : new DateTime(long.Parse(ticks)).ToString("yyyy-MM-dd HH:mm:ss")));
		}
	}
}
