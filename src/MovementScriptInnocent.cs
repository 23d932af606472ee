/*
 * Drives an innocent. At start it picks, at even odds, a random run point or shoot point as its
 * target, plus a random stop radius, then walks toward it on each unpaused frame. Stopped at a
 * shoot point, it faces the player, shows emoticons and, once its run delay elapses, retargets a
 * random run point. Stopped at a run point, it only faces the player. If it is destroyed while the
 * game is not paused, it counts as saved.
 */
using System;
using UnityEngine;

public class MovementScriptInnocent : MonoBehaviour
{
	private void Start()
	{
		this.speed = GameManager.Instance.Speed;
		this.innocentAnimator = base.GetComponent<Animator>();
		this.player = GameObject.FindGameObjectWithTag("Player").transform;
		this.stopDistance = UnityEngine.Random.Range(1f, 8f) / 10f;
		this.ShootPoints = GameManager.Instance.ShootPoints;
		this.RunPoints = GameManager.Instance.RunPoints;
		// Range(0, 2) returns 0 or 1, so each choice has even odds.
		this.isRunPoint = (UnityEngine.Random.Range(0, 2) == 1);
		if (this.isRunPoint)
		{
			this.runPointNum = UnityEngine.Random.Range(0, this.RunPoints.Length);
			this.target = this.RunPoints[UnityEngine.Random.Range(0, this.RunPoints.Length)].transform;
		}
		else
		{
			this.runPointNum = UnityEngine.Random.Range(0, this.ShootPoints.Length);
			this.target = this.ShootPoints[UnityEngine.Random.Range(0, this.ShootPoints.Length)].transform;
		}
	}

	private void Update()
	{
		if (!GameManager.Instance.Paused)
		{
			this.MoveTowardsTarget();
		}
	}

	private void OnDestroy()
	{
		// Skips when no manager instance exists; the pause check keeps innocents destroyed while
		// the game is paused, as when a hit clears the field, from counting as saved.
		if (GameManager.Instance != null && !GameManager.Instance.Paused)
		{
			GA.API.Design.NewEvent("nbr_Innocent_Saved");
			GameManager.Instance.InnocentSaved();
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
			base.transform.LookAt(base.transform.position + new Vector3(0f, 0f, 1f), direction);
			base.transform.Translate(direction.x * this.speed * Time.deltaTime, direction.y * this.speed * Time.deltaTime, direction.z * this.speed * Time.deltaTime, Space.World);
			return;
		}
		this.innocentAnimator.SetBool("stopped", true);
		base.GetComponent<SpriteRenderer>().sprite = this.idleSprite;
		float angle = Mathf.Atan2(this.player.transform.position.y - base.transform.position.y, this.player.transform.position.x - base.transform.position.x) * Mathf.Rad2Deg - 90f;
		base.transform.eulerAngles = new Vector3(0f, 0f, angle);
		// The countdown runs only while stopped, so the 0.3 s default is time spent standing at
		// the point.
		this.coolDownBeforeRun -= Time.deltaTime;
		if (this.comicObj == null)
		{
			int emoticonIndex = UnityEngine.Random.Range(0, 4);
			if (!this.isRunPoint)
			{
				// Places the emoticon toward x 0: to the right of innocents left of it, to the
				// left of the others.
				if (base.transform.position.x < 0f)
				{
					this.comicObj = UnityEngine.Object.Instantiate(this.comicEmoticones[emoticonIndex], base.transform.position + new Vector3(0.3f, 0.4f, 0f), Quaternion.identity);
					UnityEngine.Object.Destroy(this.comicObj, 0.5f);
				}
				else
				{
					this.comicObj = UnityEngine.Object.Instantiate(this.comicEmoticones[emoticonIndex], base.transform.position + new Vector3(-0.3f, 0.4f, 0f), Quaternion.identity);
					UnityEngine.Object.Destroy(this.comicObj, 0.5f);
				}
			}
		}
		// Setting isRunPoint makes this a one-time switch; an innocent at a run point stays there.
		if (this.coolDownBeforeRun < 0f && !this.isRunPoint)
		{
			this.innocentAnimator.SetBool("stopped", false);
			this.runPointNum = UnityEngine.Random.Range(0, this.RunPoints.Length);
			this.target = this.RunPoints[this.runPointNum].transform;
			this.isRunPoint = true;
		}
	}

	private GameObject comicObj;

	public GameObject[] comicEmoticones;

	public Sprite idleSprite;

	public Transform player;

	public Transform target;

	private float speed;

	private GameObject[] RunPoints;

	private GameObject[] ShootPoints;

	private int runPointNum;

	public float coolDownBeforeRun = 0.3f;

	private float stopDistance;

	private Animator innocentAnimator;

	private bool isRunPoint;
}
