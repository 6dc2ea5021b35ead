/*
 * Checks local split-screen play. start() resets the harness, uses dummy AI, sets up and starts a
 * match with the given humans and bots, and runs 4.5 s so the countdown is over. The tests find
 * each car's camera with cameraOf and check, per player, the car's setup, its viewport and where
 * its HUD panels sit, against the VIEWS table on an 800 by 600 screen. They also check respawning
 * under the same camera and the camera of an eliminated player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SplitScreenTests
{
	/// <summary>
	/// Single throws when no camera or more than one follows the car, so each car must have exactly
	/// one camera.
	/// </summary>
	static SmoothFollow cameraOf(GameObject car) { return Harness.all<SmoothFollow>().Single(f => f.getTarget() == car.transform); }

	static PUNRaceManager start(int mode, int humans, int bots, int carSteps)
	{
		Harness.fresh();
		Scenes.dummyAI = true;
		Match.setup(mode, humans, bots, 1, 0, false);
		// The four-player test passes 2 here and expects only Player0 on Kar_03_Model, with the
		// rest on Kar_01_Model.
		PUNRaceManager race = Match.start(humans, carSteps);
		Harness.run(4.5f);
		return race;
	}

	// Four local players each get a car, colour, layer, body model, camera, radar and panels.
	[Fact]
	public void fourHumansEachGetTheirOwnCarCameraRadarAndPanels()
	{
		start(0, 4, 0, 2);
		Color[] colours = { new Color(1f, 0.25f, 0.25f), new Color(0.25f, 0.25f, 1f), new Color(0.25f, 1f, 0.25f), new Color(1f, 1f, 0.5f) };
		for (int i = 0; i < 4; i++)
		{
			GameObject car = Harness.car("Player" + i);
			// Player i is expected on layer 8 + i with the i-th colour of the table.
			Assert.Equal(8 + i, car.layer);
			Assert.Equal(colours[i], car.GetComponent<Player>().color);
			Assert.Equal(i == 0 ? "Kar_03_Model" : "Kar_01_Model", car.transform.Find("Body").GetComponent<CarSelectionModel>().CarModelName);
			Assert.True(car.GetComponent<ExamplePlayerController>().controllable);
			Assert.NotNull(cameraOf(car));
			Assert.Single(Harness.all<RadarEffect>(), r => r.transform.parent == car.transform);
			Assert.Single(Harness.all<GunUI>(), g => g.player.gameObject == car);
		}
		// Four different cameras among the indicator panels shows that each player has a panel of
		// their own.
		Assert.Equal(4, Harness.all<IndicatorPanel>().Select(p => p.m_Camera).Distinct().Count());
	}

	// Viewports (x, y, width, height) per player, for 1 to 4 players.
	static readonly float[][][] VIEWS = {
		new[] { new[] { 0f, 0, 1, 1 } },
		new[] { new[] { 0f, .5f, 1, .5f }, new[] { 0f, 0, 1, .5f } },
		new[] { new[] { 0f, .5f, 1, .5f }, new[] { 0f, 0, .5f, .5f }, new[] { .5f, 0, .5f, .5f } },
		new[] { new[] { 0f, .5f, .5f, .5f }, new[] { .5f, .5f, .5f, .5f }, new[] { 0f, 0, .5f, .5f }, new[] { .5f, 0, .5f, .5f } },
	};

	// Each player's camera takes its part of the screen; the player panel and indicator panel sit
	// centred on it and scaled to it (the indicator keeps 0.9 of a full side).
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	public void cameraPanelAndIndicatorShareEachPlayersPartOfTheScreen(int humans)
	{
		start(0, humans, 0, 0);
		for (int i = 0; i < humans; i++)
		{
			// For example, with 3 humans, player 1 gets (0, 0, 0.5, 0.5), the bottom-left quarter
			// of the screen.
			float[] v = VIEWS[humans - 1][i];
			Camera cam = cameraOf(Harness.car("Player" + i)).GetComponent<Camera>();
			Assert.Equal(new Rect(v[0], v[1], v[2], v[3]), cam.rect);
			// This is the view's centre in pixels; for the example above, (0 + 0.25) * 800 = 200
			// and (0 + 0.25) * 600 = 150.
			Vector2 centre = new Vector2((v[0] + v[2] / 2) * 800, (v[1] + v[3] / 2) * 600);
			RectTransform panel = (RectTransform)Harness.all<GunUI>().Single(g => g.player.name == "Player" + i).transform.parent;
			// The panel's position is its anchor in pixels plus its anchored offset, and that sum
			// must land on the view's centre.
			Assert.Equal(centre, new Vector2(panel.anchorMin.x * 800, panel.anchorMin.y * 600) + panel.anchoredPosition);
			Assert.Equal(new Vector3(v[2], v[3], 1), panel.localScale);
			RectTransform indicator = (RectTransform)Harness.all<IndicatorPanel>().Single(p => p.m_Camera == cam).transform;
			// The indicator is placed relative to the screen's centre (400, 300); for the example,
			// its offset is expected to be (-200, -150).
			Assert.Equal(centre, new Vector2(400, 300) + indicator.anchoredPosition);
			// A side that fills the screen scales to 0.9 instead of 1, so a lone player's
			// indicator is (0.9, 0.9, 1), while a half side stays 0.5.
			Assert.Equal(new Vector3(v[2] < 1 ? v[2] : .9f, v[3] < 1 ? v[3] : .9f, 1), indicator.localScale);
		}
	}

	[Fact]
	public void aDeadCarRespawnsAfterThreeSecondsUnderTheSameCamera()
	{
		start(0, 2, 0, 0);
		SmoothFollow cam = cameraOf(Harness.car("Player1"));
		Harness.car("Player1").GetComponent<PlayerHealth>().killSelf();
		Harness.run(2.9f);
		// At 2.9 s the dead car is still gone; by 3.1 s it is back on layer 9 under the camera
		// that followed it before.
		Assert.Null(Harness.car("Player1"));
		Harness.run(0.2f);
		GameObject car = Harness.car("Player1");
		Assert.Equal(9, car.layer);
		Assert.True(car.GetComponent<ExamplePlayerController>().controllable);
		Assert.Same(car.transform, cam.getTarget());
	}

	[Fact]
	public void anEliminatedPlayersCameraFollowsALivingCar()
	{
		// Mode 3 counts lives, shown as 3 on the board. Three self-kills, each followed by 5.5 s,
		// use them all up.
		start(3, 2, 1, 0);
		SmoothFollow cam = cameraOf(Harness.car("Player1"));
		for (int life = 0; life < 3; life++)
		{
			Harness.car("Player1").GetComponent<PlayerHealth>().killSelf();
			Harness.run(5.5f);
		}
		Assert.Null(Harness.car("Player1"));
		// The Transform's truth test is false once it is destroyed or null, so the camera must
		// have moved on to a car that still has health.
		Assert.True(cam.getTarget() && cam.getTarget().GetComponent<PlayerHealth>().getHealthAsScalar() > 0);
	}
}
