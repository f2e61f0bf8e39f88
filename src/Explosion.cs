using UnityEngine;

public class Explosion : MonoBehaviour
{
    private AudioSource myAudio;
    
	// Use this for initialization
	void Start()
	{
        myAudio = audio;
        myAudio.Play();
	}
	
	// Update is called once per frame
	void Update()
	{
        // Lifetime follows the sound: the object is removed the first frame its audio stops.
        if(!myAudio.isPlaying)
            Destroy(gameObject);
	}
}
