/*
 * Checks how Match.setup's mode, bot count and difficulty shape the bots: where they spawn, how
 * fast their NavMeshAgent moves, how fast their guns fire, and whether a killed bot comes back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BotTests
{
	// The bots setting spawns named bots on their own slots, tuned by aiDifficulty.
	[Fact]
	public void threeBotsSpawnNamedOnTheirSlotsAtTheChosenDifficulty()
	{
		Harness.fresh();
		Match.setup(0, 1, 3, 2, 0, false);
		Match.start(1, 0);
		Host.step(Match.FRAME);
		string[] names = { "Roboto AI", "Killbot AI", "Slicer AI" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject bot = Harness.car(names[i]);
			Assert.Equal(GameObject.Find("AISpawnPoint" + i).transform.position, bot.transform.position);
			// At difficulty 2 the speed is 15 + 5 * 2 = 25.
			Assert.Equal(25f, bot.GetComponent<NavMeshAgent>().speed);
			Assert.True(bot.GetComponent<ExampleAIController>().enabled);
		}
		// Three bots plus the one human give four Player components.
		Assert.Equal(4, Harness.all<Player>().Length);
	}

	// Agent speed and acceleration are 15 + 5 * difficulty; bot guns fire (2 - 0.5 * difficulty) times slower.
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(3)]
	public void difficultySetsAgentSpeedAccelerationAndGunFireTime(int difficulty)
	{
		Harness.fresh();
		Match.setup(0, 1, 0, 1, 0, false);
		GameObject bot = (GameObject)Object.Instantiate(Resources.Load("AICar"), Vector3.zero, Quaternion.identity);
		bot.GetComponent<ExampleAIController>().setAIDifficulty(difficulty);
		NavMeshAgent agent = bot.GetComponent<NavMeshAgent>();
		Assert.Equal(15f + 5 * difficulty, agent.speed);
		Assert.Equal(15f + 5 * difficulty, agent.acceleration);
		// For example, difficulty 0 gives a scalar of 2, so the fire times are 1 and 0.5;
		// difficulty 3 gives 0.5, so they are 0.25 and 0.125.
		float scalar = 2f - 0.5f * difficulty;
		Gun[] guns = bot.GetComponentsInChildren<Gun>(true);
		Assert.Equal(0.5f * scalar, guns[0].fireTime, 4);
		Assert.Equal(0.25f * scalar, guns[1].fireTime, 4);
	}

	[Theory]
	[InlineData(false, "Roboto AI")]
	[InlineData(true, "DUMMY AI")]
	public void aKilledBotRespawnsAfterThreeSeconds(bool dummy, string name)
	{
		Harness.fresh();
		Scenes.dummyAI = dummy;
		Match.setup(0, 1, 1, 1, 0, false);
		Match.start(1, 0);
		Harness.run(4.5f);
		GameObject bot = Harness.car(name);
		Assert.Equal(!dummy, bot.GetComponent<ExampleAIController>() != null);
		bot.GetComponent<PlayerHealth>().killSelf();
		// The car is gone 2.9 s after the kill and back by 3.1 s, which pins the respawn delay
		// near 3 s.
		Harness.run(2.9f);
		Assert.Null(Harness.car(name));
		Harness.run(0.2f);
		Assert.NotNull(Harness.car(name));
	}

	[Fact]
	public void aBotOutOfEliminationLivesIsEliminatedAndNotRespawned()
	{
		Harness.fresh();
		Scenes.dummyAI = true;
		Match.setup(3, 1, 2, 1, 0, false);
		Match.start(1, 0);
		Harness.run(4.5f);
		AISpawn spawn = Harness.all<AISpawn>()[0];
		// In mode 3, three kills, each followed by 5.5 s, use up this spawn's lives.
		for (int life = 0; life < 3; life++)
		{
			Harness.all<PlayerHealth>().Single(h => h.aiSpawn == spawn).killSelf();
			Harness.run(5.5f);
		}
		Assert.True(spawn.isDead());
		Assert.DoesNotContain(Harness.all<PlayerHealth>(), h => h.aiSpawn == spawn);
		Assert.Contains("<color=red>DUMMY AI</color> players eliminated!", Host.scoreFlashes);
		// Eliminating one of the two bots does not end the match.
		Assert.False(Harness.find<PUNRaceManager>().isGameOver());
	}
}
