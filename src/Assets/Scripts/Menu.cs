/*
 * Holds the game at Time.timeScale 0 until StartGame, which makes every listed player body
 * Dynamic, resumes time and hides the menu.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public GameObject menuUI;

    public Rigidbody2D[] players;

    void Start()
    {
        Time.timeScale = 0f;
    }

    public void StartGame()
    {
        foreach(Rigidbody2D player in players)
        {
            player.bodyType = RigidbodyType2D.Dynamic;
        }
        Time.timeScale = 1f;
        menuUI.SetActive(false);
    }
}
