/*
 * Each LateUpdate, after the player has moved, copies the player's position and only its yaw onto
 * this object.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {

    GameObject player;

    // Start is called before the first frame update
    void Start() {
        player = GameObject.Find("Player");
    }

    void LateUpdate() {
        transform.position = player.transform.position;

        Vector3 euler;

        euler = player.transform.rotation.eulerAngles;
        euler.x = euler.z = 0;

        transform.rotation = Quaternion.Euler(euler);
    }
}
