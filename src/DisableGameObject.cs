using UnityEngine;

public class DisableGameObject : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
		// Runs once at scene start, switching off this object and every child.
		gameObject.SetActiveRecursively(false);
	}
}
