/*
 * Moves one spawned dinosaur along a NavMesh toward a single target Transform, and each frame
 * picks its speed and animator state from the eating, scared and climbing flags. Start looks up
 * the tagged GameController and Terrain, sets walk and run speeds from the object's tag, and sends
 * the agent to the target. ScareMe and UnScareMe change the flags from outside, and ScareMe also
 * makes a low Pterosaur start climbing. Each frame Update turns the body toward the next steering
 * point and tilts it to the terrain normal. Touching a "Target" trigger removes the agent and
 * reports it to AgentSpawn and GameController as escaped.
 */
using UnityEngine;

public class AgentNavigation : MonoBehaviour
{
	public bool scared = false;
	public Transform agentTransform;
	public Animation agentAnimation;　// for dino animation
	 public Animator agentAnimator;
    public Transform target;
    public NavMeshHit navHit;
    public bool samplePosHit;
    public Vector3 origin;
	public CustomRagdoll ragdoll;
    public Terrain terrain;
    private NavMeshAgent agent;
    private Quaternion lookRotation;
    public GameObject targetsInSet;
    public AgentSpawn agentSpawn;
    private int randInd;
    private int previousRand;
    private bool firstRand;
    public bool eating;
 	public float flyHeight;
	public bool startInAir;
	public bool climbing = false;
	public GameController gameController;
	/// <summary>
	/// These stay 0 when the tag matches none of the six species names in Start, so an agent with
	/// any other tag gets speed 0 and stands still.
	/// </summary>
	int walkSpeed;
	int runSpeed;
	/// <summary>
	/// Rolled once in Start (0–2 and 0–1, since the integer Random.Range excludes its maximum).
	/// They are sent as "rand"/"rand2" only while a Pterosaur eats, so each one keeps the same
	/// variant for its whole life.
	/// </summary>
	int pteroRand;
	int pteroRand2;

	public int spawnSet;

    void Start()
    {
        pteroRand = Random.Range(0,3);
        pteroRand2 = Random.Range(0,2);
        climbing = false;
        firstRand = true;
		ragdoll = GetComponent<CustomRagdoll>();
        
        agent = GetComponent<NavMeshAgent>();
        // The agent does not turn the transform, because Update sets the rotation itself so that
        // it can add the tilt from the terrain.
        agent.updateRotation = false;
        lookRotation = transform.rotation;
		
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController>();
		agentSpawn = gameController.gameObject.GetComponent<AgentSpawn>();
		
        terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<Terrain>();
		
		agentAnimator = gameObject.GetComponent<Animator>();
		agentTransform = gameObject.GetComponent<Transform>();
        

        // #################################
        // DEFINE SPEEDS
        // #################################
        if (gameObject.tag == "Spinosaur")
        {
            walkSpeed = 3; runSpeed = 15;
        }; if (gameObject.tag == "Parasaur")
        {
            walkSpeed = 4; runSpeed = 13;
        }; if (gameObject.tag == "Tricer")
        {
            walkSpeed = 1; runSpeed = 12;
        }; if (gameObject.tag == "Pterosaur")
        {
            walkSpeed = 3; runSpeed = 13;
        }; if (gameObject.tag == "Raptor")
        {
            walkSpeed = 1; runSpeed = 13;
        }; if (gameObject.tag == "Trex")
        {
            walkSpeed = 1; runSpeed = 8;
        };
        // An eating agent keeps its prefab offset, which is what lets ScareMe see it at or below
        // flyHeight. A non-eating one is lifted to flyHeight + 0.1, for example 5.1 when flyHeight
        // is 5, so ScareMe's check fails and it never enters climbing.
        if (!eating)
        {
            agent.baseOffset = flyHeight + 0.1f;
        }
		
		// target must already be set here; AgentSpawn.SetAgentTargets assigns it right after
		// Instantiate, before this Start runs.
		agent.destination = target.transform.position;
    }

    public void OnTriggerEnter(Collider colTarget)
    {
        if (colTarget.gameObject.tag == "Target")
        {
            Debug.Log("hit target");
			ragdoll.hudText.enabled = false;
			ragdoll.hudText.target = null;
			ragdoll.healthBar.value = 0;
			// Destroy takes effect at the end of the frame, so the calls below still run on this
			// object. AgentSpawn lowers the live count of the ragdoll's spawn set, and
			// UpdateEscaped runs before CheckEscaped so the totals already include this agent.
			Destroy(gameObject);
			agentSpawn.CheckDeathPreReq(ragdoll.spawnSet);
			UpdateEscaped();
			gameController.CheckEscaped();
        }
    }

    public void ScareMe()
    {
        scared = true;
        eating = false;
        // Only a Pterosaur that is not above its fly height starts climbing.
        if (agent && gameObject.tag == "Pterosaur")
            {
                if (agent.baseOffset <= flyHeight)
                {
                    climbing = true;
                    Debug.Log("Climbing");
                }
            }
        if (agentAnimator)
            {
                agentAnimator.SetBool("eat", false);
            }
    }

    public void UnScareMe()
    {
        scared = false;
    }

   void Update()
   {
        if (agent && agentAnimator)
        {

            // An eating agent holds still only while not scared. If eating and scared were both
            // true, neither branch runs and the speed and state stay as they were.
            if (eating && !scared)
            {
                agent.speed = 0;
                agentAnimator.SetInteger("state", 0);
                agentAnimator.SetBool("eat", true);
                if (gameObject.tag == "Pterosaur")
                {
                    agentAnimator.SetInteger("rand", pteroRand);
                    agentAnimator.SetInteger("rand2", pteroRand2);
                }
            }
            else if (!eating)
            {
                // Climbing takes priority over scared. Each frame the offset moves 0.3 × deltaTime
                // of the remaining gap toward flyHeight; at 60 fps that is 0.5% per frame, so it
                // only approaches flyHeight, and nothing here clears climbing.
                if (climbing && !ragdoll.IsRagdoll())
                {
                    // The run sound (index 3) plays only once, because the ragdoll's flag is
                    // shared with the scared branch, and nothing here resets it.
                    if (!ragdoll.audioRunSoundOnce)
                    {
                        ragdoll.dinoSounds[3].Play();
                        ragdoll.audioRunSoundOnce = true;
                    }
                    agent.speed = runSpeed;
                    agentAnimator.SetInteger("state", 100);
                    agent.baseOffset = Mathf.Lerp(agent.baseOffset, flyHeight, Time.deltaTime * 0.3f);
                }
                else if (scared)
                {
                    if(!ragdoll.audioRunSoundOnce){
                        ragdoll.dinoSounds[3].Play();
                        ragdoll.audioRunSoundOnce = true;
                    }
                    agent.speed = runSpeed;
                    agentAnimator.SetInteger("state", 2);
                }
                else if (!scared)
                {
                    if(!ragdoll.audioWalkSoundOnce){
                        ragdoll.dinoSounds[2].Play();
                        ragdoll.audioWalkSoundOnce = true;
                    }
                    agent.speed = walkSpeed;
                    agentAnimator.SetInteger("state", 1);
                }
            }
        }

        if (agent)
        {
            Vector3 normal = GetTerrainNormal();
            Vector3 forward = agent.steeringTarget - transform.position;
            // The heading is kept flat so that only the terrain normal adds pitch and roll.
            forward.y = 0;
            // When the steering point is within 0.1 of the agent, the previous lookRotation is
            // kept, which avoids LookRotation on a near-zero vector.
            if (forward.magnitude > 0.1f && normal.magnitude > 0.1f)
            {
                Quaternion forwardRotation = Quaternion.LookRotation(forward, Vector3.up);
                Quaternion normalRotation = Quaternion.FromToRotation(Vector3.up, normal);
                lookRotation = normalRotation * forwardRotation;
            }
            // t = deltaTime / 0.2 turns the body about 8% of the way per frame at 60 fps. Slerp
            // clamps t, so at frame times over 0.2 s the body snaps straight to lookRotation.
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime / 0.2f);
        }
    }

    Vector3 GetTerrainNormal()
    {

        Vector3 terrainLocalPos = transform.position - terrain.transform.position;
        // Converts the world position to 0–1 terrain coordinates. For example, with the terrain at
        // the origin and 1000 × 1000 in size, an agent at x 250, z 500 samples (0.25, 0.5).
        Vector2 normalizedPos = new Vector2(terrainLocalPos.x / terrain.terrainData.size.x,
            terrainLocalPos.z / terrain.terrainData.size.z);
        return terrain.terrainData.GetInterpolatedNormal(normalizedPos.x, normalizedPos.y);
    }

    /// <summary>
    /// The species index is Tricer 0, Parasaur 1, Spinosaur 2, Pterosaur 3, Raptor 4. An escape
    /// counts only if that species is required, and a Trex escape is not counted here.
    /// </summary>
    void UpdateEscaped(){
        if(gameObject.CompareTag("Tricer") && MissionParameters.dinosRequired[0] > 0){
         MissionParameters.dinosEscaped[0] += 1; GameController.escaped ++;
        }
        if(gameObject.CompareTag("Parasaur") && MissionParameters.dinosRequired[1] > 0){
         MissionParameters.dinosEscaped[1] += 1; GameController.escaped ++;
        }
        if(gameObject.CompareTag("Spinosaur") && MissionParameters.dinosRequired[2] > 0){
         MissionParameters.dinosEscaped[2] += 1; GameController.escaped ++;
        }
        if(gameObject.CompareTag("Pterosaur") && MissionParameters.dinosRequired[3] > 0){
         MissionParameters.dinosEscaped[3] += 1; GameController.escaped ++;
        }
        if(gameObject.CompareTag("Raptor") && MissionParameters.dinosRequired[4] > 0){
         MissionParameters.dinosEscaped[4] += 1; GameController.escaped ++;
        }
    }
}
