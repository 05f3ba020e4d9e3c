/*
 * Plays a sound clip through the AudioSource attached to the same object.
 */
using UnityEngine;

public class GameSound : MonoBehaviour
{
    public AudioClip[] clip;
    public int DRAW;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void play(int soundID)
    {
        // soundID must index into clip.
        GetComponent<AudioSource>().clip = clip[soundID];
        GetComponent<AudioSource>().Play();
    }
}
