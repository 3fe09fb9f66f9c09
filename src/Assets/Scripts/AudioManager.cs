/*
 * On Start, puts the background clip on the music source and plays it; musicSource must be
 * assigned in the Inspector.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [Header("-----------Audio Source-----------")]
    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource SFXSource;

    [Header ("----------------Audio Clip -----------")]
    public AudioClip background;

    public void Start()
    {
        musicSource.clip = background;
        musicSource.Play();
    }
}
