using UnityEngine;

public class MessageText : MonoBehaviour
{
    private Transform myTransform;
    private Camera mainCamera;

	// Use this for initialization
	private void Start()
	{
        mainCamera = Camera.main;
	    myTransform = transform;
        Destroy(gameObject, 15);
	}
	
	// Update is called once per frame
	private void Update()
	{
        // Re-pinned each frame to screen centre, 15 units ahead of the camera, until destroyed
        // after 15 seconds.
        myTransform.position = mainCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 15));
	}
}
