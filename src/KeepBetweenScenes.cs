/*
 * Keeps one object alive across scene loads that owns the music and sound-effect sources, plays
 * one-shot clips on request, turns on a police car object, counts replays and mutes audio to
 * follow the AudioOn preference. A static flag marks the first instance. Each later copy, created
 * when a scene loads again, sets gameIsStarted on every object tagged MusicPlayer and then
 * destroys itself, so only the first survives.
 */
using System;
using System.Collections;
using UnityEngine;

public class KeepBetweenScenes : MonoBehaviour
{
	private void Awake()
	{
		if (!KeepBetweenScenes.thisIsCreated)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			KeepBetweenScenes.thisIsCreated = true;
			this.gameIsStarted = false;
			return;
		}
		foreach (GameObject musicPlayer in GameObject.FindGameObjectsWithTag("MusicPlayer"))
		{
			musicPlayer.GetComponent<KeepBetweenScenes>().gameIsStarted = true;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Start()
	{
	}

	public void PlaySoundInnocentKill()
	{
		this.FXSource.PlayOneShot(this.AudioInnocentShoot);
	}

	public void PlayHighScore()
	{
		base.StartCoroutine(this.waitBeforPlay());
	}

	private IEnumerator waitBeforPlay()
	{
		yield return new WaitForSeconds(1f);
		this.FXSource.PlayOneShot(this.AudioWin);
	}

	public void ActivateCarPolice()
	{
		if (!this.PoliceCar.activeSelf)
		{
			this.PoliceCar.SetActive(true);
		}
	}

	public void PlaySoundDead()
	{
		this.FXSource.PlayOneShot(this.AudioPlayerKill);
	}

	private void OnLevelWasLoaded(int level)
	{
		if (level == 1)
		{
			// The counter starts at -1, so for example three loads of scene 1 leave it at 2.
			this.nbrReplay++;
		}
	}

	private void OnApplicationQuit()
	{
		GA.API.Design.NewEvent("nbr_replay_session", this.nbrReplay);
	}

	private void Update()
	{
		// The field starts at -1, which no stored value matches, so the first frame applies the
		// preference; after that, mute changes only when the stored value changes, and any value
		// other than 1 mutes.
		if (PlayerPrefs.GetInt("AudioOn") != this.AudioOn)
		{
			this.AudioOn = PlayerPrefs.GetInt("AudioOn");
			if (this.AudioOn == 1)
			{
				base.GetComponent<AudioSource>().mute = false;
				this.FXSource.mute = false;
				return;
			}
			base.GetComponent<AudioSource>().mute = true;
			this.FXSource.mute = true;
		}
	}

	private static bool thisIsCreated;

	public bool gameIsStarted;

	public AudioSource FXSource;

	public AudioClip AudioInnocentShoot;

	public AudioClip AudioWin;

	public AudioClip AudioPlayerKill;

	public GameObject PoliceCar;

	private int nbrReplay = -1;

	private static bool musicIsPlaying = true;

	private int AudioOn = -1;
}
