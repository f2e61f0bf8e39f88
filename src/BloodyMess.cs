/*
 * Plays the object's audio clip once and destroys the object when it finishes; with no clip, the
 * object is destroyed once it has no child named Blood.
 */
using UnityEngine;

public class BloodyMess : MonoBehaviour
{
    private AudioSource myAudio;
    private Transform blood;
    private bool played;

	private void Start()
	{
	    myAudio = audio;
	    blood = transform.Find("Blood");
	}

	private void Update()
	{
	    if (myAudio.clip)
	    {
	        if (!myAudio.isPlaying)
	        {
	            if (!played)
	            {
	                myAudio.Play();
	                played = true;
	            }
	            else
	                Destroy(gameObject);
	        }
	    }
	    else if (!blood)
	        Destroy(gameObject);
	}
}
