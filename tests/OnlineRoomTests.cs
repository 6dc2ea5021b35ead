using System.Linq;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class OnlineRoomTests
{
	// Joins a room where `others` hold car slots 0, 1, ...
	static void join(bool privateRoom, params string[] others)
	{
		Harness.fresh();
		Match.setup(0, 1, 1, 2, 0, false);
		PhotonNetwork.offlineMode = false;
		Host.connect();
		PhotonNetwork.JoinRoom("room");
		PhotonNetwork.room.customProperties["privateRoom"] = privateRoom;
		PhotonNetwork.room.visible = false;
		for (int i = 0; i < others.Length; i++)
		{
			Host.addRemotePlayer(others[i]).customProperties["carIndex"] = i;
		}
	}

	static PhotonPlayer other(string name) { return PhotonNetwork.playerList.First(p => p.name == name); }

	// Job 23: a joining player gets a free car slot and the bot settings; the room shows its scene.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void aJoiningPlayerGetsAFreeSlotAndTheRoomShowsItsSceneUnlessPrivate(bool privateRoom)
	{
		join(privateRoom, "Bob");
		Match.start(1, 0);
		Harness.run(4.5f);
		Equal(new object[] { 1, 9, 1, !privateRoom }, new object[] { PhotonNetwork.player.customProperties["carIndex"], Harness.car("Player").layer,
			PhotonNetwork.room.customProperties["SceneName"], PhotonNetwork.room.visible });
		Equal(new object[] { 1, 2 }, new[] { other("Bob").customProperties["bots"], other("Bob").customProperties["aiDifficulty"] });
		Host.removeRemotePlayer(other("Bob"));
		Contains("Bob disconnected...", Host.scoreFlashes);
	}

	[Fact]
	public void slotsGoLowestFreeThen5AreKeptFreedOnLeaveAndJoinsResendNames()
	{
		join(false, "A");
		Match.start(1, 0);
		Harness.run(4.5f);
		GameObject car = Harness.car("Player");
		car.name = "renamed";
		LayerAssigner assigner = Harness.find<LayerAssigner>();
		PhotonPlayer b = Host.addRemotePlayer("B"), c = Host.addRemotePlayer("C"), d = Host.addRemotePlayer("D");
		foreach (PhotonPlayer p in new[] { b, c, d, b })
		{
			assigner.setCarIndexRPC(p);
		}
		// C's car holds its slot until C leaves and the car goes with C.
		Misc.SetLayerRecursively(Host.spawnAs(c, "CarPrefab", Vector3.zero, Quaternion.identity), 11);
		Host.removeRemotePlayer(c);
		Host.step(Match.FRAME);
		PhotonPlayer e = Host.addRemotePlayer("E");
		assigner.setCarIndexRPC(e);
		Equal(new object[] { 2, 5, 3 }, new[] { b, d, e }.Select(p => p.customProperties["carIndex"]));
		Equal("Player", car.name);
	}

	[Fact]
	public void aNewMasterSpawnsTheBotsAndStartsTheRace()
	{
		join(false, "Master");
		Host.setMasterClient(other("Master"));
		PhotonNetwork.player.customProperties["carIndex"] = 1;
		PUNRaceManager race = Match.start(1, 0);
		Harness.run(1f);
		Null(Harness.car("Roboto AI"));
		Host.removeRemotePlayer(other("Master"));
		Harness.run(1f);
		NotNull(Harness.car("Roboto AI"));
		True(race.hasStartedRace());
	}
}
