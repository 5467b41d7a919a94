using UnityEngine;

/// <summary>
/// Cut lets the tree fall under physics and starts the BaseObject destroy countdown.
/// </summary>
public class BasicTree : BaseObject {

    private Player player;
    private Rigidbody rigidbody;

    // Start is called before the first frame update
    void Start() {
        player = FindObjectOfType<Player>();
        rigidbody = GetComponent<Rigidbody>();
    }

    public void Cut() {
        rigidbody.isKinematic = false;
        destroying = true;
    }
}
