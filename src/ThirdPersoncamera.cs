using UnityEngine;

public class ThirdPersoncamera : MonoBehaviour
{
	public Transform player;
	public Vector3 lookOffset = new Vector3(0,1,0);
	public float distance = 5f;
	public float cameraSpeed = 8;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 lookPoint = player.position + lookOffset;
		transform.LookAt(lookPoint);
		// The camera only closes in along its facing, which LookAt has just aimed at the target.
		// It never backs away when nearer than distance.
		if(Vector3.Distance(transform.position, lookPoint) > distance)
		{
			transform.Translate(0,0,cameraSpeed * Time.deltaTime);
		}
	}
}
