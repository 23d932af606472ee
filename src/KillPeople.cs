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

	/// <summary>
	/// Attached to the player's bullet: a robber hit scores, a bystander hit ends the round.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Enemy")
		{
			GameManager.Instance.AddScore();
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.bloodSplash, collider.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(collider.gameObject);
			UnityEngine.Object.Destroy(base.gameObject);
			GA.API.Design.NewEvent("nbr_robber_Killed");
			return;
		}
		if (collider.gameObject.tag == "Innocent")
		{
			// Pause before destroying bystanders so their OnDestroy does not count them as saved.
			GameManager.Instance.PauseGame();
			GameManager.Instance.KilledInno();
			GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(this.bloodSplash, collider.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(collider.gameObject);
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
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public GameObject bloodSplash;
}
