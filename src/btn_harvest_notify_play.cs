/*
 * Queues a pop-in then idle-pulse animation whenever enabled; on disable, rewinds the pop-in and
 * shrinks the object to zero scale.
 */
using UnityEngine;

public class btn_harvest_notify_play : MonoBehaviour 
{
	void OnEnable()
	{
		// PlayQueued waits for running clips to finish, so the pulse starts after the pop-in.
		animation.PlayQueued("btn_harvest_notify@popIn");
		animation.PlayQueued("btn_harvest_notify@idlePulse");
	}
	void OnDisable()
	{
		animation.Rewind("btn_harvest_notify@popIn");
		gameObject.transform.localScale = new Vector3(0f,0f,1f);
	}
}
