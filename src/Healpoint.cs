/*
 * Heals the player by a percentage of maximum health on touching the trigger, then waits HealDelay
 * seconds before it can heal again. FixedUpdate finds the player's Health when needed and sets the
 * ready flag from lastHeal, showing HealEffect only while ready. HealPlayer records lastHeal and
 * shows PlayerEffect, which follows the player for PlayerEffectDuration seconds.
 */
using UnityEngine;

public class Healpoint : MonoBehaviour
{
	public int RegenPercents;
	public float HealDelay;
	public GameObject HealEffect;
	public GameObject PlayerEffect;

	public float PlayerEffectDuration = 2.0f;

	private Health playerHealth;
	private float lastHeal;
	private bool isActive = true;

	void FixedUpdate()
	{
		if (!playerHealth)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player)
				playerHealth = player.GetComponent<Health>();
		}

		if (lastHeal + HealDelay < Time.time)
		{
			HealEffect.active = true;
			isActive = true;
		}
		else
		{
			HealEffect.active = false;
			isActive = false;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (!isActive)
			return;

		HealPlayer(other);
	}

	void OnTriggerStay(Collider other)
	{
		if (PlayerEffect.active && other.gameObject.tag == "Player")
		{
			if (lastHeal + PlayerEffectDuration < Time.time)
			{
				PlayerEffect.active = false;
			}
			else
			{
				PlayerEffect.transform.position = other.transform.position;
			}
		}

		if (!isActive)
			return;
		
		HealPlayer(other);
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			PlayerEffect.active = false;
		}
	}

	void HealPlayer(Collider param)
	{
		if (param.gameObject.tag == "Player")
		{			
			// Integer math: maxHealth 150 and RegenPercents 30 give 4500 / 100 = 45 health, and
			// AdjustCurrentHealth caps the result at maxHealth.
			playerHealth.AdjustCurrentHealth(playerHealth.maxHealth * RegenPercents / 100);
			lastHeal = Time.time;
			isActive = false;

			PlayerEffect.transform.position = param.transform.position;
			PlayerEffect.active = true;
		}
	}
}
