/*
 * Click-driven survival character. A left click shoots an arrow toward the Environment point under
 * the mouse. A right click sets a navmesh destination, and a clicked BaseObject becomes the target
 * of a cut or mine action on arrival. Update runs input first, then the action state machine,
 * which drains hunger and thirst per frame by activity and spawns resource cubes, and then pushes
 * the stats to PlayerUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

    public Image progressBar;
    public GameObject arrowPrefab;

    protected Animator animator;
    protected int environment;

    private PlayerUI playerUI;
    private NavMeshAgent navAgent;
    private PlayerActions action;
    private Vector3 target;

    private BaseObject targetObject;
    private Vector3 lookDirection;

    private float actionTimer;
    private int actionCycle;

    private float health = 100;
    private float hunger = 100;
    private float thirst = 100;

    protected void Awake() {
        // This mask limits both the move raycast and the arrow raycast to the Environment layer.
        environment = LayerMask.GetMask("Environment");

        animator = GetComponentInChildren<Animator>();
        navAgent = GetComponent<NavMeshAgent>();
        action = PlayerActions.Idle;

        playerUI = FindObjectOfType<PlayerUI>();
    }

    void FixedUpdate() {

    }

    void Update() {
        UpdateInput();
        UpdateActions();

        animator.SetBool("IsWalking", navAgent.velocity.magnitude > 0.0001f);
        animator.SetBool("IsCuttingWood", action == PlayerActions.WoodCut);

        playerUI.SetHealth(health);
        playerUI.SetHunger(hunger);
        playerUI.SetThirst(thirst);
    }

    private void UpdateInput() {
        if (Input.GetMouseButtonDown(0)) {
            ShootArrow();
        }

        if (Input.GetMouseButtonDown(1)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 100.0f, environment)) {
                BaseObject clickedObject = hit.transform.GetComponent<BaseObject>();

                if(clickedObject != null) {
                    NavMeshHit nav;
                    // The height is zeroed before the edge search, so the player heads for the
                    // navmesh edge nearest the clicked point rather than onto the object itself.
                    Vector3 point = new Vector3(hit.point.x, 0, hit.point.z);

                    if(!NavMesh.FindClosestEdge(point, out nav, NavMesh.AllAreas))
                    {
                        Debug.Log("no closest point found");
                        // If no edge is found the click is dropped and the current action
                        // continues.
                        return;
                    }

                    targetObject = clickedObject;
                    target = nav.position;
                    action = PlayerActions.MovingToTarget;
                    navAgent.destination = nav.position;
                    return;
                }

                // A ground click clears the target, so arriving there ends in Idle.
                target = hit.point;
                action = PlayerActions.MovingToTarget;
                navAgent.destination = hit.point;
                targetObject = null;
            }
        }
    }

    private void UpdateActions() {
        float thirstDelta = 0.001f;
        float hungerDelta = 0.001f;

        if (action == PlayerActions.MovingToTarget) {
            // Arrival is within 0.1 units, and the action is chosen by the target's runtime type.
            // A target that is neither a tree nor a rock leaves the state as MovingToTarget.
            if (Vector3.Distance(transform.position, target) < 0.1f) {
                if (targetObject == null)
                    action = PlayerActions.Idle;
                else if(targetObject is BasicTree)
                    action = PlayerActions.WoodCut;
                else if (targetObject is BasicRock)
                    action = PlayerActions.Mine;

                // Resetting here makes the progress bar and the resource cycles start from zero
                // for the new action.
                actionTimer = 0f;
                actionCycle = 0;
            }
        }
        else if (action == PlayerActions.WoodCut) {
            Vector3 dir = targetObject.transform.position - transform.position;
            // The player turns at most 0.1 radians per frame toward the target, and y is zeroed so
            // it stays upright.
            lookDirection = Vector3.RotateTowards(transform.forward, dir, 0.1f, 0);
            lookDirection.y = 0;
            transform.rotation = Quaternion.LookRotation(lookDirection);

            progressBar.fillAmount = actionTimer / ActionDurations.WOOD_CUT;

            // The threshold grows by WOOD_CUT / 3 per cycle, so resources spawn at one, two, three
            // and four such steps. The fourth ends the cut after the bar is already full.
            if (actionTimer >= ActionDurations.WOOD_CUT / 3 * (actionCycle + 1)) {
                actionCycle += 1;
                SpawnResource(targetObject.transform.position, ResourceType.Wood);
            }

            if (actionCycle == 4) {
                BasicTree tree = (BasicTree) targetObject;
                // Cut makes the tree fall, and BaseObject removes it three seconds later.
                tree.Cut();
                action = PlayerActions.Idle;
            }

            // Drains are per frame, not per second. Idle or moving costs 0.001 each, so 100 hunger
            // lasts 100000 frames; cutting costs more hunger and mining more thirst.
            hungerDelta = 0.008f;
            thirstDelta = 0.005f;
        }
        else if (action == PlayerActions.Mine) {
            Vector3 dir = targetObject.transform.position - transform.position;
            lookDirection = Vector3.RotateTowards(transform.forward, dir, 0.1f, 0);
            lookDirection.y = 0;
            transform.rotation = Quaternion.LookRotation(lookDirection);

            progressBar.fillAmount = actionTimer / ActionDurations.MINE;

            if (actionTimer >= ActionDurations.MINE / 3 * (actionCycle + 1)) {
                actionCycle += 1;
                SpawnResource(targetObject.transform.position, ResourceType.Stone);
            }

            if (actionCycle == 4) {
                BasicRock rock = (BasicRock)targetObject;
                rock.Mine();
                action = PlayerActions.Idle;
            }

            hungerDelta = 0.006f;
            thirstDelta = 0.009f;
        }

        hunger -= hungerDelta;
        thirst -= thirstDelta;

        progressBar.enabled = action == PlayerActions.WoodCut || action == PlayerActions.Mine;
        Debug.Log(action);
        // The timer keeps growing while idle or moving, and it is only reset on arrival.
        actionTimer += Time.deltaTime;
    }

    private void ShootArrow() {
        GameObject obj = Instantiate(arrowPrefab);
        Arrow arrow = obj.GetComponent<Arrow>();
        obj.transform.position = transform.position + Vector3.up;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100.0f, environment)) {
            // Aims from the player's own position, not the spawn point one unit up. On a miss the
            // prefab's direction is kept, and Arrow.Start later normalizes whichever direction is
            // set.
            arrow.direction = hit.point - transform.position;
        }
    }

    private void SpawnResource(Vector3 position, ResourceType type) {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Vector3 rand = Random.onUnitSphere;
        // Absolute values keep the random offset positive on every axis, so cubes appear above the
        // source and to one side.
        rand = new Vector3(Mathf.Abs(rand.x), Mathf.Abs(rand.y), Mathf.Abs(rand.z));
        cube.transform.position = position + rand + new Vector3(0, 2f, 0);
        cube.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        // Removing the collider lets the cube pass through things; Resource moves and collects it
        // by distance.
        Destroy(cube.GetComponent<Collider>());
        Resource res = cube.AddComponent<Resource>();
        res.type = type;
    }

    public void OnDrawGizmos() {
        Gizmos.DrawRay(transform.position, lookDirection);
    }
}
