/*
 * Fires projectiles for the second player and keeps a sugar count in ScoreText, reading facing
 * from playerMovement2 on the same object. Update fires on shootKey while currentAmmo is above
 * zero and reloads on reloadKey; spawnObject also calls Reload when a chocolate hits this player.
 * Shots lower ammo and sugar by one; reloads raise sugar by one and ammo by one up to maxAmmo.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerShoot2 : MonoBehaviour
{
    public GameObject projectilePrefab;
    public Transform shootPoint;
    public float shootForce = 10f;
    public float projectileLifetime = 2f;
    public KeyCode shootKey = KeyCode.N;
    public KeyCode reloadKey = KeyCode.Y;
    public int maxAmmo = 3;
    public int currentAmmo = 1;
    public int player2Score = 1;

    private playerMovement2 movement;
    public Text ScoreText;

    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
        movement = GetComponent<playerMovement2>();

        // Without the movement component, Shoot spawns nothing because it needs isFacingLeft.
        if (movement == null)
        {
            Debug.LogError("playerMovement2 component not found on the same GameObject!");
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(shootKey))
        {
            if (currentAmmo > 0)
            {
                animator.SetTrigger("dravorioShoot");
                Shoot();
                currentAmmo--;
                Debug.Log("Ammo left: " + currentAmmo);
            }
            else
            {
                Debug.Log("No ammo! Press " + reloadKey + " to reload.");
            }
        }

        if (Input.GetKeyDown(reloadKey))
        {
            Reload();
        }
    }

    void Shoot()
    {
        if (projectilePrefab != null && shootPoint != null && movement != null)
        {
            removeSugar();
            // isFacingLeft true gives -1, so the shot travels left and the projectile's x scale is
            // mirrored to match.
            float direction = movement.isFacingLeft ? -1f : 1f;

            GameObject projectile = Instantiate(projectilePrefab, shootPoint.position, projectilePrefab.transform.rotation);

            Rigidbody2D rb = projectile.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                rb.linearVelocity = new Vector2(direction * shootForce, 0f);
            }

            Vector3 projectileScale = projectile.transform.localScale;
            projectileScale.x = Mathf.Abs(projectileScale.x) * direction;
            projectile.transform.localScale = projectileScale;

            Destroy(projectile, projectileLifetime);
        }
    }

    public void Reload()
    {
        addSugar();
        // With maxAmmo 3 and ammo already 3, ammo stays 3 while sugar still goes up by one.
        currentAmmo = Mathf.Min(currentAmmo + 1, maxAmmo);
        Debug.Log("Reloaded! Ammo: " + currentAmmo);
    }

    public void addSugar()
    {
        player2Score++;
        ScoreText.text = player2Score.ToString();
    }

    /// <summary>
    /// ContextMenu lets this run from the Inspector.
    /// </summary>
    [ContextMenu("Decrease Sugar")]
    public void removeSugar()
    {
        player2Score--;
        ScoreText.text = player2Score.ToString();
        Debug.Log("removeSugar() called! Score is now: " + player2Score);
    }


}
