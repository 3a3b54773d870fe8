/*
 * Tests for ParsePopupManager that add pop-ups through its static AddPopup with an ID and a
 * frequency text, then read the newest entry back from the private pool by reflection. Frame time
 * is driven so the manager runs its check, which shows due pop-ups on the scene's popup panel. Due
 * times are checked in PlayerPrefs, where each one is stored as a tick count under the key
 * "<id>_next_time".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The pop-up pool lives for the whole session, so every test adds pop-ups under its own IDs and
// lets the checks show the due ones before it ends.
public class PopupTests
{
	readonly Scene scene = new Scene();

	static ParsePopUpMsg Added(string anId, string aFrequency)
	{
		ParsePopupManager.AddPopup(anId, anId + " head", anId + " body", "window", aFrequency);
		// The pool is private, so it is read by reflection on the singleton, and Last() is taken
		// as the entry that was just added.
		var pool = (List<ParsePopUpMsg>)typeof(ParsePopupManager).GetField("popupsPool", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ParsePopupManager.Instance);
		return pool.Last();
	}

	/// <summary>Runs twelve seconds of frames from a fresh timer: exactly one check of the pool.</summary>
	static void Check()
	{
		ParsePopupManager.Instance.Ticks = 0;
		Frames.Run(12, 1);
	}

	static long Saved(string anId)
	{
		// A missing key falls back to "0", so a pop-up with no saved due time reads as 0 ticks.
		return long.Parse(PlayerPrefs.GetString(anId + "_next_time", "0"));
	}

	[Fact]
	public void AStartupPopupShowsAtTheFirstCheckOnceAndSavesItsDueTime()
	{
		ParsePopUpMsg popup = Added("startup", "At_startup");
		Check();
		Assert.True(scene.popupPanel.IsShown);
		Assert.Equal("startup head", scene.popupPanel.labelHead.text);
		Assert.Equal("startup body", scene.popupPanel.labelBody.text);
		Assert.True(popup.isWasShown);
		// A startup pop-up has a zero interval, so its saved due time is the moment it showed,
		// within five seconds before now.
		Assert.InRange(DateTime.Now.Ticks - Saved("startup"), 0, TimeSpan.FromSeconds(5).Ticks);
		// After the panel is closed, a second check must not show the pop-up again, because it
		// shows only once per session.
		scene.popupPanel.ShowPrevious(0);
		Check();
		Assert.False(scene.popupPanel.IsShown);
	}

	[Fact]
	public void FrequencyTextsGiveTheirTypeAndIntervalAndUnknownTextIsDaily()
	{
		var expected = new Dictionary<string, Tuple<ParsePopUpMsg.PopupFrequency, TimeSpan>>
		{
			{ "At_startup", Tuple.Create(ParsePopUpMsg.PopupFrequency.AT_START, TimeSpan.Zero) },
			{ "5minutes", Tuple.Create(ParsePopUpMsg.PopupFrequency.AFTER_5MIN_IN_GAME, TimeSpan.FromMinutes(5)) },
			{ "15minutes", Tuple.Create(ParsePopUpMsg.PopupFrequency.AFTER_15MIN_IN_GAME, TimeSpan.FromMinutes(15)) },
			{ "once_week", Tuple.Create(ParsePopUpMsg.PopupFrequency.ONCE_IN_WEEK, TimeSpan.FromDays(7)) },
			{ "once_day", Tuple.Create(ParsePopUpMsg.PopupFrequency.ONCE_IN_DAY, TimeSpan.FromDays(1)) },
			{ "every_hour", Tuple.Create(ParsePopUpMsg.PopupFrequency.ONCE_IN_DAY, TimeSpan.FromDays(1)) }
		};
		foreach (var pair in expected)
		{
			ParsePopUpMsg popup = Added("map_" + pair.Key, pair.Key);
			Assert.Equal(pair.Value, Tuple.Create(popup.ShowFrequency, popup.showInterval));
		}
		// This check shows all the map_ pop-ups that are due.
		Check();
	}

	[Fact]
	public void TimedPopupsWaitTheirIntervalAndWeeklyAndDailyOnesTheirSavedDueTime()
	{
		// These due times are three days and three hours in the future, so both pop-ups must stay
		// hidden. The fresh weekly pop-up has no saved time, so it shows.
		PlayerPrefs.SetString("weekly_seen_next_time", DateTime.Now.AddDays(3).Ticks.ToString());
		PlayerPrefs.SetString("daily_seen_next_time", DateTime.Now.AddHours(3).Ticks.ToString());
		ParsePopUpMsg seen = Added("weekly_seen", "once_week"), fresh = Added("weekly_fresh", "once_week"), timed = Added("timed", "5minutes");
		ParsePopUpMsg daily = Added("daily_seen", "once_day");
		Check();
		Assert.False(seen.isWasShown);
		Assert.False(daily.isWasShown);
		Assert.True(fresh.isWasShown);
		// The saved time is now plus seven days taken at save time, so it may trail the
		// assertion's clock by up to five seconds but never lead it.
		Assert.InRange(Saved("weekly_fresh") - DateTime.Now.AddDays(7).Ticks, -TimeSpan.TicksPerSecond * 5, 0);
		Assert.False(timed.isWasShown);
		// A timed pop-up keeps its due time in memory rather than in PlayerPrefs, five minutes
		// after it was added.
		Assert.InRange(timed.nextShowTime - DateTime.Now, TimeSpan.FromMinutes(4.9), TimeSpan.FromMinutes(5));
	}

	[Fact]
	public void SavingKeysListsTheCurrentIdsAndDeletesTheDueTimesOfOldOnes()
	{
		// The table is JSON that maps each ID to a frequency name. "old" is not in the pool, so
		// saving drops it and deletes its due time.
		PlayerPrefs.SetString("PARSE_POPUP_OBJECT_TABLE", "{\"old\":\"ONCE_IN_DAY\",\"kept\":\"ONCE_IN_WEEK\"}");
		PlayerPrefs.SetString("old_next_time", "1");
		PlayerPrefs.SetString("kept_next_time", DateTime.Now.AddDays(3).Ticks.ToString());
		Added("kept", "once_week");
		// The same ID is added twice, yet the saved table must still hold a single "kept" key.
		Added("kept", "once_week");
		ParsePopupManager.SaveKeys();
		// A null default is returned only when the key was deleted.
		Assert.Null(PlayerPrefs.GetString("old_next_time", null));
		Assert.NotEqual(0, Saved("kept"));
		var table = (Hashtable)GA_MiniJSON.JsonDecode(PlayerPrefs.GetString("PARSE_POPUP_OBJECT_TABLE", string.Empty));
		Assert.Equal("ONCE_IN_WEEK", table["kept"]);
		Assert.False(table.ContainsKey("old"));
	}
}
