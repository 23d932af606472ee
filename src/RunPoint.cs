using UnityEngine;

/// <summary>
/// Trigger on a run point: a bystander that reaches it leaves the scene, and its OnDestroy counts
/// it as saved.
/// </summary>
public class RunPoint : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D collider) {
		if (collider.gameObject.tag == "Innocent") {
			Destroy (collider.gameObject);
		}
	}
}
