/*
 * Reacts to what this object's trigger touches. An Enemy adds score, splashes blood, destroys both
 * objects and logs an analytics event. An Innocent pauses the game, reports the kill, splashes
 * blood and clears every enemy and innocent before this object destroys itself. Any other tag is
 * ignored.
 */
using System;
using UnityEngine;

public class KillPeople : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Enemy")
		{
			GameManager.Instance.AddScore();
			UnityEngine.Object.Instantiate(this.bloodSplash, collider.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(collider.gameObject);
			UnityEngine.Object.Destroy(base.gameObject);
			GA.API.Design.NewEvent("nbr_robber_Killed");
			return;
		}
		if (collider.gameObject.tag == "Innocent")
		{
			// Pausing first matters: an innocent's OnDestroy counts it as saved only while the
			// game is not paused.
			GameManager.Instance.PauseGame();
			GameManager.Instance.KilledInno();
			UnityEngine.Object.Instantiate(this.bloodSplash, collider.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(collider.gameObject);
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
			{
				UnityEngine.Object.Destroy(enemy);
			}
			foreach (GameObject innocent in GameObject.FindGameObjectsWithTag("Innocent"))
			{
				UnityEngine.Object.Destroy(innocent);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public GameObject bloodSplash;
}
