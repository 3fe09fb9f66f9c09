/*
 * Counts hits on the second player and shows them as lost hearts: Projectile calls AddScore each
 * time it collides with the Player2 layer, and the third hit shows the win screen and freezes
 * time. RestartGame undoes the freeze and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HeartManager : MonoBehaviour
{
    public GameObject heart1;
    public GameObject heart2;
    public GameObject heart3;
    public GameObject ellezaWin;
    private int score;

    public void AddScore()
    {
        // Scores 1, 2 and 3 remove hearts one to three; a fourth or later hit matches no branch.
        score++;
        Debug.Log("Score: " + score);

        // Remove a heart based on score
        if (score == 1 && heart1 != null)
            Destroy(heart1);
        else if (score == 2 && heart2 != null)
            Destroy(heart2);
        else if (score == 3)
        {
            if (heart3 != null)
                Destroy(heart3);

            Debug.Log("Player1 wins!");

            // Show win screen
            if (ellezaWin != null)
                ellezaWin.SetActive(true);

            // Pause game (optional)
            Time.timeScale = 0;
        }
    }

    public void RestartGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
