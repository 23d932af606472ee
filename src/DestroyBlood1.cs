using UnityEngine;

public class DestroyBlood1 : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void DestroyThisBlood1()
	{
		// Removes this whole object and its children once the current frame ends.
		Destroy(gameObject);
	}
}
