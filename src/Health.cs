/*
 * Tracks hit points for the player, mobs, generators and turrets, and handles death according to
 * the object's tag. Damage and healing change _curHealth and call Kill at zero. Kill either starts
 * the player's respawn countdown or reports to SpawnController and destroys the object. OnDestroy
 * then handles loot, money, statistics and death visuals, but only when killed was set. The
 * LastDamage and LastGenDamage wave numbers written here feed SpawnController's wave achievements.
 */
using UnityEngine;
using System.Collections;

public class Health : MonoBehaviour
{	
	public int maxHealth = 100;
	public int bonusHealthPerUp = 10;
	public int _curHealth = 100;

	public int killCost = 100;

	public AudioClip deathSound;
	public AudioClip damageSound;
	public int soundProbability = 50;
	private AudioSource myAudio;

	public GameObject regDoll;
	public GameObject deathEffect;

	/// <summary>
	/// Guards PlayerRespawn so that repeated Kill calls during the countdown start only one
	/// respawn; ResetHealth clears it.
	/// </summary>
	private bool dead;
	
	private int _bonusHealth;

	private LevelStatistic lvlStatClass;
	private GameMaster gm;

	/// <summary>
	/// Keeps a mob that reaches Kill more than once from lowering the spawn count twice.
	/// </summary>
	private bool decreasedMobCount;

	/// <summary>
	/// Set only by the two-argument ApplyDamage; OnDestroy pays money and drops loot only when it
	/// is true.
	/// </summary>
	private bool killedByPlayer;
	private GUIText money;

	public bool killed;

	private GUITexture bonusPic;
	private GUIText bonusText;
	
	void Start()
	{
		myAudio = audio;

		money = GameObject.FindGameObjectWithTag("MoneyText").GetComponent<GUIText>();

		if (tag == "Player")
		{
			//Получение бонуса к максимальному значению здоровья
			GameObject baseo = GameObject.Find("BaseChar");
			BaseCharacter bi = baseo.GetComponent<BaseCharacter>();
			this._bonusHealth = bi.GetPlayerStat("MaxHealth").BaseValue;

			GameObject g = GameObject.FindGameObjectWithTag("BonusButton");
			bonusPic = g.GetComponent<GUITexture>();
			bonusText = g.transform.Find("Text").GetComponent<GUIText>();
		}

		//Находим и сохраняем ссылку на наш класс статистики
		GameObject g2 = GameObject.Find("__LevelStatistic");
		if (g2)
		{
			lvlStatClass = g2.GetComponent<LevelStatistic>();
		}

		// Only the player gets a bonus, because _bonusHealth stays 0 for every other object: base
		// 100, stat 3 and bonusHealthPerUp 10 give 130. The floor keeps maxHealth positive, which
		// Healthbar divides by.
		maxHealth = maxHealth + this._bonusHealth * bonusHealthPerUp;
		if (maxHealth < 1)
			maxHealth = 1;

		_curHealth = maxHealth;
		dead = false;
		decreasedMobCount = false;
	}

	public void ApplyDamage(int damage)
	{
		// Integer Random.Range excludes its upper bound, so rolls run from 1 to 99; with
		// soundProbability 50 the sound plays on 49 of 99 rolls.
		if (myAudio && damageSound && Random.Range(1, 100) < soundProbability)
		{
			myAudio.PlayOneShot(damageSound);
		}

		if (tag == "Player" && lvlStatClass)
		{
			// Stores the wave number of the latest hit; SpawnController subtracts it from the
			// current wave for the no-damage achievements.
			lvlStatClass.GetLevelStat("LastDamage").BaseValue = lvlStatClass.GetLevelStat("CurrentWave").BaseValue;
		}
		else if (tag == "Generator" && lvlStatClass)
		{
			lvlStatClass.GetLevelStat("LastGenDamage").BaseValue = lvlStatClass.GetLevelStat("CurrentWave").BaseValue;
		}

		_curHealth = _curHealth - damage;
		if (_curHealth <= 0)
		{
			_curHealth = 0;
			Kill();
		}
	}

	/// <summary>
	/// Variant for hits whose source is known. Hits from the player alert a mob's MobAi, show a
	/// floating damage number while the target survives, and mark the kill as the player's so that
	/// OnDestroy pays out.
	/// </summary>
	public void ApplyDamage(int damage, bool isPlayer)
	{
		if (myAudio && damageSound && Random.Range(1, 100) < soundProbability)
		{
			myAudio.PlayOneShot(damageSound);
		}

		if (isPlayer && tag == "Mob")
		{
			MobAi i = gameObject.GetComponent<MobAi>();
			if (i)
				i.AttackPlayer();
		}

		if (tag == "Player" && lvlStatClass)
		{
			lvlStatClass.GetLevelStat("LastDamage").BaseValue = lvlStatClass.GetLevelStat("CurrentWave").BaseValue;
		}
		else if (tag == "Generator" && lvlStatClass)
		{
			lvlStatClass.GetLevelStat("LastGenDamage").BaseValue = lvlStatClass.GetLevelStat("CurrentWave").BaseValue;
		}

		_curHealth = _curHealth - damage;

		//Floating text
		if (isPlayer && _curHealth > 0)
		{
			GameObject g = Instantiate(Resources.Load("Effects/FloatText"), transform.position + transform.up * 3, Quaternion.identity) as GameObject;
			g.GetComponent<TextMesh>().text = damage.ToString();

			Destroy(g, 1.0f);
		}

		if (_curHealth <= 0)
		{
			_curHealth = 0;
			if (isPlayer)
				killedByPlayer = true;
			Kill();
		}
	}

	/// <summary>
	/// Positive values heal and negative ones damage. Kill runs before the cap, and the result ends
	/// within 0 to maxHealth; for example, 90 + 25 with maxHealth 100 ends at 100.
	/// </summary>
	public void AdjustCurrentHealth(int Value)
	{
		_curHealth += Value;

		//Floating text
		if (tag == "Player")
		{
			GameObject g = Instantiate(Resources.Load("Effects/FloatText"), transform.position, Quaternion.identity) as GameObject;
			TextMesh text = g.GetComponent<TextMesh>();
			text.text = "+" + Value;
			text.renderer.material.color = Color.green;
			
			Destroy(g, 2.0f);
		}

		if (_curHealth <= 0)
		{
			_curHealth = 0;
			Kill();
		}

		if (_curHealth > maxHealth)
		{
			_curHealth = maxHealth;
		}
	}

	public int CurrentHealth
	{
		get { return _curHealth; }
	}

	/// <summary>
	/// Public so that GameOver can kill turrets directly. Every tag except Player ends with the
	/// object destroyed, which runs OnDestroy with killed set.
	/// </summary>
	public void Kill()
	{
		killed = true;

		if (gameObject.tag == "Player")
		{
			PlayerRespawn();
		}
		else if (gameObject.tag == "Mob")
		{
			if (!decreasedMobCount)
			{
				GameObject gm = GameObject.Find("__GameMaster");
				SpawnController sc = gm.GetComponent<SpawnController>();
				sc.DecreaseMobsCount();
				decreasedMobCount = true;
			}
		}
		else if (gameObject.tag == "Generator")
		{
			// OnDestroy calls GameOver again for a generator; GameOver's gameFinished check stops
			// the statistics from being counted twice.
			GameObject gm = GameObject.Find("__GameMaster");
			SpawnController sc = gm.GetComponent<SpawnController>();
			sc.GameOver();
		}
		else if (gameObject.tag == "Turret" && lvlStatClass)
		{
			lvlStatClass.GetLevelStat("TurretsDead").BaseValue += 1;
		}

		if (gameObject.tag != "Player")
			Destroy(gameObject);
	}

	void OnDestroy()
	{
		// Objects removed without Kill, such as mobs cleared by ResetLevel, drop nothing and pay
		// nothing.
		if (!killed)
			return;

		if (killedByPlayer)
		{
			if (tag == "Mob")
			{
				// The roll runs from 1 to 99: 1–19 small heal pack, 20–24 large heal pack, 25–26
				// TNT, 27–49 ammo, 51–75 wrench, 76–79 mine, 80–81 turret. Rolls of 50 and 82–99
				// drop nothing.
				int bonusChance = Random.Range(1, 100);

				Vector3 bonusPos = transform.position;
				// Drop height is fixed at y = 16, wherever the mob died.
				bonusPos.y = 16;

				if (bonusChance < 20)
				{
					Instantiate(Resources.Load("Items/SmallHealPack"), bonusPos, Quaternion.identity);
				}
				else if (bonusChance >= 20 && bonusChance < 25)
				{
					Instantiate(Resources.Load("Items/LargeHealPack"), bonusPos, Quaternion.identity);
				}
				else if (bonusChance >= 25 && bonusChance < 27)
				{
					Instantiate(Resources.Load("Items/TNT"), bonusPos, Quaternion.identity);
				}
				else if (bonusChance >= 27 && bonusChance < 50)
				{
					Instantiate(Resources.Load("Items/AmmoBox"), bonusPos, Quaternion.identity);
				}
				else if (bonusChance >= 51 && bonusChance < 76)
				{
					Instantiate(Resources.Load("Items/Wrench"), bonusPos, Quaternion.identity);
				}
				else if (bonusChance >= 76 && bonusChance < 80)
				{
					Instantiate(Resources.Load("Items/MineBonus"), bonusPos, Quaternion.identity);
				}
				else if (bonusChance >= 80 && bonusChance < 82)
				{
					Instantiate(Resources.Load("Items/TurretBonus"), bonusPos, Quaternion.identity);
				}
			}

			//Обновление статы
			if (lvlStatClass)
			{
				lvlStatClass.GetLevelStat("EarnedMoney").BaseValue += killCost;
				if (money)
					money.text = "$" + lvlStatClass.GetLevelStat("EarnedMoney").BaseValue;

				lvlStatClass.GetLevelStat("KilledEnemy").BaseValue += 1;
				// Adds saved kills from earlier games to this level's kills, so 95 earlier kills
				// plus 5 now reach the 100-kill achievement.
				int s = lvlStatClass.GetGlobalStat("TotalKills").BaseValue + lvlStatClass.GetLevelStat("KilledEnemy").BaseValue;
				if (s >= 100 && !Achievements.Unlocked[5])
				{
					Achievements.Unlock(5);
				}
				if (s >= 1000 && !Achievements.Unlocked[6])
				{
					Achievements.Unlock(6);
				}
			}

			//Floating text
			GameObject g = Instantiate(Resources.Load("Effects/FloatText"), transform.position, Quaternion.identity) as GameObject;
			TextMesh text = g.GetComponent<TextMesh>();
			if (killCost >= 0)
				text.renderer.material.color = Color.green;
			else
				text.renderer.material.color = Color.red;
			text.text = "$" + killCost;

			Destroy(g, 2.0f);
		}

		if (tag == "Generator")
		{
			GameObject g = GameObject.Find("__GameMaster");
			SpawnController sc = g.GetComponent<SpawnController>();
			sc.GameOver();

			Camera cam = Camera.main;
			MenuAfterGame menu = cam.GetComponent<MenuAfterGame>();
			menu.Title = "Game Over";
			menu.enabled = true;
		}

		if (regDoll)
		{
			GameObject g = Instantiate(regDoll, transform.position, transform.rotation) as GameObject;
			// Copies the dead object's pose onto the ragdoll so that it starts where the body
			// stood.
			AdjustRegDoll(transform, g.transform);

			Destroy(g, 3.0f);
		}
		else
		{
			GameObject g = Instantiate(deathEffect ? deathEffect : Resources.Load("Effects/BloodyMess"), transform.position, Quaternion.identity) as GameObject;

			// This check is inclusive: rolls from 1 to soundProbability, out of 1 to 99, attach
			// the death sound.
			if (Random.Range(1, 100) <= soundProbability)
				g.audio.clip = deathSound;
		}
	}

	/// <summary>
	/// Matches dest children to source children by name, recursively; children with no counterpart
	/// of the same name keep the prefab pose.
	/// </summary>
	private void AdjustRegDoll(Transform source, Transform dest)
	{
		dest.position = source.position;
		dest.rotation = source.rotation;

		foreach (Transform part in dest)
		{
			Transform sourceTr = source.Find(part.name);
			if (sourceTr)
				AdjustRegDoll(sourceTr, part);
		}
	}

	private void PlayerRespawn()
	{
		if (dead)
			return;
		
		dead = true;

		//Сбрасывание бонуса
		ControlsData.CurBonus = 0;
		ControlsData.BonusCount = 0;
		bonusPic.enabled = false;
		bonusText.enabled = false;

		StartCoroutine(StartPlayerRespawn());
	}

	/// <summary>
	/// Counts down gm.PlayerRespawnTime seconds while controls are locked, renderers are hidden,
	/// the collider is a trigger and the layer is 0. Afterwards it calls GameMaster.ReSpawn and
	/// restores the renderers, the collider and layer 8.
	/// </summary>
	IEnumerator StartPlayerRespawn()
	{
		ControlsData.Locked = true;

		GameObject textObj = Instantiate(Resources.Load("Effects/MessageText"), Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 15)), Camera.mainCamera.transform.rotation) as GameObject;

		GameObject gmGO = GameObject.Find("__GameMaster");
		GameMaster gm = gmGO.GetComponent<GameMaster>();
		
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer cur in renderers)
		{
			cur.enabled = false;
		}
		gameObject.collider.isTrigger = true;
		gameObject.layer = 0;

		if (regDoll)
		{
			GameObject corpse = Instantiate(regDoll, transform.position, Quaternion.identity) as GameObject;
			AdjustRegDoll(transform.Find("Model"), corpse.transform);

			// Ragdoll physics runs for 3 seconds; then FreezeBody makes every rigidbody kinematic
			// so the corpse stays still until it is destroyed.
			StartCoroutine(FreezeBody(corpse));

			Destroy(corpse, gm.PlayerRespawnTime);
		}

		TextMesh text = textObj.GetComponent<TextMesh>();
		text.renderer.material.color = Color.red;

		for (int i = gm.PlayerRespawnTime; i > 0; i -= 1)
		{
			text.text = i.ToString();
			yield return new WaitForSeconds(1.0f);
		}

		Destroy(textObj);

		gm.ReSpawn(gameObject);
		
		foreach (Renderer cur in renderers)
		{
			cur.enabled = true;
		}
		gameObject.collider.isTrigger = false;
		gameObject.layer = 8;

		ControlsData.Locked = false;
	}

	/// <summary>
	/// Clears dead so that a later death can start another respawn.
	/// </summary>
	public void ResetHealth()
	{
		dead = false;
		_curHealth = maxHealth;
	}

	IEnumerator FreezeBody(GameObject body)
	{
		yield return new WaitForSeconds(3);
		
		Rigidbody[] bodys = body.GetComponentsInChildren<Rigidbody>();

		foreach (Rigidbody cur in bodys)
		{
			cur.isKinematic = true;
		}
	}
}
