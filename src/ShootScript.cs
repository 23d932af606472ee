/*
 * Fires the player's gun on each Fire1 press while the game is unpaused. It counts the bullet in
 * the game manager, may show an emoticon and play a shot sound, sets the Shoot animation flag,
 * turns toward the mouse cursor and launches a bullet from the scope with an impulse. ShootOver
 * clears the flag again.
 */
using System;
using UnityEngine;

public class ShootScript : MonoBehaviour
{
	private void Start()
	{
		this.playerAnimator = base.GetComponent<Animator>();
		this.playerAudioSource = base.GetComponent<AudioSource>();
	}

	private void Update()
	{
		if (Input.GetButtonDown("Fire1") && !GameManager.Instance.Paused)
		{
			this.ShootStart();
		}
	}

	private void ShootStart()
	{
		this.shoot = true;
		GameManager.Instance.sumBullet++;
		// Skips the emoticon while an earlier one is still alive, so at most one appears per 0.51
		// s.
		if (this.comicObj == null)
		{
			int emoticonIndex = UnityEngine.Random.Range(0, 2);
			this.comicObj = UnityEngine.Object.Instantiate(this.comicEmoticones[emoticonIndex], base.transform.position + new Vector3(1.5f, 0.5f, 0f), Quaternion.identity);
			UnityEngine.Object.Destroy(this.comicObj, 0.51f);
		}
		// Sound plays only when the stored AudioOn preference is exactly 1.
		if (PlayerPrefs.GetInt("AudioOn") == 1)
		{
			this.playerAudioSource.PlayOneShot(this.gunShot);
		}
		this.playerAnimator.SetBool("Shoot", this.shoot);
		float depth = Camera.main.transform.position.y - base.transform.position.y;
		Vector3 cursor = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, depth));
		Vector3 position = base.transform.position;
		float deltaX = cursor.x - position.x;
		float deltaY = cursor.y - position.y;
		float angle = Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg;
		// Subtracting 90 turns the sprite, which faces up, toward the cursor.
		base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle - 90f));
		GameObject shotBullet = UnityEngine.Object.Instantiate(this.bullet, this.scope.transform.position, Quaternion.Euler(0f, 0f, angle));
		// The direction is normalised, so bulletForce alone sets the speed, whatever the cursor
		// distance; the bullet is removed after 2 s.
		shotBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(deltaX, deltaY).normalized * this.bulletForce, ForceMode2D.Impulse);
		UnityEngine.Object.Destroy(shotBullet, 2f);
	}

	private void ShootOver()
	{
		this.shoot = false;
		this.playerAnimator.SetBool("Shoot", this.shoot);
	}

	private GameObject comicObj;

	public GameObject[] comicEmoticones;

	public float bulletForce;

	public AudioClip gunShot;

	public GameObject bullet;

	public GameObject scope;

	public bool shoot;

	private Animator playerAnimator;

	private AudioSource playerAudioSource;
}
