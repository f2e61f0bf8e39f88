/*
 * Runs waves of enemy spawns on a scaled clock and ends the level with a win or a loss. Update
 * advances timer and closes a wave once timer passes its TimeEnd. StartNextWave then waits for the
 * next TimeBegin, while Respawn fills the scene up to the wave's cap on a per-wave cooldown.
 * Health reports mob deaths through DecreaseMobsCount and generator loss through GameOver. Both
 * endings update LevelStatistic global counts and unlock achievements.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Per-wave settings. TimeBegin and TimeEnd are readings of the controller's shared timer, not
/// durations; MaxMobs 0 falls back to maxMobsOnScene.
/// </summary>
[System.Serializable]
public class Wave
{
	public GameObject[] CurrentWaveMobs;
	public float TimeBegin;
	public float TimeEnd;
	public float TimeRespawn;
	public float DeltaTime;
	public int MaxMobs;
	public string StartWaveMessage;
	public string EndWaveMessage;
}
	
public class SpawnController : MonoBehaviour
{
	public int MinFlashTime = 10;
	public int MaxFlashTime = 30;

	public int maxMobsOnScene;
	public Wave[] Waves;
	public Light Sun;

	private Transform[] spawnPoints;
	private int curWave;
	private int lastSpawnPoint;
	private int curMobsOnScene;
	private float curSpawnTime;
	private float timer;
	/// <summary>
	/// Multiplier on the wave clock. FinishCurWave sets it to 0, so timer stops until no counted
	/// mob remains; then Update sets it back to 1.
	/// </summary>
	private float timeMod;
	private bool spawnActive;
	private bool gameFinished;

	private LevelStatistic lvlStatClass;

	private AudioClip sparkles;
	private GameObject[] Doors;

	private Transform myTransform;
	private AudioClip loseGameSound;

	/// <summary>
	/// Stays 0 until wave 1 starts, which keeps Update from flashing before then.
	/// </summary>
	private float nextFlash;
	private bool isFlashing;

	public int CurWave		{get{return curWave;}}

	void Start()
	{
		loseGameSound = Resources.Load("Sounds/LoseGame") as AudioClip;
		sparkles = Resources.Load("Sounds/Sparkles") as AudioClip;

		curWave = 0;
		curSpawnTime = 0;
		timer = 0;
		lastSpawnPoint = 0;
		timeMod = 1;
		myTransform = transform;

		spawnActive = false;
		gameFinished = false;

		GameObject[] g = GameObject.FindGameObjectsWithTag("EnemySpawnPoint");
		spawnPoints = new Transform[g.Length];
		
		for (int i = 0; i < g.Length; i++)
		{
			spawnPoints[i] = g[i].transform;
		}
		
		//Находим и сохраняем ссылку на наш класс статистики
		GameObject g2 = GameObject.Find("__LevelStatistic");
		if (g2)
		{
			lvlStatClass = g2.GetComponent<LevelStatistic>();
		}

		if (lvlStatClass)
		{
			lvlStatClass.GetLevelStat("BeginTime").BaseValue = (int)Time.time;
		}
	}

	void Update()
	{
		if (!isFlashing && !gameFinished && Time.time >= nextFlash && nextFlash > 0)
		{
			// With the defaults the next flash comes 10–29 seconds later, because integer
			// Random.Range excludes MaxFlashTime.
			nextFlash = Time.time + Random.Range(MinFlashTime, MaxFlashTime);
			StartCoroutine(LightFlash());
		}

		//Сохранение ссылки на трансформ для быстрого доступа
		if (myTransform == null)
			myTransform = transform;

		// timer is never reset between waves, so every TimeBegin and TimeEnd is measured from
		// level start on this scaled clock.
		timer += Time.deltaTime * Time.timeScale * timeMod;

		if (curSpawnTime > 0)
			curSpawnTime -= Time.deltaTime * Time.timeScale  * timeMod;

		if (curSpawnTime < 0)
			curSpawnTime = 0;

		if (!gameFinished)
		{
			if (timer > Waves[curWave].TimeEnd && spawnActive)
			{
				FinishCurWave();
			}

			// Index 0 is never spawned from, since play starts when StartNextWave moves curWave to
			// 1. FinishGameWin sets gameFinished before its first yield, so later frames do not
			// start it again.
			if (!spawnActive && !gameFinished)
			{
				if (curWave + 1 == Waves.Length)
					StartCoroutine(FinishGameWin());
				else
					StartNextWave();
			}
			else
			{
				if (curSpawnTime == 0)
				{
					// Spawns at most one mob per frame, and only once the cooldown is exactly 0,
					// which the clamp above guarantees.
					if (curMobsOnScene < (Waves[curWave].MaxMobs == 0 ? maxMobsOnScene : Waves[curWave].MaxMobs))
						Respawn();
				}
			}
		}

		if (curMobsOnScene == 0 && timeMod == 0)
			timeMod = 1;
	}
	
	void FinishCurWave()
	{
		spawnActive = false;
		// Freezing the clock means the wait before the next wave counts only after the remaining
		// mobs are dead.
		timeMod = 0;

		GameObject g = Instantiate(Resources.Load("Effects/MessageText"), Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 15)), Camera.mainCamera.transform.rotation) as GameObject;
		TextMesh text = g.GetComponent<TextMesh>();
		text.renderer.material.color = Color.green;
		text.text = Waves[curWave].EndWaveMessage;

		Destroy(text, 3.0f);
	}

	void StartNextWave()
	{
		// Polled every frame while no wave is active; it returns until the shared timer reaches
		// the next wave's start.
		if (timer < Waves[curWave + 1].TimeBegin)
			return;
		
		spawnActive = true;
		timeMod = 1.0f;
		
		curWave += 1;

		// Reaching index 4 ends the game with the demo title instead of spawning.
		if (curWave == 4)
		{
			GameOver();
			MenuAfterGame menu = Camera.main.GetComponent<MenuAfterGame>();
			menu.Title = "DEMO VERSION. GAME STOPPED.";
			menu.enabled = true;
			return;
		}

		if (curWave == 1)
		{
			if (!isFlashing)
				StartCoroutine(LightFlash());
			nextFlash = Time.time + Random.Range(MinFlashTime, MaxFlashTime);

			// On the first wave each door is pushed open by physics with a sound; after 5 seconds
			// MakeKinematic freezes it and makes it a trigger.
			Doors = GameObject.FindGameObjectsWithTag("Door");

			foreach (GameObject cur in Doors)
			{
				cur.rigidbody.isKinematic = false;
				cur.rigidbody.AddForce(cur.transform.forward * 350);
				cur.audio.Play();
				StartCoroutine(MakeKinematic(cur, 5));
			}
		}

		//Выполнить обновление статы
		//И проверить выполнено ли достижение после 6 волн без урона
		if (lvlStatClass)
		{
			// Needs six waves with no turret destroyed; Health.Kill counts TurretsDead.
			if (curWave == 6 && !Achievements.Unlocked[8] && lvlStatClass.GetLevelStat("TurretsDead").BaseValue == 0)
			{
				Achievements.Unlock(8);
			}

			lvlStatClass.GetLevelStat("CurrentWave").BaseValue = curWave;

			// If the player was last hit in wave 2, arriving at wave 8 gives 8 - 2 = 6 and unlocks
			// it; the generator check works the same way.
			if (!Achievements.Unlocked[4] && curWave - lvlStatClass.GetLevelStat("LastDamage").BaseValue == 6)
			{
				Achievements.Unlock(4);
			}
			if (!Achievements.Unlocked[7] && curWave - lvlStatClass.GetLevelStat("LastGenDamage").BaseValue == 6)
			{
				Achievements.Unlock(7);
			}
		}

		GameObject g = Instantiate(Resources.Load("Effects/MessageText"), Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 15)), Camera.mainCamera.transform.rotation) as GameObject;
		TextMesh text = g.GetComponent<TextMesh>();
		text.renderer.material.color = Color.red;
		text.text = Waves[curWave].StartWaveMessage;

		Destroy(text, 3.0f);
	}

	void Respawn()
	{
		int mobIndex = Random.Range(0, Waves[curWave].CurrentWaveMobs.Length);

		int newIndex = 0;

		// Rerolls until the point differs from the previous one, unless only one point exists.
		do
		{
			newIndex = Random.Range(0, spawnPoints.Length);
		} while (lastSpawnPoint == newIndex && spawnPoints.Length > 1);
		
		lastSpawnPoint = newIndex;
		Instantiate(Waves[curWave].CurrentWaveMobs[mobIndex], spawnPoints[newIndex].position, spawnPoints[newIndex].rotation);
		// Float Random.Range is inclusive, so TimeRespawn 5 and DeltaTime 1 give a delay anywhere
		// from 4 to 6 seconds.
		curSpawnTime = Waves[curWave].TimeRespawn + Random.Range(-Waves[curWave].DeltaTime, Waves[curWave].DeltaTime);
		curMobsOnScene += 1;
	}

	IEnumerator FinishGameWin()
	{
		audio.mute = true;

		if (!gameFinished)
		{
			gameFinished = true;
		}
	
		// Waits until DecreaseMobsCount has reported every counted mob dead before the win
		// sequence.
		while (curMobsOnScene > 0)
		{
			yield return new WaitForSeconds(0.1f);
		}

		ControlsData.Locked = true;

		if (lvlStatClass)
		{
			if (!Achievements.Unlocked[9])
			{
				Achievements.Unlock(9);
			}

			//Обновление общей статистики (уровни выполнены)
			lvlStatClass.GetGlobalStat("TotalGamesFinished").BaseValue += 1;
			
			//Обновление общей статистики (количество мобов убито)
			lvlStatClass.GetGlobalStat("TotalKills").BaseValue += lvlStatClass.GetLevelStat("KilledEnemy").BaseValue;
			lvlStatClass.SaveGlobalStats();
			
			// The else chain unlocks at most one of achievements 0, 1 and 2 per finished game.
			if (!Achievements.Unlocked[0])
			{
				Achievements.Unlock(0);
			}
			else
			{
				if (!Achievements.Unlocked[1] && lvlStatClass.GetGlobalStat("TotalGamesFinished").BaseValue >= 50)
				{
					Achievements.Unlock(1);
				}
				else
				{
					if (!Achievements.Unlocked[2] && lvlStatClass.GetGlobalStat("TotalGamesFinished").BaseValue >= 200)
					{
						Achievements.Unlock(2);
					}
				}
			}
			
			//Обновление достижения "Меткий снайпер", выполняется только то одного раза
			if ((lvlStatClass.GetLevelStat("ShotsAccurate").BaseValue * 100)
			    / Mathf.Clamp(lvlStatClass.GetLevelStat("ShotsPerformed").BaseValue, 1, int.MaxValue) >= 95 && !Achievements.Unlocked[3])
			{
				// Clamp keeps the divisor at 1 or more; 190 accurate shots out of 200 give 19000 /
				// 200 = 95, which passes.
				Achievements.Unlock(3);
			}
		}

		GameObject WinGame = new GameObject("WinAnimation");
		WinGame.AddComponent<AudioSource>();
		WinGame.AddComponent<WinGameAnim>();

		gameFinished = true;
		timeMod = 0;
	}

	/// <summary>
	/// Entry point for a lost game, called by Health when a generator dies. It mutes audio, locks
	/// controls, kills every turret and plays the lose sound on a temporary object removed after 5
	/// seconds.
	/// </summary>
	public void GameOver()
	{
		audio.mute = true;
		ControlsData.Locked = true;

		GameObject[] sentries = GameObject.FindGameObjectsWithTag("Turret");
		foreach (GameObject cur in sentries)
		{
			cur.GetComponent<Health>().Kill();
		}

		GameObject g = new GameObject("SoundEffect");
		AudioSource s = g.AddComponent<AudioSource>();
		s.PlayOneShot(loseGameSound);
		Destroy(g, 5.0f);

		// gameFinished makes the statistics count once, even when GameOver is called again or
		// after a win.
		if (!gameFinished)
		{	
			if (lvlStatClass)
			{
				//Обновление общей статистики(уровни выполнены)
				lvlStatClass.GetGlobalStat("TotalGamesFinished").BaseValue += 1;
				
				//Обновление общей статистики (количество мобов убито)
				lvlStatClass.GetGlobalStat("TotalKills").BaseValue += lvlStatClass.GetLevelStat("KilledEnemy").BaseValue;
				lvlStatClass.SaveGlobalStats();

				//Обновление достижений общей статистики
				if (!Achievements.Unlocked[0])
				{
					Achievements.Unlock(0);
				}
				else
				{
					if (!Achievements.Unlocked[1] && lvlStatClass.GetGlobalStat("TotalGamesFinished").BaseValue >= 50)
					{
						Achievements.Unlock(1);
					}
					else
					{
						if (!Achievements.Unlocked[2] && lvlStatClass.GetGlobalStat("TotalGamesFinished").BaseValue >= 200)
						{
							Achievements.Unlock(2);
						}
					}
				}
				
				//Обновление достижения "Меткий снайпер", выполняется только то одного раза
				if ((lvlStatClass.GetLevelStat("ShotsAccurate").BaseValue * 100)
				    / Mathf.Clamp(lvlStatClass.GetLevelStat("ShotsPerformed").BaseValue, 1, int.MaxValue) >= 95 && !Achievements.Unlocked[3])
				{
					Achievements.Unlock(3);
				}
			}

			gameFinished = true;
		}
			
		timer = 0.0f;
		timeMod = 0.0f;
	}
	
	/// <summary>
	/// Never goes below 0, so extra reports have no effect.
	/// </summary>
	public void DecreaseMobsCount()
	{
		if (curMobsOnScene > 0)
			curMobsOnScene -= 1;
	}

	/// <summary>
	/// Removes every mob without Kill, so they give no loot or money, and restarts the wave clock
	/// from zero.
	/// </summary>
	public void ResetLevel()
	{	
		audio.mute = false;
		curWave = 0;
		GameObject[] g = GameObject.FindGameObjectsWithTag("Mob");
		for (byte i = 0; i < g.Length; i++)
			g[i].transform.position = Vector3.zero;
		for (byte i = 0; i < g.Length; i++)
			Destroy(g[i]);
		curMobsOnScene = 0;
		timeMod = 1.0f;
		timer = 0.0f;
		gameFinished = false;
	}

	/// <summary>
	/// Flickers Sun 10 to 29 times at intensity 0.1–0.5, each step lasting 0.1–0.3 seconds, then
	/// restores the original intensity; isFlashing stops runs from overlapping.
	/// </summary>
	IEnumerator LightFlash()
	{
		isFlashing = true;

		float startIntensity = Sun.intensity;
		int nMax = Random.Range(10, 30);
		GameObject obj = new GameObject("SoundEffect");
		AudioSource sparklesPlayer = obj.AddComponent<AudioSource>();
		sparklesPlayer.PlayOneShot(sparkles);

		for (int n = 0; n < nMax; n++)
		{
			Sun.intensity = Random.Range(0.1f, 0.5f);
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		}

		Destroy(obj);
		
		Sun.intensity = startIntensity;
		isFlashing = false;
	}

	IEnumerator MakeKinematic(GameObject body, int seconds)
	{
		yield return new WaitForSeconds(seconds);

		body.rigidbody.isKinematic = true;
		body.layer = 8;
		body.collider.isTrigger = true;
	}
}
