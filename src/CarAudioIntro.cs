using UnityEngine;

public class CarAudioIntro : MonoBehaviour
{
	public AudioClip tireScreech;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Screeching()
	{
		// Needs an AudioSource on this object; the one-shot plays over any current sound.
		GetComponent<AudioSource>().PlayOneShot(tireScreech);
	}
}
