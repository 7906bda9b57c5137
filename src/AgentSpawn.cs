/*
 * Releases groups of spawn points ("spawn sets") during the scene and counts the agents each set
 * still has alive. A set i spawns when sceneTime reaches spawnDelays[i], or when CheckDeathPreReq
 * finds that the set named in deathPreReq[i] has no agents left. canSpawnSetArray keeps a set from
 * spawning twice, and spawnedNet holds each set's live count. SetAgentTargets raises that count,
 * and an escaping agent lowers it through CheckDeathPreReq. SpawnAgents creates one prefab per
 * tagged child, and SetAgentTargets gives it the child at the same index in targetSets[i], along
 * with fly, eat and run settings from the spawn point.
 */
using UnityEngine;

public class AgentSpawn : MonoBehaviour
{
    public GameObject[] spawnSets;
    public GameObject[] targetSets;
    public int[] spawnDelays;
    public int[] deathPreReq;
    public int[] spawnedNet;
    /// <summary>
    /// Fixed at ten entries, and Awake and Update index 0–9, so at most ten sets can be timed.
    /// </summary>
    public bool[] canSpawnSetArray = new bool[10];
    /// <summary>
    /// Static, so it is shared by every instance. It counts seconds since this component's Awake.
    /// </summary>
    public static float sceneTime;
    public float sceneTimeReset;

    public GameObject parasaur;
    public GameObject parasaur1;
    public GameObject tricer;
    public GameObject tricer1;

    public GameObject pterosaur;
    public GameObject pterosaur1;
    
    public GameObject spinosaur;
    public GameObject spinosaur1;
    public GameObject raptor;

	void Awake()
    {
        sceneTime = 0;
        sceneTimeReset = Time.time;

        for (int i = 0; i <= 9; i++)
        {
            canSpawnSetArray[i] = true;
        }

        // spawnedNet must be sized in the inspector. The 1000 placeholder keeps a set that has not
        // spawned from passing DeathPreReq's "no agents left" test. Set 0 starts at 0, so any set
        // whose prerequisite is 0 is released by the first CheckDeathPreReq pass.
        for (int i = 0; i <= spawnedNet.Length - 1; i++)
        {
            spawnedNet[i] = 1000; // high number so that they can't be spawned until they are ready
            spawnedNet[0] = 0;    // except spawn set 0
        }
    }

    void Update()
    {
        sceneTime = Time.time - sceneTimeReset;

        // Each set is checked only if spawnDelays has an entry for it, so a shorter array leaves
        // the higher sets untimed. A delay of 1000 or more in practice leaves the release to
        // deaths. For example, with {0, 30, 1000}, set 0 spawns on the first frame and set 1 at 30
        // s, and set 2 waits for its prerequisite.
        if (spawnDelays.Length >= 10)
        {
            if ((sceneTime >= spawnDelays[9]) && (canSpawnSetArray[9] == true))
            {
                // The count is reset before spawning because SetAgentTargets adds 1 per agent;
                // without the reset the 1000 placeholder would remain in the total.
                spawnedNet[9] = 0;
                SpawnAgents(9);
                canSpawnSetArray[9] = false;
            }
        }

         if (spawnDelays.Length >= 9)
        {
            if ((sceneTime >= spawnDelays[8]) && (canSpawnSetArray[8] == true))
            {
                spawnedNet[8] = 0;
                SpawnAgents(8);
                canSpawnSetArray[8] = false;
            }
        }

        if (spawnDelays.Length >= 8)
        {
            if ((sceneTime >= spawnDelays[7]) && (canSpawnSetArray[7] == true))
            {
                spawnedNet[7] = 0;
                SpawnAgents(7);
                canSpawnSetArray[7] = false;
            }
        }

         if (spawnDelays.Length >= 7)
        {
            if ((sceneTime >= spawnDelays[6]) && (canSpawnSetArray[6] == true))
            {
                spawnedNet[6] = 0;
                SpawnAgents(6);
                canSpawnSetArray[6] = false;
            }
        }

        if (spawnDelays.Length >= 6)
        {
            if ((sceneTime >= spawnDelays[5]) && (canSpawnSetArray[5] == true))
            {
                spawnedNet[5] = 0;
                SpawnAgents(5);
                canSpawnSetArray[5] = false;
            }
        }

         if (spawnDelays.Length >= 5)
        {
            if ((sceneTime >= spawnDelays[4]) && (canSpawnSetArray[4] == true))
            {
                spawnedNet[4] = 0;
                SpawnAgents(4);
                canSpawnSetArray[4] = false;
            }
        }

        if (spawnDelays.Length >= 4)
        {
            if ((sceneTime >= spawnDelays[3]) && (canSpawnSetArray[3] == true))
            {
                spawnedNet[3] = 0;
                SpawnAgents(3);
                canSpawnSetArray[3] = false;
            }
        }

         if (spawnDelays.Length >= 3)
        {
            if ((sceneTime >= spawnDelays[2]) && (canSpawnSetArray[2] == true))
            {
                spawnedNet[2] = 0;
                SpawnAgents(2);
                canSpawnSetArray[2] = false;
            }
        }

        if (spawnDelays.Length >= 2)
        {
            if ((sceneTime >= spawnDelays[1]) && (canSpawnSetArray[1] == true))
            {
                spawnedNet[1] = 0;
                SpawnAgents(1);
                canSpawnSetArray[1] = false;
            }
        }
        if (spawnDelays.Length >= 1)
        {
            if ((sceneTime >= spawnDelays[0]) && (canSpawnSetArray[0] == true))
            {
                spawnedNet[0] = 0;
                SpawnAgents(0);
                canSpawnSetArray[0] = false;
            }
        }
    }

    /// <summary>
    /// Called when an agent from set k escapes. After lowering the count, the sets are checked in
    /// order, and the pass stops at the first set that still has agents and a delay of 1000 or
    /// more. Example: set 0's last agent escapes, giving count 0. Set 1 has prerequisite 0, so it
    /// spawns 3 agents; its delay is 1000, so the pass stops and set 2 is not checked until the
    /// next escape.
    /// </summary>
    public void CheckDeathPreReq(int k)
    {
        Debug.Log("reducing");
            spawnedNet[k] -= 1;
        for (int i = 0; i <= spawnSets.Length - 1; i++)
        {
            DeathPreReq(i);
            if (spawnedNet[i] > 0 && (spawnDelays[i] >= 1000))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Only j == deathPreReq[i] can match. The flag is cleared on that match, so set i spawns at
    /// most once. deathPreReq must be at least as long as spawnSets.
    /// </summary>
    private void DeathPreReq(int i)
    {
        for (int j = 0; j <= spawnSets.Length - 1; j++)
        {
            
            if (spawnedNet[j] == 0 && deathPreReq[i] == j && canSpawnSetArray[i] == true)
            {
                spawnedNet[i] = 0;
                SpawnAgents(i);
                canSpawnSetArray[i] = false;
            }
        }
    }

    private void SpawnAgents (int i)
    {
        // A child whose tag is not one of the nine spawn tags is skipped. Each agent appears at
        // its child's position with identity rotation, and AgentNavigation turns it from there.
        for (int j = 0; j <= spawnSets[i].transform.childCount - 1; j++)
        {
            if (spawnSets[i].transform.GetChild(j).gameObject.tag == "TricerSpawn")
            {
                GameObject agent = (GameObject)Instantiate(tricer, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
             if (spawnSets[i].transform.GetChild(j).gameObject.tag == "Tricer1Spawn")
            {
                GameObject agent = (GameObject)Instantiate(tricer1, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
            if (spawnSets[i].transform.GetChild(j).gameObject.tag == "ParasaurSpawn")
            {
                GameObject agent = (GameObject)Instantiate(parasaur, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
            if (spawnSets[i].transform.GetChild(j).gameObject.tag == "Parasaur1Spawn")
            {
                GameObject agent = (GameObject)Instantiate(parasaur1, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
            if (spawnSets[i].transform.GetChild(j).gameObject.tag == "SpinosaurSpawn")
            {
                GameObject agent = (GameObject)Instantiate(spinosaur, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
            if (spawnSets[i].transform.GetChild(j).gameObject.tag == "Spinosaur1Spawn")
            {
                GameObject agent = (GameObject)Instantiate(spinosaur1, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
            if (spawnSets[i].transform.GetChild(j).gameObject.tag == "PterosaurSpawn")
            {
                GameObject agent = (GameObject)Instantiate(pterosaur, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
            if (spawnSets[i].transform.GetChild(j).gameObject.tag == "Pterosaur1Spawn")
            {
                GameObject agent = (GameObject)Instantiate(pterosaur1, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
            if (spawnSets[i].transform.GetChild(j).gameObject.tag == "RaptorSpawn")
            {
                GameObject agent = (GameObject)Instantiate(raptor, spawnSets[i].transform.GetChild(j).transform.position, Quaternion.identity);
                SetAgentTargets(agent, i, j);
            }
        }
	}

    private void SetAgentTargets(GameObject agent, int i, int j)
    {
        // Counts every agent as it is created. Child j also indexes targetSets[i], so that set
        // needs at least as many children.
        spawnedNet[i] += 1;
        // These fields are set before the new agent's Start runs, which is where AgentNavigation
        // reads target and uses flyHeight.
        agent.GetComponent<AgentNavigation>().target = targetSets[i].transform.GetChild(j);
        agent.GetComponent<AgentNavigation>().flyHeight = spawnSets[i].transform.GetChild(j).GetComponent<SpawnBehaviour>().flyLevel;
        agent.GetComponent<AgentNavigation>().startInAir = spawnSets[i].transform.GetChild(j).GetComponent<SpawnBehaviour>().startInAir;
        agent.GetComponent<CustomRagdoll>().spawnSet = i;
        agent.GetComponent<AgentNavigation>().spawnSet = i;

        // Eat wins over run: a spawn point marked both starts the agent eating and not scared.
        if (spawnSets[i].transform.GetChild(j).GetComponent<SpawnBehaviour>().eat)
        {
            Debug.Log("eating spawn point");
            agent.GetComponent<AgentNavigation>().eating = true;
        }
        else if (spawnSets[i].transform.GetChild(j).GetComponent<SpawnBehaviour>().run)
        {
            Debug.Log("running spawn point");
            agent.GetComponent<AgentNavigation>().scared = true;
        }
    }
}
