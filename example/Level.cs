// The host's one level layout, built for each of "Level1" to "Level16" (see Host.cs).
using System.Linq;
using UnityEngine;

public partial class Host {
	/// <summary>Set 0 is released at 2 s: four Parasaurs (the second running), an eating Pterosaur and
	/// one creature of each other kind. Set 1, four Parasaurs, comes once set 0 is emptied, on paths
	/// between set 0's.</summary>
	static readonly string[][] spawnSets = {
		new[] { "Parasaur", "Parasaur", "Parasaur", "Parasaur", "Tricer", "Pterosaur", "Spinosaur", "Raptor" },
		new[] { "Parasaur", "Parasaur", "Parasaur", "Parasaur" },
	};

	void Level (int n) {
		Terrain terrain = Add<Terrain>("Terrain", null, "Terrain");
		terrain.transform.position = new Vector3(-100, 0, -100);
		terrain.terrainData.size = new Vector3(200, 20, 200);
		// The terrain spans x and z from -100 to 100. Heights are indexed [z, x], so each row
		// rises from 0 at x = -100 to 20 at x = 100. GetInterpolatedNormal then gives dx = 1 × 20
		// / 200 = 0.1, a normal of (-0.1, 1, 0) before normalizing.
		terrain.terrainData.heights = new float[,] { { 0, 1 }, { 0, 1 } };

		AgentSpawn spawn = Add<AgentSpawn>("GameController", null, "GameController");
		spawn.gameObject.AddComponent<GameController>();
		spawn.parasaur = spawn.parasaur1 = Creature("Parasaur");
		spawn.tricer = spawn.tricer1 = Creature("Tricer");
		spawn.pterosaur = spawn.pterosaur1 = Creature("Pterosaur");
		spawn.spinosaur = spawn.spinosaur1 = Creature("Spinosaur");
		spawn.raptor = Creature("Raptor");
		spawn.spawnDelays = new[] { 2, 1000 };
		spawn.deathPreReq = new[] { 0, 0 };
		spawn.spawnedNet = new int[2];
		spawn.spawnSets = new GameObject[2];
		spawn.targetSets = new GameObject[2];
		for (int s = 0; s < 2; s++) {
			spawn.spawnSets[s] = Go("spawnSet" + s);
			spawn.targetSets[s] = Go("targetSet" + s);
			for (int j = 0; j < spawnSets[s].Length; j++) {
				// Set 0's points run from -35 to 35 in steps of 10. Set 1's points, at -10, 0, 10
				// and 20, fall halfway between them. Each target sits 20 further along x, at z 40.
				float x = j * 10 - 35 + s * 25;
				// Each spawn point is tagged with its creature kind followed by "Spawn", such as
				// ParasaurSpawn.
				Add<SpawnBehaviour>("spawn" + j, spawn.spawnSets[s], spawnSets[s][j] + "Spawn").transform.position = new Vector3(x, 0, 0);
				Add<Collider>("target" + j, spawn.targetSets[s], "Target").transform.position = new Vector3(x + 20, 0, 40);
			}
		}
		// Child indices follow spawnSets[0]: index 1 is the second Parasaur and index 5 is the
		// Pterosaur.
		spawn.spawnSets[0].transform.GetChild(1).GetComponent<SpawnBehaviour>().run = true;
		SpawnBehaviour pterosaur = spawn.spawnSets[0].transform.GetChild(5).GetComponent<SpawnBehaviour>();
		pterosaur.eat = true;
		pterosaur.flyLevel = 10;

		AgentNavigation_animator walker = Add<AgentNavigation_animator>("walker");
		// The walker starts at (0, -51). Its targets lie about 4.5, 4 and 4.5 away, beyond the
		// summed collider radii of 2, so none is touching it at the start.
		walker.transform.position = new Vector3(0, 0, -51);
		walker.gameObject.AddComponent<NavMeshAgent>();
		walker.gameObject.AddComponent<Animator>();
		walker.gameObject.AddComponent<Collider>();
		Add<vp_DamageHandler>("ScareArea", walker.gameObject);
		walker.targetsInSet = Go("walkerTargets");
		for (int t = 0; t < 3; t++) {
			TargetBehaviour target = Add<TargetBehaviour>("walkerTarget" + t, walker.targetsInSet, "Target");
			target.gameObject.AddComponent<Collider>();
			// The middle target lies forward at z -47 and the outer two back at -53, so the path
			// zigzags. Only target 2 has eat set.
			target.transform.position = new Vector3(t * 4 - 4, 0, t == 1 ? -47 : -53);
			target.eat = t == 2;
		}
	}

	static GameObject Creature (string kind) {
		// Each kind gets one template, tagged with the kind's name. It carries a HUD label that
		// follows the creature and reads the kind, a health bar and four AudioSources. Prefab
		// keeps the template out of the scene, and Instantiate's remapping points a copy's
		// hudText, healthBar and sounds at the copy's own parts.
		GameObject creature = Go(kind, null, kind);
		creature.AddComponent<NavMeshAgent>();
		creature.AddComponent<Animator>();
		creature.AddComponent<Collider>();
		CustomRagdoll ragdoll = creature.AddComponent<CustomRagdoll>();
		ragdoll.hudText = Add<UIFollowTarget>("hud", creature);
		ragdoll.hudText.target = creature.transform;
		ragdoll.hudText.gameObject.AddComponent<UILabel>().text = kind;
		ragdoll.healthBar = Add<UISlider>("healthBar", creature);
		ragdoll.dinoSounds = Enumerable.Range(0, 4).Select(i => creature.AddComponent<AudioSource>()).ToArray();
		creature.AddComponent<AgentNavigation>();
		return Prefab(creature);
	}
}
