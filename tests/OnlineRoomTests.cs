/*
 * Checks online room behaviour from the local client's side. Each test first calls join, which
 * resets the harness, sets up a match, goes online and joins a room whose remote players already
 * hold the lowest car slots. The test then starts the match, runs simulated time and checks room
 * and player custom properties, the RPCs sent and the score flashes. Every test reads
 * PhotonNetwork's static room and player list, so join must run before anything else in the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class OnlineRoomTests
{
	// Joins a room where `others` hold car slots 0, 1, ...
	static void join(int mode, bool privateRoom, params string[] others)
	{
		Harness.fresh();
		Match.setup(mode, 1, 1, 2, 0, false);
		// The order matters. Offline mode is switched off before connecting, and the room's
		// properties are written only after JoinRoom, because PhotonNetwork.room is the room just
		// joined.
		PhotonNetwork.offlineMode = false;
		Host.connect();
		PhotonNetwork.JoinRoom("room");
		PhotonNetwork.room.customProperties["privateRoom"] = privateRoom;
		// Hiding the room lets the first test check that the code makes it visible again only for
		// a room that is not private.
		PhotonNetwork.room.visible = false;
		for (int i = 0; i < others.Length; i++)
		{
			// Remote player i takes slot i, so with one name ("Bob") slot 0 is taken and the local
			// player is expected to land in slot 1.
			Host.addRemotePlayer(others[i]).customProperties["carIndex"] = i;
		}
	}

	/// <summary>
	/// First throws if no player in the list has that name, so a misspelt name fails the test
	/// instead of returning null.
	/// </summary>
	static PhotonPlayer other(string name) { return PhotonNetwork.playerList.First(p => p.name == name); }

	// A joining player gets a free car slot and the bot settings; the room shows its scene.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void aJoiningPlayerGetsAFreeSlotAndTheRoomShowsItsSceneUnlessPrivate(bool privateRoom)
	{
		join(0, privateRoom, "Bob");
		Match.start(1, 0);
		Harness.run(4.5f);
		// Because Bob holds 0, the local player is expected in slot 1 with its car on layer 9. The
		// room's visibility is expected to come back on only when privateRoom is false.
		Equal(new object[] { 1, 9, 1, !privateRoom }, new object[] { PhotonNetwork.player.customProperties["carIndex"], Harness.car("Player").layer,
			PhotonNetwork.room.customProperties["SceneName"], PhotonNetwork.room.visible });
		// The expected 1 and 2 are the third and fourth arguments that join passes to Match.setup.
		Equal(new object[] { 1, 2 }, new[] { other("Bob").customProperties["bots"], other("Bob").customProperties["aiDifficulty"] });
		Host.removeRemotePlayer(other("Bob"));
		Contains("Bob disconnected...", Host.scoreFlashes);
	}

	[Fact]
	public void slotsGoLowestFreeThen5AreKeptFreedOnLeaveAndJoinsResendNames()
	{
		join(0, false, "A");
		Match.start(1, 0);
		Harness.run(4.5f);
		// The car is kept and renamed so the last check can see that handling the later joins sets
		// its name back to "Player".
		GameObject car = Harness.car("Player");
		car.name = "renamed";
		LayerAssigner assigner = Harness.find<LayerAssigner>();
		PhotonPlayer b = Host.addRemotePlayer("B"), c = Host.addRemotePlayer("C"), d = Host.addRemotePlayer("D");
		foreach (PhotonPlayer p in new[] { b, c, d, b })
		{
			// B goes through twice. A holds 0 and the local player 1, so B is expected at 2, C at
			// 3 and D at 5, and B's repeated call must leave B at 2.
			assigner.setCarIndexRPC(p);
		}
		// C's car holds its slot until C leaves and the car goes with C.
		Misc.SetLayerRecursively(Host.spawnAs(c, "CarPrefab", Vector3.zero, Quaternion.identity), 11);
		Host.removeRemotePlayer(c);
		// E is assigned only after a frame has passed since C left, and it is expected to get C's
		// freed slot 3.
		Host.step(Match.FRAME);
		PhotonPlayer e = Host.addRemotePlayer("E");
		assigner.setCarIndexRPC(e);
		Equal(new object[] { 2, 5, 3 }, new[] { b, d, e }.Select(p => p.customProperties["carIndex"]));
		Equal("Player", car.name);
	}

	[Fact]
	public void aNewMasterSpawnsTheBotsAndStartsTheRace()
	{
		join(0, false, "Master");
		Host.setMasterClient(other("Master"));
		// Master holds slot 0 from join, so the local slot is set by hand to 1.
		PhotonNetwork.player.customProperties["carIndex"] = 1;
		PUNRaceManager race = Match.start(1, 0);
		Harness.run(1f);
		// While another client is master, no bot car exists yet.
		Null(Harness.car("Roboto AI"));
		Host.removeRemotePlayer(other("Master"));
		Harness.run(1f);
		NotNull(Harness.car("Roboto AI"));
		// One second after taking over as master, the local client has spawned the bot but has not
		// started the race; it is expected to have started 3.5 s later.
		False(race.hasStartedRace());
		Harness.run(3.5f);
		True(race.hasStartedRace());
	}

	// The master hands the flag's spot and each car's red or blue team on to the other clients.
	[Theory]
	[InlineData(2, "setFlagOnPoleRPC(")]
	[InlineData(5, "setTeamRPC(Player, ")]
	public void theMasterHandsTheFlagsSpotAndTheTeamsOnToTheOthers(int mode, string rpc)
	{
		join(mode, false, "Bob");
		Match.start(1, 0);
		Harness.run(4.5f);
		// Only the prefix is matched, so whatever arguments follow the given text do not affect
		// the check.
		Contains(Host.sentRPCs, s => s.StartsWith(rpc));
	}

	[Fact]
	public void aRingTakenOnAClientTakesNoMorePointsUntilTheMasterMovesIt()
	{
		join(4, false, "Master");
		Host.setMasterClient(other("Master"));
		PhotonNetwork.player.customProperties["carIndex"] = 1;
		// The master's answer to getGameMode.
		Match.start(1, 0).setInfoRPC(0, 4, 1, false);
		Harness.run(1f);
		// The ring is spawned as owned by the master, so the local client is the one taking it as
		// a non-master.
		GameObject ring = Host.spawnAs(other("Master"), "Ringu", new Vector3(0, 1, 20), Quaternion.identity);
		Harness.run(0.1f);
		Harness.moveTo(Harness.car("Player"), ring.transform.position);
		Contains("moveRinguPosition()", Host.sentRPCs);
		// A client is expected to ask the master to move the ring and, meanwhile, switch off the
		// ring's collider.
		False(ring.GetComponent<Collider>().enabled);
	}
}
