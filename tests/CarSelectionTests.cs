/*
 * Tests the car-selection menu in scene 0: how it splits the screen between local players'
 * cameras, how Back and Init gate the Fire button, and how each chosen car index reaches the
 * PhotonNetwork player properties. Application.loadedLevel moving from 0 to 1 shows the race was
 * loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class CarSelectionTests
{
	/// <summary>
	/// Sets up the given number of humans with no bots, loads scene 0 and steps one frame before
	/// looking the menu up.
	/// </summary>
	static CarSelectionMenu menu(int humans)
	{
		Harness.fresh();
		Match.setup(0, humans, 0, 1, 0, false);
		Host.loadScene(0);
		Host.step(Match.FRAME);
		return Harness.find<CarSelectionMenu>();
	}

	static GameObject cam(int i) { return Harness.find<CarSelectionMenu>().PlayerCameras[i].gameObject; }

	// The car picked on the select screen is the model the player's race car carries.
	[Fact]
	public void theChosenCarIsThePlayersModelInTheRace()
	{
		Harness.fresh();
		Match.setup(0, 1, 0, 1, 0, false);
		Match.start(1, 2);
		// Match.start's second argument is stored as player_Model_1, and index 2 is expected to
		// carry Kar_03_Model.
		Equal(2, (int)PhotonNetwork.player.customProperties["player_Model_1"]);
		Harness.run(4.5f);
		Transform body = Harness.car("Player0").transform.Find("Body");
		Equal("Kar_03_Model", body.GetComponent<CarSelectionModel>().CarModelName);
		NotNull(body.Find("Body"));
	}

	// Back ends the choice: fire on the main screen loads no race until Play starts it again.
	[Fact]
	public void afterBackFireLoadsNoRaceUntilPlayIsPressedAgain()
	{
		CarSelectionMenu m = menu(1);
		m.Init();
		m.Back();
		Host.pressPadButton(0, "FireGun");
		Harness.run(0.1f);
		Equal(0, Application.loadedLevel);
		m.Init();
		Host.pressPadButton(0, "FireGun");
		Harness.run(0.1f);
		Equal(1, Application.loadedLevel);
	}

	[Theory]
	[InlineData(1, "0 0 2 2")]
	[InlineData(2, "0 1 2 1|0 0 2 1")]
	[InlineData(3, "0 1 2 1|0 0 1 1|1 0 1 1")]
	[InlineData(4, "0 1 1 1|1 1 1 1|0 0 1 1|1 0 1 1")]
	public void eachPlayerGetsAScreenPartAndBackLeavesOneFullCamera(int humans, string halfRects)
	{
		CarSelectionMenu m = menu(humans);
		m.Init();
		Equal(humans, Harness.all<SelectCarCamera>().Length);
		// Rects are doubled so that halves read as whole numbers. With two players, the first gets
		// the top half (y 0.5, height 0.5) and the second the bottom half.
		Equal(halfRects, string.Join("|", m.PlayerCameras.Take(humans).Select(c => c.GetComponent<Camera>().rect)
			.Select(r => r.x * 2 + " " + r.y * 2 + " " + r.width * 2 + " " + r.height * 2)));
		m.Back();
		Same(m.CameraMainPosition, m.m_Camera.target);
		Equal(new Rect(0, 0, 1, 1), cam(0).GetComponent<Camera>().rect);
		Single(Harness.all<SelectCarCamera>());
	}

	[Fact]
	public void theRaceWaitsForEveryPlayerAndAPushStepsOneCar()
	{
		menu(2).Init();
		// Holding pad 1's turn axis left for half a second must move that player by one car only,
		// to CarDisplay3, and Fire stores index 3 as player_Model_2.
		Host.setPadAxis(1, "TurnCar", -1f);
		Harness.run(0.5f);
		Host.pressPadButton(1, "FireGun");
		Harness.run(0.2f);
		Equal("CarDisplay3", cam(1).GetComponent<SmoothFollow2>().target.name);
		Equal(3, (int)PhotonNetwork.player.customProperties["player_Model_2"]);
		// One player choosing is not enough, and scene 1 loads only after pad 0 fires too.
		Equal(0, Application.loadedLevel);
		Host.pressPadButton(0, "FireGun");
		Harness.run(0.2f);
		Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void joiningARoomWaitsForOnePlayerOnlyAndJoinsOnce()
	{
		CarSelectionMenu m = menu(3);
		Host.connect();
		RoomJoiner joiner = new GameObject("Joiner", typeof(RoomJoiner)).GetComponent<RoomJoiner>();
		joiner.roomName = "Arena";
		m.InitJoin(joiner);
		Host.pressPadButton(0, "FireGun");
		Harness.run(0.1f);
		Room room = PhotonNetwork.room;
		Equal("Arena", room.name);
		// A further tenth of a second keeps the same room object, so the join happened once.
		Harness.run(0.1f);
		Same(room, PhotonNetwork.room);
		Equal(0, Application.loadedLevel);
	}
}
