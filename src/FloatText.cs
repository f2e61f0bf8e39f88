using UnityEngine;

public class FloatText : MonoBehaviour {
    private Transform myTransform;
    private Vector3 dir;

	// Use this for initialization
	void Start()
	{
	    myTransform = transform;
        dir = new Vector3(Random.Range(-3.0f, 3.0f), Random.Range(0.5f, 2.0f), Random.Range(0.1f, 0.5f));
        // Faces the camera's direction only at spawn; later camera turns are not followed.
        myTransform.rotation = Camera.mainCamera.transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // Lerp from p to p+dir with t = deltaTime moves dir·deltaTime per frame, e.g. dir.y 2
	    // rises 2 units per second.
	    myTransform.position = Vector3.Lerp(myTransform.position, myTransform.position + dir, Time.deltaTime);
	}
}
