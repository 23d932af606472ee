using UnityEngine;

/// <summary>
/// While GameManager spawns and is not paused, brings in a robber or, one time in three, a
/// bystander at a random spawn point every timeBetweenSpawns seconds.
/// </summary>
public class Spawner : MonoBehaviour {

	public GameObject robber;
	public GameObject innocent;
	public Transform[] spawnPoints;
	public float timeBetweenSpawns = 1.5f;

	private float timer = 0f;

	void Update () {
		if (!GameManager.Instance.StartSpawning || GameManager.Instance.Paused) {
			return;
		}
		timer += Time.deltaTime;
		if (timer >= timeBetweenSpawns) {
			timer = 0f;
			GameObject prefab = UnityEngine.Random.Range (0, 3) == 0 ? innocent : robber;
			Instantiate (prefab, spawnPoints[UnityEngine.Random.Range (0, spawnPoints.Length)].position, Quaternion.identity);
		}
	}
}
