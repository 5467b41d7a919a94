/*
 * Arrow that flies a fixed distance per frame along a normalized direction. On first touching an
 * Environment or Animals collider it stops, sticks to it by parenting, and deals 30 to 39 damage
 * if the collider has an Animal.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

    public Vector3 direction;
    public float speed;

    private bool hit;
    private int layerMask;

    // Start is called before the first frame update
    void Start() {
        layerMask = LayerMask.GetMask("Environment", "Animals");
        direction.Normalize();
    }

    // Update is called once per frame
    void Update() {
        if (hit)
            return;

        transform.position += direction * speed;
        transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(90, 0, 0);
    }

    public void OnTriggerEnter(Collider other) {
        // Tests the bit for the collider's layer against the mask, so other layers pass through
        // and only the first hit counts.
        if (hit || ((1 << other.gameObject.layer) & layerMask) == 0)
            return;

        hit = true;
        transform.SetParent(other.transform);
        Debug.Log(other.transform.name);
        Animal animal = other.transform.GetComponent<Animal>();

        if(animal != null)
            animal.Damage(30 + Random.Range(0, 10));
    }
}
