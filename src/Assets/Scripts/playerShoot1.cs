/*
 * Fires projectiles for the first player and keeps a sugar count shown in ScoreText. Update fires
 * on shootKey only while currentAmmo is above zero and reloads on reloadKey; spawnObject also
 * calls Reload when a chocolate hits this player. Each shot lowers both ammo and sugar by one and
 * each reload raises both by one.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerShoot1 : MonoBehaviour
{
    public GameObject projectilePrefab;
    public Transform shootPoint;
    public float shootForce = 10f;
    public float projectileLifetime = 2f;
    public KeyCode shootKey = KeyCode.C;
    public KeyCode reloadKey = KeyCode.T;
    public int maxAmmo = 3;
    public int currentAmmo = 1;
    /// <summary>
    /// From the starting values 1 and 1, a shot gives 0 and 0 and a reload gives 1 and 1 again.
    /// </summary>
    public int player1Score = 1;
    public Text ScoreText;

    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();   
    }

    void Update()
    {
        if (Input.GetKeyDown(shootKey))
        {
            if (currentAmmo > 0)
            {
                animator.SetTrigger("shoot");
                Shoot();
                currentAmmo--;
                Debug.Log("Ammo left: " + currentAmmo);
            }
            else
            {
                Debug.Log("No ammo! Press T to reload.");
            }
        }

        if (Input.GetKeyDown(reloadKey))
        {
            Reload();
        }
    }

    public void Shoot()
    {
        if (projectilePrefab != null && shootPoint != null)
        {
            removeSugar();                                                                        

            // Flip in playerMovement1 negates localScale.x, so its sign gives the facing: negative
            // fires left.
            float direction = transform.localScale.x > 0 ? 1f : -1f;

            GameObject projectile = Instantiate(projectilePrefab, shootPoint.position, projectilePrefab.transform.rotation);

            Rigidbody2D rb = projectile.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                rb.linearVelocity = new Vector2(direction * shootForce, 0f);
            }

            Vector3 projectileScale = projectile.transform.localScale;
            // The projectile's x scale takes the same sign so it faces its travel direction.
            projectileScale.x = Mathf.Abs(projectileScale.x) * direction;
            projectile.transform.localScale = projectileScale;

            // Destroy projectile after some time
            Destroy(projectile, projectileLifetime);
        }
    }

    public void Reload()
    {
        currentAmmo++;
        addSugar();
        Debug.Log("Reloaded! Ammo: " + currentAmmo);
    }

    public void addSugar()
    {
        player1Score++;
        ScoreText.text = player1Score.ToString();
    }

    /// <summary>
    /// ContextMenu lets this run from the component's menu in the Inspector.
    /// </summary>
    [ContextMenu("Decrease Sugar")]
    public void removeSugar()
    {
        player1Score--;
        ScoreText.text = player1Score.ToString();
        Debug.Log("removeSugar() called! Score is now: " + player1Score);
    }

}
