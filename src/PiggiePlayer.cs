/*
 * Pig the user drives with the movement axes in FixedUpdate. Each frame it draws a beam along its
 * right axis, runs the fire while Space is held and plays random oinks. While firing, a sphere
 * cast from the fire damages the first living animal it hits. The eleventh kill activates the boss
 * and shows a message for four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.PyroParticles;
using UnityEngine.UI;

public class PiggiePlayer : MonoBehaviour {

    public Text text;
    public Animal boss;
    public List<AudioClip> clips;

    private LineRenderer lineRenderer;
    private Animator animator;
    private Rigidbody rigidbody;
    private FireBaseScript fire;

    private float damageTimer;
    private Ray ray;
    private bool firing;

    private int frags;
    private bool summoned;

    private AudioSource source;
    private float oinktimer;

    protected void Awake() {
        animator = GetComponentInChildren<Animator>();
        rigidbody = GetComponent<Rigidbody>();
        lineRenderer = GetComponent<LineRenderer>();

        fire = GetComponentInChildren<FireBaseScript>();
        // The fire starts off, so it only burns after Space is pressed.
        fire.Stop();

        source = GetComponentInChildren<AudioSource>();
        oinktimer = 1 + Random.value * 2;
    }

    void FixedUpdate() {
        UpdateInput();
    }

    private void Update() {
        Ray ray = new Ray(transform.position, transform.right);
        lineRenderer.SetPosition(0, transform.position);
        // The beam ends 1000 units out unless the ray hits something, in which case it ends at the
        // hit point.
        lineRenderer.SetPosition(1, transform.position + transform.right * 1000);

        RaycastHit hit;

        if(Physics.Raycast(ray, out hit)) {
            lineRenderer.SetPosition(1, hit.point);
        }
        // Shifting the texture offset every frame scrolls the beam texture.
        lineRenderer.material.mainTextureOffset -= new Vector2(0.05f, 0);

        if (Input.GetKeyDown(KeyCode.Space)) {
            fire.StartFire();
            firing = true;
        }

        // GetKeyDown starts the fire on the press frame only, and any frame without the key held
        // stops it.
        if (!Input.GetKey(KeyCode.Space)) {
            fire.StopFire();
            firing = false;
        }

        if (firing)
            Damage();

        oinktimer -= Time.deltaTime;
        if (oinktimer < 0) {
            // Each oink is followed by a 1 to 3 second wait. The clips list must not be empty.
            oinktimer = 1 + Random.value * 2;
            source.clip = clips[Random.Range(0, clips.Count)];
            source.Play();
        }
    }

    private void UpdateInput() {
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");

        // Forward is turned 90 degrees in yaw, so full input moves 0.18 units along that side
        // direction per physics step; turning is 3.5 degrees per step.
        Vector3 translation = Quaternion.Euler(0, 90, 0) * transform.forward * v * 0.18f;

        rigidbody.MovePosition(transform.position + translation);

        rigidbody.MoveRotation(transform.rotation * Quaternion.Euler(0f, h * 3.5f, 0f));

        animator.SetBool("IsWalking", v > 0.0001f);
    }

    private void Damage() {
        ray = new Ray(fire.transform.position, fire.transform.forward);
        RaycastHit hit;

        if(Physics.SphereCast(ray, 3.0f, out hit)) {
            Animal animal = hit.transform.GetComponent<Animal>();

            if (animal == null)
                return;

            if (animal.IsDead)
                return;

            // The timer only runs while the cast hits a living animal. Every 0.2 seconds it deals
            // 30, so a full-health animal dies on the fourth tick, about 0.8 seconds.
            damageTimer += Time.deltaTime;

            if(damageTimer >= 0.2f) {
                animal.health -= 30;
                damageTimer = 0;
            }

            // The death is handled in the same call that drops health below zero. Later casts
            // return at the IsDead check, so each kill calls Die and counts once.
            if (animal.IsDead) {
                animal.Die();
                frags++;
                // Greater than 10 means the eleventh kill, and summoned keeps the boss from being
                // summoned again.
                if(frags > 10 && !summoned) {
                    Summon();
                }
            }
        }
    }

    private void Summon() {
        summoned = true;
        boss.gameObject.SetActive(true);
        text.enabled = true;
        StartCoroutine(HideText());
    }

    private IEnumerator HideText() {
        yield return new WaitForSeconds(4);
        text.enabled = false;
    }
}
