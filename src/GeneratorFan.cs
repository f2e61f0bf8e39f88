using UnityEngine;

public class GeneratorFan : MonoBehaviour
{
	public int RotationSpeed;

	Transform myTransform;
	
	// Use this for initialization
	void Start ()
	{	
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// deltaTime makes this degrees per second: 90 at 60fps turns 1.5 per frame.
		myTransform.Rotate(0 ,0 , RotationSpeed * Time.deltaTime);
	}
}
