/*
 * Drives the game from the menu into Level1 through typed commands and checks, against simulated
 * time, how creatures spawn in sets, move and animate by kind, count toward mission failure when
 * they escape, and how the walker patrols. Each test starts from Level1(), which runs the menu and
 * play sequences and then waits three more seconds. The helpers read the live AgentNavigation
 * components from Engine.Active and their animator's integer "state". Waits add up from that
 * starting moment, so every assertion depends on the order of the Do calls before it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level1 (mission A0: 8 Parasaurs, 6 may escape), reached from the menu by typed commands.</summary>
public class LevelTests {
	static Run Level1 () {
		var run = new Run();
		run.Menu();
		run.Play();
		run.Do("wait 3");
		// Fails at once if the host is not in Level1 by now, so later waits in every test count
		// from the same moment in the level.
		Assert.Equal("Level1", run.host.scene);
		return run;
	}

	static List<AgentNavigation> Creatures () { return Engine.Active<AgentNavigation>(); }
	/// <summary>
	/// First throws when no active creature has the tag, so callers may ask only for kinds the
	/// level has already spawned.
	/// </summary>
	static AgentNavigation Of (string kind) { return Creatures().First(c => c.gameObject.tag == kind); }
	static int State (AgentNavigation c) { return c.agentAnimator.GetInteger("state"); }

	[Fact]
	public void Set1ComesOnlyOnceSet0HasGone () {
		var run = Level1();
		// No creature exists 1.9 seconds in, but all of set 0 exists by 2.1, which brackets the
		// spawn time.
		run.Do("wait 1.9");
		Assert.Empty(Creatures());
		run.Do("wait 0.2");
		List<AgentNavigation> set0 = Creatures();
		AgentSpawn spawn = Run.One<AgentSpawn>();
		// The eight creatures must follow, in order, the first eight children of the spawner's
		// first target set, one target per creature.
		Assert.Equal(Enumerable.Range(0, 8).Select(j => spawn.targetSets[0].transform.GetChild(j)), set0.Select(c => c.target));
		Assert.Equal((10f, true), (set0[5].flyHeight, set0[5].eating));
		Assert.Equal((true, false, false), (set0[1].scared, set0[0].scared, set0[0].eating));
		// After 15 more seconds only three creatures are active, tagged Tricer, Pterosaur and
		// Raptor in that order.
		run.Do("wait 15");
		Assert.Equal(new[] { "Tricer", "Pterosaur", "Raptor" }, Creatures().Select(c => c.gameObject.tag));
		// Scaring them and waiting 4 seconds leaves four creatures, all with spawnSet 1, so set 1
		// appears only once set 0 has gone.
		run.Do("ScareMe", "wait 4");
		Assert.Equal(new[] { 1, 1, 1, 1 }, Creatures().Select(c => c.spawnSet));
	}

	[Fact]
	public void CreaturesWalkRunEatAndClimbByKind () {
		var run = Level1();
		run.Do("wait 3");
		// Three seconds in, each of the eight creatures has its own agent speed and animator
		// state; the sixth has speed 0 and state 0.
		Assert.Equal(new float[] { 4, 13, 4, 4, 1, 0, 3, 1 }, Creatures().Select(c => c.GetComponent<NavMeshAgent>().speed));
		Assert.Equal(new[] { 1, 2, 1, 1, 1, 0, 1, 1 }, Creatures().Select(State));
		AgentNavigation pterosaur = Of("Pterosaur"), parasaur = Of("Parasaur");
		Assert.True(pterosaur.agentAnimator.GetBool("eat"));
		// Rotating the unit forward and up vectors by the Parasaur's rotation gives its heading
		// and tilt: forward.x near 0.45, up.x near -0.1.
		Vector3 forward = parasaur.transform.rotation * new Vector3(0, 0, 1), up = parasaur.transform.rotation * Vector3.up;
		Assert.InRange(forward.x, 0.4f, 0.5f);
		Assert.InRange(up.x, -0.11f, -0.09f);
		run.Do("ScareMe", "wait 1");
		NavMeshAgent flight = pterosaur.GetComponent<NavMeshAgent>();
		// Once scared, the Pterosaur reaches state 100 and stops eating, and the Parasaur's speed
		// rises to 13.
		Assert.Equal((100, false, 13f), (State(pterosaur), pterosaur.agentAnimator.GetBool("eat"), parasaur.GetComponent<NavMeshAgent>().speed));
		Assert.InRange(flight.baseOffset, 0.5f, 5);
		// Emptying the Pterosaur's health bar must bring it to state 2 within half a second while
		// its flight offset stays where it was.
		pterosaur.ragdoll.healthBar.value = 0;
		float offset = flight.baseOffset;
		run.Do("wait 0.5");
		Assert.Equal((2, offset), (State(pterosaur), flight.baseOffset));
		// UnScareMe returns the Parasaur to state 1 at speed 4.
		run.Do("UnScareMe");
		Assert.Equal((1, 4f), (State(parasaur), parasaur.GetComponent<NavMeshAgent>().speed));
	}

	[Fact]
	public void EscapesOfRequiredKindsFailTheMissionPastItsAllowance () {
		var run = Level1();
		// A scare at 2.1 seconds lets four creatures escape under index 1, matching
		// GameController.escaped, while indexes 0 and 3 stay at zero, so escapes are counted per
		// kind.
		run.Do("wait 2.1", "ScareMe", "wait 5");
		Assert.Equal((4, 4, 0, 0), (MissionParameters.dinosEscaped[1], GameController.escaped, MissionParameters.dinosEscaped[0], MissionParameters.dinosEscaped[3]));
		Assert.Equal("Level1", run.host.scene);
		// A second scare takes the total to 7, past the allowance of 6: failure is logged at 7 and
		// never at 6, then Loading appears with loadLevels false, and the menu follows 3.1 seconds
		// later.
		string log = run.Do("ScareMe", "wait 5");
		Assert.Contains("mission failed: 7 escaped\n", log);
		Assert.DoesNotContain("mission failed: 6", log);
		Assert.Contains("scene Loading", log);
		Assert.False(MenuController.loadLevels);
		Assert.Contains("scene Menu", run.Do("wait 3.1"));
	}

	[Fact]
	public void TheWalkerGoesRoundItsTargetsStopsToEatAndRunsWhenHurt () {
		var run = Level1();
		run.Do("wait 20");
		// The last character of each "Going to target: walkerTarget" line is taken as the target
		// index; each visit must be the previous one plus one modulo 3, so 2 is followed by 0.
		int[] order = run.Log.Split('\n').Where(l => l.StartsWith("Going to target: walkerTarget")).Select(l => l[^1] - '0').ToArray();
		Assert.All(order.Skip(1).Zip(order), p => Assert.Equal((p.Second + 1) % 3, p.First));
		Assert.Equal(0, order.Last());
		AgentNavigation_animator walker = Run.One<AgentNavigation_animator>();
		NavMeshAgent agent = walker.GetComponent<NavMeshAgent>();
		// After the 20 seconds the walker stands still within 2 units of its third target.
		Assert.Equal(0, agent.speed);
		Assert.InRange((walker.transform.position - walker.targetsInSet.transform.GetChild(2).position).magnitude, 0, 2);
		// Damage 100 sets its speed to 8 and carries it 4 to 10 units away within one second.
		run.Do("Damage 100", "wait 1");
		Assert.Equal(8, agent.speed);
		Assert.InRange((walker.transform.position - walker.targetsInSet.transform.GetChild(2).position).magnitude, 4, 10);
	}
}
