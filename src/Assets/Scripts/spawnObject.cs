/*
 * Ends a falling chocolate's life: below fallLimitY, or on touching a collider tagged Player1 or
 * Player2, it tells its spawner and destroys itself, and a player hit also calls that player's
 * Reload.
 */
using UnityEngine;

public class spawnObject : MonoBehaviour
{
    public float fallLimitY = -5f;
    private chocoSpawner spawner;

    void Update()
    {
        if (transform.position.y < fallLimitY)
        {
            NotifySpawnerAndDestroy();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Collisions with any other tag are ignored, so the object keeps falling.
        if (collision.collider.CompareTag("Player1"))
        {
            playerShoot1 player1 = collision.collider.GetComponent<playerShoot1>();
            if (player1 != null)
            {
                player1.Reload();
                Debug.Log("sugar gained for player 1!");
            }

            NotifySpawnerAndDestroy();
        }
        else if (collision.collider.CompareTag("Player2"))
        {
            playerShoot2 player2 = collision.collider.GetComponent<playerShoot2>();
            if (player2 != null)
            {
                player2.Reload();
                Debug.Log("sugar gained for player 2!");
            }

            NotifySpawnerAndDestroy();
        }
    }

    void NotifySpawnerAndDestroy()
    {
        // spawner is set by SetSpawner right after chocoSpawner instantiates this object; clearing
        // its reference there lets the next chocolate spawn.
        if (spawner != null)
        {
            spawner.ChocolateDestroyed();
        }
        Destroy(gameObject);
    }

    public void SetSpawner(chocoSpawner spawnerRef)
    {
        spawner = spawnerRef;
    }
}
