/*
 * On any trigger contact, with no tag check, splashes blood at this object, clears the field,
 * pauses the game, reports a death to the game manager and removes itself.
 */
using System;
using UnityEngine;

public class GameOver : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		UnityEngine.Object.Instantiate(this.bloodSplash, base.transform.position, Quaternion.identity);
		// Clears every enemy and innocent at once; Destroy takes effect at the end of the frame,
		// after the pause below.
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			UnityEngine.Object.Destroy(enemy);
		}
		foreach (GameObject innocent in GameObject.FindGameObjectsWithTag("Innocent"))
		{
			UnityEngine.Object.Destroy(innocent);
		}
		GameManager.Instance.PauseGame();
		GameManager.Instance.Death();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public GameObject bloodSplash;
}
