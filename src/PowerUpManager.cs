/*
 * Health pickup: when the Player touches it, it plays its sound, hides its model, adds 5 health
 * and asks GameManager to spawn.
 */
using UnityEngine;
using System.Collections;

public class PowerUpManager : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			GetComponent<AudioSource>().Play();
			gameObject.transform.GetChild(0).gameObject.SetActive(false);

			StartCoroutine(DelayDestroy());
			GameManager.health += 5;
			GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
			gm.Spawn(0, 0, 1);
			// The collider is turned off so further contact during the one-second wait before
			// Destroy cannot add health again.
			gameObject.GetComponent<Collider>().enabled = false;
		}
	}

	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(1f);
		Destroy (gameObject);
	}
}
