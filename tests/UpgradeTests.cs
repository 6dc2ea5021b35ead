using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Xunit.Assert;

public class UpgradeTests
{
	const int SPEED = (int)CarStatUpgradeButton.Stat.Speed, ARMOR = (int)CarStatUpgradeButton.Stat.Armor;

	// An upgrade panel: a child per stat holds its bar, the button is a level deeper.
	static CarStatUpgradeButton button(int stat, int car, out Scrollbar bar)
	{
		Transform panel = new GameObject("Upgrades").transform;
		bar = Harness.make("Bar", Harness.make(((CarStatUpgradeButton.Stat)stat).ToString(), panel, null).transform, null, typeof(Scrollbar)).GetComponent<Scrollbar>();
		return Harness.make("Upgrade", Harness.make("Buttons", panel, null).transform, g =>
		{
			g.GetComponent<CarStatUpgradeButton>().stat = (CarStatUpgradeButton.Stat)stat;
			g.GetComponent<CarStatUpgradeButton>().carIndex = car;
		}, typeof(CarStatUpgradeButton)).GetComponent<CarStatUpgradeButton>();
	}

	// A press raises the car's stat level, up to the top, and fills a quarter more bar.
	[Fact]
	public void pressingUpgradeRaisesTheLevelToTheTopAndFillsTheBar()
	{
		Harness.fresh();
		Scrollbar bar;
		CarStatUpgradeButton speed = button(SPEED, 1, out bar);
		Host.step(Match.FRAME);
		Equal(0.25f, bar.size);
		speed.onUpgrade();
		Equal(new[] { 1, 0, 0 }, new[] { Misc.getUpgradeLevel(SPEED, 1), Misc.getUpgradeLevel(SPEED, 0), Misc.getUpgradeLevel(ARMOR, 1) });
		Equal(0.5f, bar.size);
		for (int i = 0; i < 4; i++)
		{
			speed.onUpgrade();
		}
		Equal(new[] { 3f, 1f }, new[] { Misc.getUpgradeLevel(SPEED, 1), bar.size });
	}
}
