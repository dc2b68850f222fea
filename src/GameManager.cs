using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static int health;
	public GameObject powerUp;
	public float levelTime = 60;

	PlayerControls player;
	UIManager ui;
	bool isOver;

	void Awake()
	{
		// health is static, so it would outlive a scene load without this reset.
		health = 100;
		player = GameObject.Find("Player").GetComponent<PlayerControls>();
		ui = GameObject.Find("GUI").GetComponent<UIManager>();
	}

	public void Spawn(int x, int y, int z)
	{
		GameObject spawned = Instantiate(powerUp);
		spawned.transform.position = new Vector3(x, y, z);
	}

	void Update()
	{
		// The level ends once, either by death or when levelTime runs out.
		if(isOver)
		{
			return;
		}

		if(health <= 0)
		{
			isOver = true;
			player.DeathAnim();
			ui.GameOver();
		}
		else
		{
			levelTime -= Time.deltaTime;
			if(levelTime <= 0)
			{
				isOver = true;
				ui.Win();
			}
		}
	}
}
