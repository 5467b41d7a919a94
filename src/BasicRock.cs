using UnityEngine;

/// <summary>
/// Mine releases the rock to physics and starts the BaseObject destroy countdown.
/// </summary>
public class BasicRock : BaseObject {

    private Player player;
    private Rigidbody rigidbody;

    // Start is called before the first frame update
    void Start() {
        player = FindObjectOfType<Player>();
        rigidbody = GetComponent<Rigidbody>();
    }

    public void Mine() {
        rigidbody.isKinematic = false;
        destroying = true;
    }
}
