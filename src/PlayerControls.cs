/*
 * Drives the player from ControlFreak2 input each frame. The vertical axis moves forward and back
 * and the horizontal axis turns, both scaled by frame time. Keys E, R, T and Y each fire an attack
 * with its own trigger, particle effect, sound and cooldown timer. While layer 0 of the animator
 * is in an attack state, the matching hit collider is on and movement is frozen. Falling below y =
 * -5 sets GameManager.health to 0.
 */
using UnityEngine;
using ControlFreak2;
using ControlFreak2.Internal;

[RequireComponent (typeof (AudioSource))]
public class PlayerControls : MonoBehaviour
{
	public float speed = 10;
	public float rotationSpeed = 100;
	/// <summary>
	/// The field is static, so every PlayerControls shares it, and the last one to run Start sets
	/// it.
	/// </summary>
	private static Animator anim;

	/// <summary>
	/// These keep the Inspector speeds from Start, so movement can be restored after an attack sets
	/// it to zero.
	/// </summary>
	float updateSpeed;
	float updateRotationSpeed;

	AudioSource audio;
	AudioClip footSteps;
	AudioClip atk;

	GameObject[] attacking = new GameObject[4];

	float footstepsTime = 0.6f;
	/// <summary>
	/// Attacks 2 to 4 use this three-second cooldown, and attack 1 uses the half-second
	/// cooldownmain.
	/// </summary>
	float cooldown = 3f;
	float cooldownmain = 0.5f;
	/// <summary>
	/// timer[i] holds the seconds left before attack i + 1 can fire again; 0 means it is ready.
	/// </summary>
	float[] timer = new float[4];

	ParticleSystem effect_1;
	ParticleSystem effect_2;
	ParticleSystem effect_3;
	ParticleSystem effect_4;

	void Awake()
	{
		effect_1 = GameObject.Find("Player/Effects/Effect_1").GetComponent<ParticleSystem>();
		effect_2 = GameObject.Find("Player/Effects/Effect_2").GetComponent<ParticleSystem>();
		effect_3 = GameObject.Find("Player/Effects/Effect_3").GetComponent<ParticleSystem>();
		effect_4 = GameObject.Find("Player/Effects/Effect_4").GetComponent<ParticleSystem>();

		effect_1.Stop();
		effect_2.Stop();
		effect_3.Stop();
		effect_4.Stop();
	}

	void Start()
	{
		footSteps = Resources.Load("Sounds/Player/STEPS1") as AudioClip;
		atk = Resources.Load("Sounds/Player/attack") as AudioClip;
		audio = gameObject.GetComponent<AudioSource>();

		attacking[0] = GameObject.FindWithTag("attack_1");
		attacking[1] = GameObject.FindWithTag("attack_2");
		attacking[2] = GameObject.FindWithTag("attack_3");
		attacking[3] = GameObject.FindWithTag("attack_4");

		anim = GetComponent<Animator>();

		updateSpeed = speed;
		updateRotationSpeed = rotationSpeed;

		// The hit colliders start off, so nothing registers a hit until an attack state turns its
		// collider on.
		attacking[0].GetComponent<Collider>().enabled = false;
		attacking[1].GetComponent<Collider>().enabled = false;
		attacking[2].GetComponent<Collider>().enabled = false;
		attacking[3].GetComponent<Collider>().enabled = false;
	}

	void Update()
	{
		float move = CF2Input.GetAxis("Vertical") * speed;
		float directional = CF2Input.GetAxis("Horizontal") * rotationSpeed;

		directional *= Time.deltaTime;
		move *= Time.deltaTime;
		transform.Translate(0, 0, move);
		transform.Rotate(0, directional, 0);//rotation of character

		// Each timer counts down and is clamped to exactly 0, so the == 0 test below can pass. For
		// example, 0.5 with 0.3-second frames goes to 0.2, then to -0.1, which is clamped to 0.
		if(timer[0] > 0)
		{
			timer[0] -= Time.deltaTime;
		}

		if(timer[0] < 0)
		{
			timer[0] = 0;
		}

		if(timer[1] > 0)
		{
			timer[1] -= Time.deltaTime;
		}
			
		if(timer[1] < 0)
		{
			timer[1] = 0;
		}

		if(timer[2] > 0)
		{
			timer[2] -= Time.deltaTime;
		}
			
		if(timer[2] < 0)
		{
			timer[2] = 0;
		}

		if(timer[3] > 0)
		{
			timer[3] -= Time.deltaTime;
		}
			
		if(timer[3] < 0)
		{
			timer[3] = 0;
		}

		if (CF2Input.GetButtonDown("Jump"))
		{
			anim.SetTrigger("isJumping");
		}

		// These are the frame-scaled values, so while an attack holds speed at 0 the player shows
		// as idle even when input is held.
		if (move != 0 || directional != 0)
		{
			anim.SetBool("isRunning", true);
			anim.SetBool("isIdle", false);
		}
		else
		{
			anim.SetBool("isRunning", false);
			anim.SetBool("isIdle", true);
		}

		// Fires only on the key's first frame and only once its timer has run out. The timer is
		// then set, so repeated presses are ignored until it reaches 0 again.
		if(CF2Input.GetKeyDown(KeyCode.E) && timer[0] == 0)
		{
			speed = 0;
			rotationSpeed = 0;
			anim.SetTrigger("isAttacking_1");
			effect_1.Play();
			audio.PlayOneShot(atk);
			timer[0] = cooldownmain;
		}
		
		if(CF2Input.GetKeyDown(KeyCode.R) && timer[1] == 0)
		{
			speed = 0;
			rotationSpeed = 0;
			anim.SetTrigger("isAttacking_2");
			effect_2.Play();
			audio.PlayOneShot(atk);
			timer[1] = cooldown;
		}

		if(CF2Input.GetKeyDown(KeyCode.T) && timer[2] == 0)
		{
			speed = 0;
			rotationSpeed = 0;
			anim.SetTrigger("isAttacking_3");
			effect_3.Play();
			audio.PlayOneShot(atk);
			timer[2] = cooldown;
		}
		
		if(CF2Input.GetKeyDown(KeyCode.Y) && timer[3] == 0)
		{
			speed = 0;
			rotationSpeed = 0;
			anim.SetTrigger("isAttacking_4");
			effect_4.Play();
			audio.PlayOneShot(atk);
			timer[3] = cooldown;
		}

		// A hit collider is enabled only while base layer 0 is in its named attack state, so hits
		// count only during the swing. Speed comes back in the first check's else, and every attack
		// state holds the player still.
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Attack_1"))
		{
			attacking[0].GetComponent<Collider>().enabled = true;
			speed = 0;
			rotationSpeed = 0;
		}
		else
		{
			attacking[0].GetComponent<Collider>().enabled = false;
			speed = updateSpeed;
			rotationSpeed = updateRotationSpeed;
		}

		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Attack_2"))
		{
			attacking[1].GetComponent<Collider>().enabled = true;
			speed = 0;
			rotationSpeed = 0;
		}
		else
		{
			attacking[1].GetComponent<Collider>().enabled = false;
		}

		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Attack_3"))
		{
			attacking[2].GetComponent<Collider>().enabled = true;
			speed = 0;
			rotationSpeed = 0;
		}
		else
		{
			attacking[2].GetComponent<Collider>().enabled = false;
		}

		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Attack_4"))
		{
			attacking[3].GetComponent<Collider>().enabled = true;
			speed = 0;
			rotationSpeed = 0;
		}
		else
		{
			attacking[3].GetComponent<Collider>().enabled = false;
		}

		// Falling out of the level counts as death; GameManager handles health from there.
		if(gameObject.transform.position.y < -5)
		{
			GameManager.health = 0;
		}
	}

	void Footsteps()
	{
		// PlayOneShot layers the step over any sound already playing on the source instead of
		// replacing it.
		audio.PlayOneShot(footSteps);
	}

	/// <summary>
	/// Running and idle are cleared so the animator's death state is not competing with either.
	/// </summary>
	public void DeathAnim()
	{
		anim.SetBool("isRunning", false);
		anim.SetBool("isIdle", false);
		anim.SetBool("isDead", true);
	}
}
