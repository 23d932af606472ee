using UnityEngine;

public class CarEnter : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void CarFinishEnter()
	{
		// The name must match the Animator's bool parameter exactly; this only ever sets true.
		GetComponent<Animator>().SetBool("CarEntered", true);
	}
}
