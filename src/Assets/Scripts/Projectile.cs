using UnityEngine;

public class Projectile : MonoBehaviour
{
    private HeartManager heartManager;

    void Start()
    {
        // Find the HeartManager in the scene
        heartManager = FindFirstObjectByType<HeartManager>();
    }

    /// <summary>
    /// Only a hit on the Player2 layer scores and removes the projectile. Other collisions leave it
    /// in place.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Check if hit player2 (make sure Player 2 is on the correct layer)
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player2"))
        {
            if (heartManager != null)
            {
                heartManager.AddScore();
            }

            Destroy(gameObject);
        }
    }
}
