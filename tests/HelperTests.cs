/*
 * Exercises the scene helpers one at a time. Each test builds bare GameObjects carrying them,
 * steps the engine and reads the outcome. Covered are the object pool, objects removed by game
 * kind, owner or game over, particle and material effects, movers and cameras, the flight control,
 * loops, mode lists and a truck spawner. Every test but the last starts from Harness.fresh; the
 * last starts a full race in mode 6 for its car and arena name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Xunit.Assert;

public class HelperTests
{
	/// <summary>
	/// Unity's == treats destroyed objects as null, so this is true once the object is gone.
	/// </summary>
	static bool gone(Object o) { return o == null; }

	// Pooled shots are handed out while free and return when DisableAfterTime hides them.
	[Fact]
	public void thePoolHandsOutFreeCopiesThatComeBackWhenTheyTimeOut()
	{
		Harness.fresh();
		// The pool builds its copies from this resource, which hides itself after a time.
		Host.addResource("Shot", () => new GameObject("Shot", typeof(DisableAfterTime)));
		ObjectPooler pool = Harness.add<ObjectPooler>("Pool", p =>
		{
			p.pooledObject = (GameObject)Resources.Load("Shot");
			// Two copies with no growth, so a third request returns null while both are out.
			p.pooledAmount = 2;
			p.willGrow = false;
		});
		// One frame lets the pool fill.
		Host.step(Match.FRAME);
		GameObject a = pool.GetPolledObject();
		a.SetActive(true);
		pool.GetPolledObject().SetActive(true);
		Null(pool.GetPolledObject());
		// After 3.1 s both shots have been hidden, and the first is free again and handed out
		// first.
		Harness.run(3.1f);
		Same(a, pool.GetPolledObject());
		pool.pooledObjects.ForEach(o => o.SetActive(true));
		// All copies are busy and willGrow is on, so a new copy is made.
		pool.willGrow = true;
		GameObject grown = pool.GetPolledObject();
		// Destroying the pool takes its copies with it, including the grown one.
		Object.Destroy(pool.gameObject);
		Harness.run(0.05f);
		True(gone(a) && gone(grown));
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, false)]
	public void objectsGoOrStayByGameKindOwnerAndGameOver(bool campaign, bool offline)
	{
		Harness.fresh();
		PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = campaign;
		PhotonNetwork.offlineMode = offline;
		GameObject[] byKind = { new GameObject("A", typeof(DestroyIfNotSinglePlayer)), new GameObject("B", typeof(DestroyIfSinglePlayer)),
			new GameObject("C", typeof(DestroyIfOffline)) };
		PhotonView[] cars = { new GameObject("Mine").AddComponent<PhotonView>(), new GameObject("Theirs").AddComponent<PhotonView>() };
		// Only the mark under owner 1's view is hidden by DisableIfMine, so owner 1 counts as this
		// client's.
		cars[0].ownerId = 1;
		cars[1].ownerId = 2;
		GameObject[] marks = cars.Select(c => Harness.make("Mark", c.transform, null, typeof(DisableIfMine))).ToArray();
		GameObject[] ends = { new GameObject("Listed"), new GameObject("Tagged"), new GameObject("Kept") };
		ends[1].tag = "NoCheck";
		Harness.add<RemoveObjsWithTag>("Cleaner", c =>
		{
			// Listed through DestroyOnEnable or tagged NoCheck means gone at game over; Kept has
			// neither and stays.
			c.GetComponent<DestroyOnEnable>().Obj = new[] { ends[0] };
			c.tagName = "NoCheck";
		}, typeof(DestroyOnEnable));
		BaseGameManager.gameOver();
		Host.step(Match.FRAME);
		// Row one (campaign, offline): A stays, B goes and C goes. Row two: the opposite.
		Equal(new[] { !campaign, campaign, offline }, byKind.Select(gone));
		Equal(new[] { false, true }, marks.Select(m => m.activeSelf));
		Equal(new[] { true, true, false }, ends.Select(gone));
	}

	[Fact]
	public void effectsRestartTogetherEndWithTheirParticlesScrollAndFade()
	{
		Harness.fresh();
		GameObject boom = new GameObject("Boom", typeof(CFX_AutoDestructShuriken));
		GameObject fix = new GameObject("Fix", typeof(ParticleSystem));
		Harness.make("Child", fix.transform, null, typeof(ParticleSystem));
		fix.AddComponent<CFX_ShurikenThreadFix>();
		ParticleSystem[] systems = fix.GetComponentsInChildren<ParticleSystem>();
		// The thread fix starts its systems with emission off; 0.9 s later all of them emit.
		All(systems, p => False(p.enableEmission));
		MeshRenderer wall = new GameObject("Wall", typeof(BoxCollider), typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		// The wall sits 10 m ahead of the eye along z, in its line of sight.
		wall.transform.position = new Vector3(0, 0, 10);
		GameObject eye = new GameObject("Eye", typeof(CameraTransparentEffect));
		MeshRenderer river = new GameObject("River", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		// Red at alpha 0.2; ResetAlphaColor brings it back to full red.
		river.material.color = new Color(1, 0, 0, 0.2f);
		river.gameObject.AddComponent<ResetAlphaColor>();
		river.gameObject.AddComponent<ScrollingUVs_Layers>();
		Harness.run(0.9f);
		All(systems, p => True(p.enableEmission && p.IsAlive(false)));
		// The UVs scroll about 1 unit a second, so 0.9 after 0.9 s.
		Equal(0.9f, river.sharedMaterial.GetTextureOffset("_MainTex").x, 1);
		Equal(Color.red, river.material.color);
		// Seen by the eye, the wall is half transparent.
		Equal(0.5f, wall.material.color.a);
		Harness.run(0.7f);
		// 1.6 s in, the auto-destruct effect is gone.
		True(gone(boom));
		// Turned away, the eye sees the wall whole again.
		eye.transform.rotation = Quaternion.Euler(0, 180, 0);
		Harness.run(0.1f);
		Equal(1f, wall.material.color.a);
	}

	[Fact]
	public void moversDetachClampFollowWalkAndFly()
	{
		Harness.fresh();
		Transform ship = new GameObject("Ship").transform;
		// Detach unparents the trail yet keeps it at the ship's position.
		Transform trail = Harness.make("Trail", ship, null, typeof(Detach)).transform;
		Transform tilt = Harness.add<AngleConstrainer>("Tilt", a => a.transform.eulerAngles = new Vector3(60, 10, 300)).transform;
		Transform cam = Harness.add<CameraController>("Cam", c => c.target = ship).transform;
		TopDownPlayer walker = Harness.add<TopDownPlayer>("Walker", w => { }, typeof(CharacterController));
		FlightArcadeControl plane = Harness.add<FlightArcadeControl>("Plane", p => p.KeyboarControl = true, typeof(Rigidbody));
		Host.setAxis("Horizontal", -1f);
		Host.step(Match.FRAME);
		ship.position = new Vector3(5, 0, 0);
		// After 10 s the throttle is 100 - 3 * 10 = 70, which becomes the plane's speed.
		Harness.run(10f);
		True(trail.parent == null && trail.position == ship.position);
		// The tilt of 60, 10, 300 is clamped to 45 on x and 315 on z, with y kept. The vectors are
		// compared as strings to absorb float noise.
		Equal(new Vector3(45, 10, 315).ToString(), tilt.eulerAngles.ToString());
		// The camera ends 2 up and 5 behind the ship at (5, 0, 0).
		True(Vector3.Distance(new Vector3(5, 2, -5), cam.position) < 0.1f);
		walker.move(0.2f, 0.5f);
		Equal(10f / 60f, walker.transform.position.z, 3);
		Equal(5f, walker.transform.eulerAngles.y, 3);
		// Throttle falls 3 a second from 100; the stick banks to the 70 degree limit, which turns the plane.
		Equal(70f, plane.GetComponent<Rigidbody>().velocity.magnitude, 0);
		InRange(plane.transform.eulerAngles.z, 69f, 73f);
		NotEqual(0f, plane.transform.eulerAngles.y, 0);
		plane.Fly();
		// Fly puts the throttle back to 100.
		Equal(100f, plane.throttle);
	}

	// The stick held forward or back pitches the plane to LimitPitch (60) and no further.
	[Theory]
	[InlineData(1f, 60f)]
	[InlineData(-1f, 300f)]
	public void aHeldStickPitchesThePlaneOnlyToItsLimit(float stick, float pitch)
	{
		Harness.fresh();
		FlightArcadeControl plane = Harness.add<FlightArcadeControl>("Plane", p => p.KeyboarControl = true, typeof(Rigidbody));
		Host.setAxis("Vertical", stick);
		// 5 s is enough to reach the limit. A pitch of -60 reads as an x angle of 300.
		Harness.run(5f);
		InRange(plane.transform.eulerAngles.x, pitch - 1f, pitch + 1f);
	}

	[Fact]
	public void sceneHelpersNameTheArenaPickAModeMarkLoopsSpawnTrucks()
	{
		Harness.race(6);
		Equal("Arena1", GameObject.Find("ArenaName").GetComponent<Text>().text);
		GameObject car = Harness.car("Player0");
		// A trigger at the car's spot marks the car as in a loop.
		Harness.add<Loop>("Loop", l =>
		{
			l.transform.position = car.transform.position;
			l.GetComponent<BoxCollider>().isTrigger = true;
		}, typeof(BoxCollider));
		Transform[] modes = Enumerable.Range(0, 3).Select(i => new GameObject("Mode").transform).ToArray();
		// SetGamemode(1) leaves only the second of the three shown.
		Harness.add<GameModeInfo>("Info", i => i.GameModes = modes).SetGamemode(1);
		Harness.add<TruckSpawner>("Spawner", s =>
		{
			s.objectToSpawn = (GameObject)Resources.Load("Kar_01_Model");
			s.unitsToSpawn = 2;
			s.reloadTime = 5;
		});
		// Counted at 0.1, 2.9, 3.3, 7.8 and 8.4 s in: a second truck appears between 2.9 and 3.3
		// s, and a third between 7.8 and 8.4 s.
		int[] trucks = new[] { 0.1f, 2.8f, 0.4f, 4.5f, 0.6f }.Select(t =>
		{
			Harness.run(t);
			return Harness.all<MeshRenderer>().Count(r => r.name == "Kar_01_Model(Clone)");
		}).ToArray();
		True(car.GetComponent<ExamplePlayerController>().isInLoop);
		Equal(new[] { false, true, false }, modes.Select(m => m.gameObject.activeSelf));
		Equal(new[] { 1, 1, 2, 2, 3 }, trucks);
	}
}
