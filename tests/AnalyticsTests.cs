/*
 * Checks the analytics events that Host collects: a CustomEventButton sends its event name paired
 * with the value 1 alone, and parameters gathered through Custom_Analytics go with every event
 * until ClearDictionary empties them.
 */
using System.Collections.Generic;
using Xunit;
using static Xunit.Assert;

public class AnalyticsTests
{
	static Dictionary<string, object> sent(int i) { return Host.analyticsEvents[i].Value; }

	// A button sends its named event with the value 1 alone.
	[Fact]
	public void aButtonSendsItsEventWithTheValueOne()
	{
		Harness.fresh();
		// A parameter is left in the collected set first, so the exact-equality check below shows
		// the button's event does not carry it.
		Custom_Analytics.AddString("stale", "x");
		Harness.add<CustomEventButton>("PlayButton", b => { }).SendEvent("PlayPressed");
		Equal("PlayPressed", Host.analyticsEvents[0].Key);
		Equal(new Dictionary<string, object> { { "PlayPressed", 1 } }, sent(0));
	}

	[Fact]
	public void collectedParametersGoWithEveryEventUntilCleared()
	{
		Harness.fresh();
		Custom_Analytics.ClearDictionary();
		Custom_Analytics.AddString("Level", "1");
		// A second AddString on the same key replaces the value, so "Level" is expected as "2".
		Custom_Analytics.AddString("Level", "2");
		Custom_Analytics.AddBool("Won", true);
		Custom_Analytics.SendCustomEvent("RaceOver");
		Custom_Analytics.SendCustomEvent("Again");
		Custom_Analytics.ClearDictionary();
		Custom_Analytics.SendCustomEvent("Empty");
		Dictionary<string, object> all = new Dictionary<string, object> { { "Level", "2" }, { "Won", true } };
		Equal(new[] { all, all, new Dictionary<string, object>() }, new[] { sent(0), sent(1), sent(2) });
	}
}
