/*
 * At start, spawns the player at a random spawn point and starts music at the saved volume.
 * ReSpawn moves the player and resets them. Update keeps background music in step with the game's
 * pause state.
 */
using UnityEngine;

public class GameMaster : MonoBehaviour {
	private GameObject _baseChar;
	public GameObject playerCharacterPref;
	public int PlayerRespawnTime;
	private BaseCharacter _globalBaseCharacter;
	private Vector3 _playerSpawnPosition;
	GameObject[] spawnPoints;
	public AudioClip[] music;
	AudioSource myAudio;
	bool paused;

	void Start() {
		spawnPoints = GameObject.FindGameObjectsWithTag("PlayerSpawnPoint");
		FirstSpawn();
		myAudio = audio;
		myAudio.ignoreListenerVolume = true;
		if (PlayerPrefs.HasKey("MusicVolume")) {
			// The stored volume runs from 0 to 100; for example, 40 becomes 0.4.
			myAudio.volume = PlayerPrefs.GetInt("MusicVolume")/100f;
		}
		else myAudio.volume = 1;
	}
	public void FirstSpawn() {
		_playerSpawnPosition = spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position;
		GameObject newChar = Instantiate(playerCharacterPref,_playerSpawnPosition,Quaternion.identity) as GameObject;
		newChar.name = "Player";
	}
	void Update() {
		// paused follows timeScale, so the music pauses at 0 and resumes once afterwards. A random
		// next track is picked only when playback has stopped while the game is running.
		if (Time.timeScale == 0) {paused = true; myAudio.Pause();}
		else if (paused) {paused = false; myAudio.Play();}
		if (!myAudio.isPlaying && !paused) {
			myAudio.clip = music[Random.Range(0, music.Length)];
			myAudio.Play();
		}
	}
	public void ReSpawn(GameObject player) {
		_playerSpawnPosition = spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position;
		player.transform.position = _playerSpawnPosition;
		// Respawn needs Health and TestWeapon components on the player to reset its state.
		Health plHealth = player.GetComponent<Health>();
		plHealth.ResetHealth();
		TestWeapon test = player.GetComponent<TestWeapon>();
		test.ResetWeapon();	
	}
}
