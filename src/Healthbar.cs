/*
 * Scales a bar's x size and its red-to-green color to the share of health left on the root's
 * Health. For example, a starting scale of 2 and maxHealth 100 give step 0.02, so 50 health draws
 * scale 1.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour
{
	private Health health;

	private Transform myTransform;
	private float step;
	
	void Start()
	{
		myTransform = transform;
		health = myTransform.root.GetComponent<Health>();
		step = myTransform.localScale.x / health.maxHealth;
	}
	
	void Update()
	{
		myTransform.localScale = new Vector3(step * health.CurrentHealth, myTransform.localScale.y, myTransform.localScale.z);
		myTransform.renderer.material.color = Color.Lerp(Color.red, Color.green, (float) health.CurrentHealth / (float) health.maxHealth);
	}
}
