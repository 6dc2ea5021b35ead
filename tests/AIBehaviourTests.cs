using System;
using UnityEngine;
using Xunit;

public class AIBehaviourTests
{
	static ExampleAIController bot;

	static void start(int mode, int difficulty, float seconds)
	{
		Match.setup(mode, 1, 1, difficulty, 0, false);
		Match.start(1, 0);
		Harness.run(seconds);
		bot = Harness.car("Roboto AI").GetComponent<ExampleAIController>();
	}

	// A deathmatch bot fetches the power weapon, then closes on the player, stops short and shoots.
	[Fact]
	public void aBotFetchesThePowerWeaponThenStopsShortOfThePlayerAndShoots()
	{
		Harness.race(0, 1, 1, 1);
		Harness.run(2.5f);
		bot = Harness.car("Roboto AI").GetComponent<ExampleAIController>();
		GameObject player = Harness.car("Player0");
		Assert.True(bot.GetComponent<Player>().hasPowerWeapon());
		Assert.Same(player.transform, bot.targetObject);
		Assert.Equal(Vector3.zero, bot.GetComponent<NavMeshAgent>().velocity);
		Assert.InRange((player.transform.position - bot.transform.position).magnitude, 14f, 16f);
		Assert.True(player.GetComponent<PlayerHealth>().getHealthAsScalar() < 0.5f);
	}

	// Four bots spread out around the power weapon instead of piling onto it, so their rockets hit.
	[Fact]
	public void fourBotsInADeathMatchScoreKills()
	{
		Harness.race(0, 1, 4, 2);
		Harness.run(30f);
		Assert.Contains(Host.scoreFlashes, f => f.Contains("AI</color> killed"));
	}

	// The first decision after the 3 s reaction time: ring, flag, player (glass cannons, first campaign
	// scenarios) or else the power weapon; the agent stops 15 short of a player, on a pickup.
	[Theory]
	[InlineData(0, false, 1, typeof(PowerWeaponItem), 0f)]
	[InlineData(1, false, 1, typeof(Player), 15f)]
	[InlineData(2, false, 1, typeof(Flag), 0f)]
	[InlineData(4, false, 1, typeof(Ringu), 0f)]
	[InlineData(0, true, 1, typeof(Player), 15f)]
	[InlineData(0, true, 2, typeof(PowerWeaponItem), 0f)]
	public void theBrainPicksItsTargetByMode(int mode, bool campaign, int scenario, Type target, float stoppingDistance)
	{
		Harness.fresh();
		PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = campaign;
		PUNRaceManager.SCENARIO_INDEX = scenario;
		start(mode, 1, 3.1f);
		Assert.NotNull(bot.targetObject.GetComponent(target));
		Assert.Equal(stoppingDistance, bot.GetComponent<NavMeshAgent>().stoppingDistance);
	}

	// A bot with no boost effect gets its speed back all the same.
	[Theory]
	[InlineData(1, false, true)]
	[InlineData(2, true, true)]
	[InlineData(2, true, false)]
	public void aBotBoostsTowardAFarTargetOnlyAboveDifficultyOne(int difficulty, bool boosts, bool effect)
	{
		Harness.fresh();
		start(1, difficulty, 2.9f);
		GameObject flame = bot.boostEffect;
		bot.boostEffect = effect ? flame : null;
		bot.GetComponent<PlayerHealth>().m_boost = 100f;
		Harness.run(0.2f);
		float speed = 15f + 5 * difficulty;
		NavMeshAgent agent = bot.GetComponent<NavMeshAgent>();
		Assert.Equal(boosts && effect, flame.activeSelf);
		Assert.Equal(boosts ? 2 * speed : speed, agent.speed);
		Harness.run(2f);
		Assert.False(flame.activeSelf);
		Assert.Equal(speed, agent.speed);
	}

	[Fact]
	public void aBotJumpsForTheFreeFlagAgainAfterItsCooldownAndTakesIt()
	{
		Harness.fresh();
		start(2, 1, 3f);
		NavMeshAgent agent = bot.GetComponent<NavMeshAgent>();
		Assert.True(jump(agent));
		// The flag goes to another pole while the bot is in the air, so the first jump misses it.
		Flag flag = Harness.find<Flag>();
		FlagLocation far = Harness.all<FlagLocation>()[0];
		foreach (FlagLocation location in Harness.all<FlagLocation>())
		{
			if ((location.transform.position - flag.transform.position).magnitude > (far.transform.position - flag.transform.position).magnitude)
			{
				far = location;
			}
		}
		flag.setFlagOnPoleRPC(far.transform.position + new Vector3(0, 6f, 0));
		Harness.run(2.1f);
		Assert.True(agent.enabled);
		Assert.Null(bot.GetComponent<Player>().getFlag());
		// Slow, so the bot comes within jumping distance before it reaches the pole.
		agent.speed = 5f;
		Assert.True(jump(agent));
		Harness.run(2.1f);
		Assert.NotNull(bot.GetComponent<Player>().getFlag());
	}

	static bool jump(NavMeshAgent agent)
	{
		for (int i = 0; i < 1200; i++)
		{
			Host.step(Match.FRAME);
			if (!agent.enabled)
			{
				return true;
			}
		}
		return false;
	}
}
