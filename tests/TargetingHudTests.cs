using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Xunit.Assert;

public class TargetingHudTests
{
	// A still car on a layer, placed from the main camera (x right, y up, z ahead).
	static GameObject dummy(float x, float y, float z, int layer)
	{
		GameObject car = PhotonNetwork.Instantiate("DummyAI", Camera.main.transform.TransformPoint(new Vector3(x, y, z)), Quaternion.identity, 0);
		Misc.SetLayerRecursively(car, layer);
		return car;
	}

	static Host.GuiCall[] drawn(Texture texture) { return Host.guiCalls.Where(c => c.texture == texture).ToArray(); }

	// A car ahead and aside is prelocked then locked, and the player's next rocket homes on it and hits.
	[Fact]
	public void aCarAheadIsLockedAndTheNextRocketHomesOnItAndHits()
	{
		Harness.race(6);
		GameObject player = Harness.car("Player0");
		ReticleState target = dummy(0, 0, 0, 13).GetComponent<ReticleState>();
		target.transform.position = player.transform.TransformPoint(new Vector3(6, 0, 20));
		Harness.run(0.03f);
		Equal(1, target.GetState());
		Null(player.GetComponent<ReticleSystem2>().GetTargetLocked());
		Harness.run(0.5f);
		Equal(2, target.GetState());
		// The new car's 2 s of invulnerability pass.
		Harness.run(1.5f);
		player.GetComponentInChildren<Gun>().fire();
		Same(target.transform, Harness.all<Rocket>().Last().m_Target);
		Harness.run(1f);
		True(target.GetComponent<PlayerHealth>().getHealth() < 100f);
	}

	// A car destroyed since the enemies were gathered is passed over; the cars after it keep their reticles.
	[Fact]
	public void aDestroyedCarInTheListLeavesTheOthersTheirReticles()
	{
		Harness.race(6);
		ReticleSystem2 reticles = Harness.car("Player0").GetComponent<ReticleSystem2>();
		GameObject gone = dummy(0, 0, 40, 13);
		dummy(2, 0, 15, 13);
		Harness.run(0.1f);
		Object.Destroy(gone);
		Harness.run(0.1f);
		Contains(Host.guiCalls, c => c.texture == reticles.NormalLocker || c.texture == reticles.PreLocker || c.texture == reticles.Locker);
	}

	[Fact]
	public void carsAndThePickupGetMarkersOnScreenAndEdgeArrowsOffScreen()
	{
		Harness.race(6);
		dummy(0, 0, 20, 9);
		dummy(-3, 0, 20, 13);
		dummy(-40, 0, 20, 13);
		dummy(40, 0, 20, 13);
		dummy(0, -30, 20, 13);
		dummy(0, 30, 20, 13);
		Harness.run(2.5f);
		Texture[] marks = Harness.car("Player0").GetComponent<ReticleSystem>().Triangles;
		Equal(new[] { 0, 1, 5 }, new[] { drawn(marks[0]).Length, drawn(marks[1]).Length, drawn(marks[4]).Length });
		DrawGui gui = Camera.main.GetComponent<DrawGui>();
		Equal(2, drawn(gui.ArrowTexture).Length);
		InRange(drawn(gui.ArrowTextures[2]).Single().rect.x, 0, 5);
		InRange(drawn(gui.ArrowTextures[3]).Single().rect.x, 740, 760);
		InRange(drawn(gui.ArrowTextures[0]).Single().rect.y, 550, 570);
		InRange(drawn(gui.ArrowTextures[1]).Single().rect.y, 0, 30);
		// The pickup's target, on-screen and off-screen images; hidden ones wait at (-100, -100).
		Image[] images = GameObject.Find("Canvas").GetComponentsInChildren<Image>().Where(i => i.name == "Indicator(Clone)").ToArray();
		Vector3 off = new Vector3(-100, -100, 0);
		Equal(new[] { off, off }, new[] { images[0].transform.position, images[2].transform.position });
		Equal(Color.green, images[1].color);
		// Near the screen's centre the target image marks the pickup, at its place on the screen-sized canvas.
		GameObject.Find("PowerWeaponPickup").transform.position = Camera.main.transform.TransformPoint(new Vector3(5, 3, 20));
		Host.step(Match.FRAME);
		Equal(new[] { 130.0, 78.0, -100.0 }, new[] { System.Math.Round(images[0].transform.position.x), System.Math.Round(images[0].transform.position.y), images[1].transform.position.x });
		GameObject.Find("PowerWeaponPickup").transform.position = Camera.main.transform.TransformPoint(new Vector3(-30, 0, 10));
		Host.step(Match.FRAME);
		Equal(new[] { off, off }, new[] { images[0].transform.position, images[1].transform.position });
		Equal(new object[] { 20f, Color.blue, 270f }, new object[] { images[2].transform.position.x, images[2].color, (float)System.Math.Round(images[2].transform.eulerAngles.z) });
		// Off the right edge the off-screen image stands 20 pixels inside it, at the pickup's height.
		GameObject.Find("PowerWeaponPickup").transform.position = Camera.main.transform.TransformPoint(new Vector3(30, 0, 10));
		Host.step(Match.FRAME);
		Equal(new[] { off, off }, new[] { images[0].transform.position, images[1].transform.position });
		Equal(new object[] { 780f, 300f, Color.green, 90f }, new object[] { images[2].transform.position.x, images[2].transform.position.y, images[2].color, (float)System.Math.Round(images[2].transform.eulerAngles.z) });
	}

	[Fact]
	public void inSplitScreenThePickupAtTheViewsCentreGetsTheTargetImage()
	{
		Harness.race(6, 2);
		GameObject.Find("PowerWeaponPickup").transform.position = Camera.main.transform.TransformPoint(new Vector3(0, 0, 20));
		Host.step(Match.FRAME);
		Image[] images = GameObject.Find("Canvas").GetComponentsInChildren<Image>().Where(i => i.name == "Indicator(Clone)").ToArray();
		Equal(new object[] { 300f, Vector3.zero, new Vector3(-100, -100, 0) }, new object[] { Camera.main.pixelRect.y, images[0].transform.position, images[1].transform.position });
	}

	[Fact]
	public void hudShowsSpeedAndPingPlayerListTakesRespawnsGameOverBlurs()
	{
		Harness.race(0, 1, 1);
		GameObject car = Harness.car("Player0"), bot = Harness.car("Roboto AI");
		// The needle turns -80 to 80 degrees over 0 to 50 mph, reversing reads 0; a frame of no time draws before physics runs.
		foreach (float mph in new[] { -25f, 0f, 25f, 90f })
		{
			car.GetComponent<Rigidbody>().velocity = car.transform.forward * (mph / 2.237f);
			Host.setPing((int)mph);
			Host.step(0f);
			Equal(System.Math.Clamp(mph * 3.2f - 80f, -80f, 80f), drawn(car.GetComponent<HUD>().speedoNeedle).Single().rotation, 0);
			Contains(Host.guiCalls, c => c.text == "Ping: " + (int)mph);
		}
		bot.GetComponent<PlayerHealth>().damage(1000, "Player0", 8, false);
		Harness.run(5f);
		NotSame(bot, Harness.car("Roboto AI"));
		Contains(Harness.car("Roboto AI").GetComponent<ReticleState>(), Harness.find<Game>().GetPlayers());
		new GameObject("GameOver", typeof(GameOver));
		Host.step(Match.FRAME);
		False(Camera.main.GetComponent<BleedBehavior>().enabled);
		True(Camera.main.GetComponent<DepthOfField>().enabled);
	}
}
