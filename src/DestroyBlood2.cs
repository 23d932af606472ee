using UnityEngine;

public class DestroyBlood2 : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void DestroyThis()
	{
		// Destroys the entire GameObject, not just this component, after the current frame.
		Destroy (gameObject);
	}
}
