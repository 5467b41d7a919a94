/*
 * Base for objects that destroy themselves three seconds after a subclass sets destroying.
 */
using UnityEngine;

public class BaseObject : MonoBehaviour {
    protected bool destroying;

    private float destroyTimer;

    public virtual void Start() {
        destroyTimer = 0;
        destroying = false;
    }

    public virtual void Update() {
        if (destroying)
            destroyTimer += Time.deltaTime;

        if (destroyTimer >= 3)
            Destroy(gameObject);
    }
}
