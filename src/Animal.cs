/*
 * Wandering animal that sends its navmesh agent to random points near itself and turns to face its
 * motion. Health starts at 100: Damage subtracts from it and, once dead, halts the agent and
 * walking animations. Die turns the body into a flipped, roasted carcass with its agent and
 * animator off.
 */
using System.Collections.Generic;
using UnityEngine;

public class Animal : MonoBehaviour {
    public Material roasted;
    public float health;

    public List<AudioClip> clips;

    private NavMeshAgent agent;
    private Vector3 target;
    private Animator anim;

    private Terrain terrain;

    private SkinnedMeshRenderer renderer;

    private AudioSource source;

    private float oinktimer;

    void Awake() {
        terrain = FindObjectOfType<Terrain>();
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        target = transform.position + Random.onUnitSphere * 30;

        // The random point lies up to 30 units away in any direction, so its height is snapped to
        // the terrain, then to the nearest navmesh point within 100 units on area mask 1.
        target.y = terrain.SampleHeight(target);

        NavMeshHit hit;
        NavMesh.SamplePosition(target, out hit, 100.0f, 1);
        target = hit.position;

        agent.destination = target;

        health = 100;

        renderer = GetComponentInChildren<SkinnedMeshRenderer>();

        source = GetComponentInChildren<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        if (IsDead)
            return;

        if (Vector3.Distance(target, transform.position) < 2) {
            target = transform.position + Random.onUnitSphere * 30;

            target.y = terrain.SampleHeight(target);

            NavMeshHit hit;
            NavMesh.SamplePosition(target, out hit, 100.0f, 1);
            target = hit.position;

            agent.destination = target;
        }

        // A -90 degree yaw is applied after facing the velocity, so the model turns that far from
        // its direction of travel.
        if (agent.velocity != Vector3.zero)
            agent.transform.rotation = Quaternion.LookRotation(agent.velocity) * Quaternion.Euler(0, -90, 0);
            

        anim.SetBool("IsWalking", agent.velocity.magnitude > 0.01f);
    }

    public void Damage(float damage) {
        health -= damage;

        if (IsDead) {
            agent.Stop();
            anim.SetBool("IsWalking", false);
            anim.SetBool("IsRunning", false);
        }
    }

    public bool IsDead {
        get {
            // Strictly below zero: 100 minus 30 three times leaves 10 and the animal still alive;
            // a fourth hit gives -20, which is dead.
            return health < 0;
        }
    }

    public void Die() {
        // Slot 0 becomes the roasted material and slot 1 is kept, so the renderer needs at least
        // two materials.
        renderer.sharedMaterials = new Material[] { roasted, renderer.sharedMaterials[1] };
        transform.rotation *= Quaternion.Euler(180, 0, 0);
        agent.enabled = false;
        anim.enabled = false;
        source.Play();
    }

    public void OnParticleCollision(GameObject other) {
        Debug.Log("monkey");
    }
}
