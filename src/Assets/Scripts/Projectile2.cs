using UnityEngine;

public class Projectile2 : MonoBehaviour
{
    private HeartManager2 heartManager2;

    void Start()
    {
        // Find the HeartManager in the scene
        heartManager2 = FindFirstObjectByType<HeartManager2>();
    }

    /// <summary>
    /// Only a hit on the Player1 layer scores and removes the projectile. Other collisions leave it
    /// in place.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Check if hit player1 (make sure Player 1 is on the correct layer)
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player1"))
        {
            if (heartManager2 != null)
            {
                heartManager2.AddScore();
            }

            Destroy(gameObject);
        }
    }
}
