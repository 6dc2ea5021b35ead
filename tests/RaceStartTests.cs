/*
 * Follows the start of a race from the menu. Match.start is expected to load level 1; at 1.5 s the
 * mode name and a "3" countdown show, and by 4.5 s "GO!" has shown, the race has started and the
 * player's car answers controls. Master switches made during the countdown and after GO are
 * expected to change neither and to play the go sound only once.
 */
using UnityEngine;
using Xunit;

public class RaceStartTests
{
	[Fact]
	public void theMenuLoadsTheRaceThenCountsDownToGo()
	{
		Harness.fresh();
		Match.setup(0, 1, 0, 1, 0, false);
		PUNRaceManager race = Match.start(1, 0);
		Assert.Equal(1, Application.loadedLevel);
		Harness.run(1.5f);
		Assert.Equal("DeathMatch", race.gameModeText.text);
		Assert.Equal("3", race.messagesGUI.text);
		// A master switch neither cuts the countdown short nor starts the race a second time.
		Host.setMasterClient(PhotonNetwork.player);
		Host.step(Match.FRAME);
		Assert.Equal("3", race.messagesGUI.text);
		Harness.run(3f);
		Assert.Equal("GO!", race.messagesGUI.text);
		Assert.True(race.hasStartedRace());
		Assert.True(Harness.car("Player0").GetComponent<ExamplePlayerController>().controllable);
		Host.setMasterClient(PhotonNetwork.player);
		Host.step(Match.FRAME);
		Assert.Single(race.GetComponent<AudioSource>().playedClips, race.goAC);
	}
}
