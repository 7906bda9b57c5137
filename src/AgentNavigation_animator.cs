/*
 * Sends an animal around the children of targetsInSet, one child after another in a loop, starting
 * from a random one. Reaching any "Target" trigger moves it on to the next child and may make it
 * eat there. Update switches it to scared for good once the damage handler on its "ScareArea"
 * child drops to zero health, and sets its speed from the eating and scared flags. As in the
 * dinosaur navigation, it turns the body itself to face its steering point and tilts it to the
 * terrain.
 */
using UnityEngine;

public class AgentNavigation_animator : MonoBehaviour
{
    public vp_DamageHandler scareScript;
    /// <summary>
    /// Set only in Update, once the ScareArea health reaches zero or less, and never cleared
    /// afterwards.
    /// </summary>
    bool scared;
	public Transform horseTransform;
    public Animator animator;
    public Transform target;
    public NavMeshHit navHit;
    public bool samplePosHit;
    public Vector3 origin;
	public CustomRagdoll ragdoll;
    public Terrain terrain;
    private NavMeshAgent agent;
    private Quaternion lookRotation;
    public GameObject targetsInSet;
    private int randInd;
    private int previousRand;
    private bool firstRand;
    public bool eating;


    void Start()
    {
		firstRand = true;
		ragdoll = GetComponent<CustomRagdoll>();
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
        lookRotation = transform.rotation;
       
        terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<Terrain>();
        SetRandomPosition();

        animator = gameObject.GetComponent<Animator>();
		horseTransform = gameObject.GetComponent<Transform>();
		// A child named exactly "ScareArea" with a vp_DamageHandler must exist, or Start throws
		// here.
		scareScript = gameObject.transform.Find ("ScareArea").GetComponent<vp_DamageHandler>();
		scared = false;
		// The animation starts once here; Update only changes speed and never changes the
		// animation.
		animator.Play("walkN");
        
    }

    public void OnTriggerEnter(Collider colTarget)
    {
        if (colTarget.gameObject.tag == "Target")
        {
            SetRandomPosition();
        }
    }

    void SetRandomPosition()
    {
        // On the first call this only picks the random starting child. Later calls first look at
        // the child just reached, then move randInd on.
        if (firstRand == true)
        {
            randInd = Random.Range(0, targetsInSet.transform.childCount);
        }
        else if (firstRand == false)
        {
            target = targetsInSet.transform.GetChild(randInd);
            TargetBehaviour targetBehaviour = target.GetComponent<TargetBehaviour>();
            // Eating is decided by the target that was just reached, and it stays true until the
            // animal is scared.
            if (targetBehaviour.eat == true)
            {
                eating = true;
                Debug.Log("Eating");
            }
            // Wraps around at the last child. With 4 children and a start at 2: after the first
            // arrival it goes to 3, and after the next it goes to 0.
            if (randInd >= targetsInSet.transform.childCount - 1)
            {
                randInd = 0;
            }
            else if (randInd == 0)
            {
                randInd += 1;
            }
            else
            {
                randInd += 1;
            }
        }

        firstRand = false;

        Debug.Log("Selected New Position" + randInd);
        Debug.Log("Going to target: " + targetsInSet.transform.GetChild(randInd));
        Debug.Log("TargetSet Childcount: " + targetsInSet.transform.childCount);

        target = targetsInSet.transform.GetChild(randInd);
        agent.destination = target.transform.position;
    }

    void Update()
    {

		// Zero health on the scare area is the only thing that scares this animal, and it also
		// stops it eating.
		if (scareScript.CurrentHealth <= 0)
		{
			scared = true;
			eating = false;
		}

        if (agent)
        {
            // Speeds are fixed: 0 while eating and calm, 8 when scared, 1 when walking calmly.
            if (eating == true && scared == false)
            {
                agent.speed = 0;
                }
            else if (eating == false)
            {
                if (scared == true)
                {

                    agent.speed = 8;
                }
                else if (scared == false)
                {
                    agent.speed = 1;
                }
            }

        }

		if (agent)
        {
 Vector3 normal = GetTerrainNormal();
            Vector3 forward = agent.steeringTarget - transform.position;
            forward.y = 0;
            if (forward.magnitude > 0.1f && normal.magnitude > 0.1f)
            {
                Quaternion forwardRotation = Quaternion.LookRotation(forward, Vector3.up);
                Quaternion normalRotation = Quaternion.FromToRotation(Vector3.up, normal);
                lookRotation = normalRotation * forwardRotation;
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime / 0.2f);
        }
    }

    Vector3 GetTerrainNormal()
    {

        Vector3 terrainLocalPos = transform.position - terrain.transform.position;
        Vector2 normalizedPos = new Vector2(terrainLocalPos.x / terrain.terrainData.size.x,
            terrainLocalPos.z / terrain.terrainData.size.z);
        return terrain.terrainData.GetInterpolatedNormal(normalizedPos.x, normalizedPos.y);
    }
}
