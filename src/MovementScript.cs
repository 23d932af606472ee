/*
 * Drives an enemy. At start it copies speed and shot delay from the game manager and picks a
 * random shoot point and a random stop radius. Then, on each unpaused frame, it walks toward that
 * point. Once within the radius it shows the shot sprite and emoticons, turns to face the player
 * and counts down. When the delay runs out it fires a single bullet at the player.
 */
using System;
using UnityEngine;

public class MovementScript : MonoBehaviour
{
	private void Start()
	{
		this.coolDownBeforeShoot = GameManager.Instance.TimeBeforeShoot;
		this.speed = GameManager.Instance.Speed;
		this.enemyAudioSource = base.GetComponent<AudioSource>();
		// Float Range is inclusive, so the stop radius lies between 0.1 and 0.8 units.
		this.stopDistance = UnityEngine.Random.Range(1f, 8f) / 10f;
		this.enemyAnimator = base.GetComponent<Animator>();
		this.player = GameObject.FindGameObjectWithTag("Player").transform;
		this.ShootPoints = GameManager.Instance.ShootPoints;
		// Integer Range excludes its upper bound, so four shoot points give an index from 0 to 3.
		this.shootPointNum = UnityEngine.Random.Range(0, this.ShootPoints.Length);
		this.target = this.ShootPoints[this.shootPointNum].transform;
	}

	private void Update()
	{
		if (!GameManager.Instance.Paused)
		{
			this.MoveTowardsTarget();
		}
	}

	private void MoveTowardsTarget()
	{
		Vector3 targetPosition = this.target.position;
		Vector3 currentPosition = base.transform.position;
		if (Vector3.Distance(currentPosition, targetPosition) > this.stopDistance)
		{
			if (this.comicObj != null)
			{
				UnityEngine.Object.Destroy(this.comicObj);
			}
			Vector3 direction = (targetPosition - currentPosition).normalized;
			// Using the travel direction as the up vector turns the sprite's top toward where it
			// is heading.
			base.transform.LookAt(base.transform.position + new Vector3(0f, 0f, 1f), direction);
			base.transform.Translate(direction.x * this.speed * Time.deltaTime, direction.y * this.speed * Time.deltaTime, direction.z * this.speed * Time.deltaTime, Space.World);
			return;
		}
		base.GetComponent<SpriteRenderer>().sprite = this.shotSprite;
		this.enemyAnimator.SetBool("stopped", true);
		// Shown when none is up; it is destroyed after 0.51 s, and a destroyed object tests null,
		// so a robber that stays stopped shows another.
		if (this.comicObj == null)
		{
			int emoticonIndex = UnityEngine.Random.Range(0, 4);
			// Points 0 and 1 put the emoticon to the right, points 2 and 3 to the left; any higher
			// index shows none.
			if (this.shootPointNum == 0 || this.shootPointNum == 1)
			{
				this.comicObj = UnityEngine.Object.Instantiate(this.comicEmoticones[emoticonIndex], base.transform.position + new Vector3(0.3f, 0.5f, 0f), Quaternion.identity);
				UnityEngine.Object.Destroy(this.comicObj, 0.51f);
			}
			else if (this.shootPointNum == 2 || this.shootPointNum == 3)
			{
				this.comicObj = UnityEngine.Object.Instantiate(this.comicEmoticones[emoticonIndex], base.transform.position + new Vector3(-0.3f, 0.5f, 0f), Quaternion.identity);
				UnityEngine.Object.Destroy(this.comicObj, 0.51f);
			}
		}
		// Minus 90 because the sprite faces up: with the player straight above, atan2 gives 90
		// degrees, so the angle is 0.
		float angle = Mathf.Atan2(this.player.transform.position.y - base.transform.position.y, this.player.transform.position.x - base.transform.position.x) * Mathf.Rad2Deg - 90f;
		base.transform.eulerAngles = new Vector3(0f, 0f, angle);
		this.coolDownBeforeShoot -= Time.deltaTime;
		// The shot flag limits each enemy to one bullet, however long it stays stopped.
		if (this.coolDownBeforeShoot < 0f && !this.shot)
		{
			this.shot = true;
			this.ShotPlayer(angle);
		}
	}

	private void ShotPlayer(float angle)
	{
		if (PlayerPrefs.GetInt("AudioOn") == 1)
		{
			this.enemyAudioSource.PlayOneShot(this.gunShot);
		}
		// Adding 90 back gives the bullet the raw atan2 heading along its flight.
		GameObject shotBullet = UnityEngine.Object.Instantiate(this.bullet, this.enemyScope.transform.position, Quaternion.Euler(0f, 0f, angle + 90f));
		float deltaX = this.player.transform.position.x - shotBullet.transform.position.x;
		float deltaY = this.player.transform.position.y - shotBullet.transform.position.y;
		// Aims from the bullet's spawn point with a fixed 15-unit impulse; the bullet is removed
		// after 2 s.
		shotBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(deltaX, deltaY).normalized * 15f, ForceMode2D.Impulse);
		UnityEngine.Object.Destroy(shotBullet, 2f);
	}

	private GameObject comicObj;

	public GameObject[] comicEmoticones;

	public AudioClip gunShot;

	private AudioSource enemyAudioSource;

	public Sprite shotSprite;

	public GameObject bullet;

	public GameObject enemyScope;

	private bool shot;

	private float coolDownBeforeShoot = 0.7f;

	public Transform player;

	public Transform target;

	private float speed;

	private GameObject[] ShootPoints;

	private int shootPointNum;

	private Animator enemyAnimator;

	private float stopDistance;
}
