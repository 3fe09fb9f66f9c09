/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class ellezaWins : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
