/*
 * Pickup cube that starts with a random velocity biased upward. Each frame the velocity gains a
 * little downward pull and is damped, and the cube never sinks below 0.3. Once the player comes
 * within 1.5 units it is drawn in and destroyed.
 */
using UnityEngine;

public class Resource : MonoBehaviour {

    private Player player;
    public ResourceType type;

    private Vector3 force;
    private bool collecting;

    // Start is called before the first frame update
    void Start() {
        force = Random.onUnitSphere;
        force = new Vector3(force.x, Mathf.Abs(force.y), force.z) / 5;

        player = FindObjectOfType<Player>();
    }

    // Update is called once per frame
    void Update() {
        if(Vector3.Distance(player.transform.position, transform.position) <= 1.5f) {
            collecting = true;
        }

        if(collecting) {
            transform.position = Vector3.Lerp(transform.position, player.transform.position, Time.deltaTime * 10);
            if(Vector3.Distance(player.transform.position, transform.position) < 0.3f) {
                Destroy(gameObject);
            }
        }

        transform.position += force;

        // Per frame the velocity loses 0.01 in y and keeps 97 percent overall, so the cube arcs
        // and then settles.
        force.y += -0.01f;
        force *= 0.97f;

        if(transform.position.y < 0.3f) {
            transform.position = new Vector3(transform.position.x, 0.3f, transform.position.z);
        }
    }
}
