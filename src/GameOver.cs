using System;
using UnityEngine;

/// <summary>
/// Trigger on the player's hit area; any overlapping collider, such as an enemy bullet, ends the
/// round.
/// </summary>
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
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.bloodSplash, base.transform.position, Quaternion.identity);
		GameObject[] array = GameObject.FindGameObjectsWithTag("Enemy");
		int i = 0;
		int num = array.Length;
		while (i < num)
		{
			UnityEngine.Object.Destroy(array[i]);
			i++;
		}
		array = GameObject.FindGameObjectsWithTag("Innocent");
		int j = 0;
		int num2 = array.Length;
		while (j < num2)
		{
			UnityEngine.Object.Destroy(array[j]);
			j++;
		}
		// Pausing first makes each bystander's OnDestroy skip the saved count and event while the
		// scene is cleared.
		GameManager.Instance.PauseGame();
		GameManager.Instance.Death();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public GameObject bloodSplash;
}
