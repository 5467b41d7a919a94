/*
 * At start locks and hides the cursor, then spawns 80 prefabs. Each spawn picks x in -200..200 and
 * z in -255..245 and snaps to the nearest navmesh point within 600.
 */
using UnityEngine;

public class PigSpawner : MonoBehaviour {

    public GameObject PiggiePrefab;

    // Start is called before the first frame update
    void Start() {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        for(int i = 0; i < 80; i ++) {
            Spawn();
        }
    }

    private void Spawn() {
        Vector3 position = new Vector3(Random.value * 400 - 200, 0, Random.value * 500 - 255);
        NavMeshHit hit;

        NavMesh.SamplePosition(position, out hit, 600, NavMesh.AllAreas);

        Instantiate(PiggiePrefab, hit.position, Quaternion.identity);
    }
}
