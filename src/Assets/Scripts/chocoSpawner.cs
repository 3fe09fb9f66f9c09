/*
 * Drops one chocolate at a time whenever either player's ammo is exactly zero. Update starts a
 * delayed spawn and then moves the spawned object down itself; spawnObject calls
 * ChocolateDestroyed when it is picked up or falls away, so another can spawn.
 */
using UnityEngine;

public class chocoSpawner : MonoBehaviour
{
    public GameObject chocoPrefab;
    public float spawnDelay = 2f;
    public float fallSpeed = 2f;

    private GameObject currentObj;
    private playerShoot1 player1;
    private playerShoot2 player2;
    private bool isWaitingToSpawn;

    void Start()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1").GetComponent<playerShoot1>();
        player2 = GameObject.FindGameObjectWithTag("Player2").GetComponent<playerShoot2>();
    }

    void Update()
    {
        if ((player1 != null && player1.currentAmmo == 0) ||
            (player2 != null && player2.currentAmmo == 0))
        {
            // The waiting flag stops a second coroutine from starting during the delay, before
            // currentObj is set.
            if (currentObj == null && !isWaitingToSpawn)
            {
                StartCoroutine(SpawnAfterDelay());
            }
        }

        if (currentObj != null)
        {
            // With fallSpeed 2 and a 0.02 s frame, the object drops 0.04 units.
            currentObj.transform.position += Vector3.down * fallSpeed * Time.deltaTime;
        }
    }

    System.Collections.IEnumerator SpawnAfterDelay()
    {
        isWaitingToSpawn = true;
        // WaitForSeconds uses scaled time, so the delay does not run out while timeScale is 0.
        yield return new WaitForSeconds(spawnDelay);

        currentObj = Instantiate(chocoPrefab, transform.position, Quaternion.identity);
        currentObj.GetComponent<spawnObject>().SetSpawner(this);

        isWaitingToSpawn = false;
    }

    public void ChocolateDestroyed()
    {
        currentObj = null;
    }
}
