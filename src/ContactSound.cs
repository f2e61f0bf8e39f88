/*
 * Plays the assigned clip once through the object's audio source on every collision.
 */
using UnityEngine;

public class ContactSound : MonoBehaviour {
    public AudioClip sound;
    private AudioSource myAudio;
    
	// Use this for initialization
	void Awake()
	{
	    myAudio = audio;
	}

    void OnCollisionEnter()
    {
        myAudio.PlayOneShot(sound);
    }
}
