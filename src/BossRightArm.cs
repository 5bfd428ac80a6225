using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One arm of the boss. It trails the boss, runs its part of three attacks in the fixed order 1, 2,
/// 3, and sinks and destroys itself once boss hp falls to half.
/// </summary>
public class BossRightArm : MonoBehaviour
{
	// References to the boss and its script
	public GameObject Boss; // Reference to the boss game object
	/// <summary>
	/// This is taken from Boss in Start. Update reads it every frame, so Boss must carry a
	/// BossSkeletron.
	/// </summary>
	BossSkeletron bossScript; // Reference to the boss's script file (i.e. not the game object, its script content)
	// References to the sprite's attached Rigidbody2D and Collider2D components
	Rigidbody2D rb2d;
	/// <summary>
	/// This collider is switched between trigger and solid. It is solid only while the hand should
	/// land on the ground.
	/// </summary>
	Collider2D col2d;
	// References to the player
	Player player;
	// Assign different numbers and values to the different spell phases
	public int RAtack1, RAtack2, RAtack3;
	// Variables that control which phase of spells is allowed to trigger
	int spellPhase;
	/// <summary>
	/// This stays true after the first descent starts, so Down is started only once.
	/// </summary>
	bool descending;
	// Variables that reference the particle effects that occur when the hand collides with the ground, the splash effect is only used during spell 3
	public GameObject Particle, Splash;

	// Bool that is responsible for control which particle effect is displayed
	bool boomOnce;

	/* 
	 * This script is responsible for most of the boss's spells.
	 * This particular script controls the following:
	 * 1. Instantiating particle effects.
	 * 2. Moving the right hand to different locations to trigger different spells.
	 * 3. Enabling the hand's Rigidbody2D when the hand requires it.
	 * 4. Disabling the hand's Rigidbody2D when the hand does not require movement.
	 * 5. Disable the hand's Collider2D after a certain point.
	 * 6. Enable the hand's Collider2D when it is required.
	 * 7. Destroy the hand object when the boss is below half health.
	 * 8. Perform damage against the player when the hand's collider collides with the player's collider.
	 */

	
	void Start ()
	{
		// Grabs the boss's script for boss properties and events like health and current spell effect
		bossScript = Boss.GetComponent<BossSkeletron>();
		// Gets the right hand's attached Rigidbody2D component to control gravity and collision effects
		rb2d = gameObject.GetComponent<Rigidbody2D>();
		// Gets the right hand's attached Collider2D component to control collision jitters
		col2d = gameObject.GetComponent<Collider2D>();
		// Allows the player's health to decrement when damaged
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		
	}
	
	/// <summary>
	/// The spellPhase counter only advances when the matching attack flag is seen. A later attack
	/// flag is therefore ignored until the earlier ones have run.
	/// </summary>
	void Update ()
	{
		// If the boss is not casting a spell and the hand is not falling employ the following
		if (bossScript.cast == false && descending == false)
		{
			// Mathf.Round rounds halves to even, so boss speeds up to 2.5 in size count as slow
			// and get the fixed 2 units/s. Above that the hand follows at 90% of the boss speed.
			// For example, a velcity.x of 6 gives 5.4 units/s.
			if (Mathf.Abs(Mathf.Round(Boss.GetComponent<BossSkeletron>().velcity.x)) <= 2)
			{
				// Move to a certain distance around the boss's current position per second
				transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x + 5, Boss.GetComponent<Transform>().position.y - 3), 2f * Time.deltaTime);
			}
			else
			{
				// Move to a certain distance around the boss's current position, keeping up with the boss's horizontal speed
				transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x + 5, Boss.GetComponent<Transform>().position.y - 3), (Mathf.Abs(Boss.GetComponent<BossSkeletron>().velcity.x * .9f)) * Time.deltaTime);
			}
			
		}

		// If the boss has cast his spell 1 and the right hand does as well and the spell phase is equal to 0 employ the following
		if (bossScript.atack1 == true && bossScript.rightArm == true && spellPhase == 0)
		{
			// Trigger the spell 1 coroutine
			StartCoroutine(Spell1());
			// Advance to the next spell phase
			spellPhase = 1;
		}
		// If the boss has cast his spell 2 and the right hand does as well and the spell phase is equal to 1 employ the following
		if (bossScript.atack2 == true && bossScript.rightArm == true && spellPhase == 1)
		{
			// Trigger the spell 2 coroutine
			StartCoroutine(Spell2());
			// Advance to the next spell phase
			spellPhase = 2;
		}
		// If the boss has cast his spell 3 and the right hand does as well and the spell phase is equal to 2 employ the following
		if (bossScript.atack3 == true && bossScript.rightArm == true && spellPhase == 2)
		{
			// Trigger the spell 3 coroutine
			StartCoroutine(Spell3());
			// Restart the spell phase sequence
			spellPhase = 0;
		}
		// If the boss's health is less than half and the boss is not casting a spell and the hand has not started descending employ the following
		if (bossScript.hp <= bossScript.maxHp / 2 && bossScript.cast == false && descending == false)
		{
			// Once the boss's health is below half, the hand is to travel lowered until it is out of sight, then the hand object is destroyed
			// Placing this coroutine in here, allows it to be triggered once, since most of the if statements within this Update get triggered
			// extremely quickly, that way, the one trigger cannnot be overrided by another if statement
			StartCoroutine(Down());
			// Mark the descent as started so it is only triggered once
			descending = true;
		}


		
	}


	// Coroutine that makes the right hand travel downwards until it is out of sight, once it is out of sight, the hand is then destroyed
	IEnumerator Down()
	{
		FindObjectOfType<AudioManager>().Play("Broke");
		// While the hand has not reached the -8 boundary employ the following
		while (transform.position.y != -8f)
		{
			// Move the hand downwards until it reaches the -8 boundary
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(transform.position.x, -8f), 5f * Time.deltaTime);
			// The loop can end on an exact float compare because MoveTowards returns the target
			// itself once the step covers the remaining distance. x is kept, so the hand only
			// sinks.
			yield return null;
		}
		// Wait for 2 seconds after the hand is out of sight
		yield return new WaitForSeconds(2f);
		// Then destroy the hand game object
		Destroy(gameObject);
		
	}
	
	// Coroutine controls the right hand's movements during the first spell
	IEnumerator Spell1()
	{
		// While the hand has not reached the first phase destination employ the following
		while (RAtack1 == 0)
		{
			// The yield comes before the move, so the first step happens on the frame after the
			// coroutine starts.
			yield return null;
			// Move to destination specified by a coordinate
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(2.5f, 2.5f), 7f * Time.deltaTime);
			// If the transform of the hand has reached the destination specified then employ the following
			if (transform.position.y == 2.5f)
			{
				// Enable the Rigidbody2D of the right hand to have it be affected by gravity
				rb2d.simulated = true;
				// Make the hand collider not a trigger so that it collides with the ground
				col2d.isTrigger = false;
				// Increment the current spell phase by one
				RAtack1 = 1;
				// Print a debug message in order for it to be easily tracked in the logs
				Debug.Log(1);

			}
		}
		// Make sure the current spell phase has been incremented by one
		yield return new WaitUntil(() => RAtack1 == 1);
		// Wait 1 second before moving towards the destination in horizontal coordinates
		yield return new WaitForSeconds(1);
		// While the hand has not reached the second spell phase destination employ the following
		while (RAtack1 == 1)
		{
			yield return null;
			// Move to destination specified by a coordinate, while keeping the Y coordinate consitent and moving along the X Coordinate
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(-20.8f, transform.position.y), 25f * Time.deltaTime);
			// If the transform of the hand has reached the destination specified then employ the following
			if (transform.position.x == -20.8f)
			{
				// Disable the Rigidbody2D of the right hand to stop it from traveling vertically
				rb2d.simulated = false;
				// Make the hand collider a trigger so that it no longer adds physical support when the hand is gone
				col2d.isTrigger = true;
				// Print a debug message in order for it to be easily tracked in the logs
				Debug.Log(2);
				// Increment the current spell phase by one
				RAtack1 = 2;


			}
		}
		// Make sure the current spell phase has been incremented by one
		yield return new WaitUntil(() => RAtack1 == 2);
		// While the hand has not reached the third spell phase destination employ the following
		while (RAtack1 == 2)
		{
			yield return null;
			// This is the same resting offset Update uses (x + 5, y - 3), so the follow movement
			// picks up smoothly afterwards.
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x + 5, Boss.GetComponent<Transform>().position.y - 3), 10f * Time.deltaTime);
			// The target is recomputed each frame, so the hand chases a moving boss. Using the
			// hand's own z means only x and y decide arrival. Vector3 == allows a tiny tolerance.
			if (transform.position == new Vector3(Boss.GetComponent<Transform>().position.x + 5, Boss.GetComponent<Transform>().position.y - 3, transform.position.z))
			{
				Debug.Log(3);
				// Restart the spell phase sequence to allow it to be looped whenever the spell is cast
				RAtack1 = 0;

			}
		}

		
	}
	
	// Coroutine controls the right hand's movements during the second spell
	IEnumerator Spell2()
	{
		while (RAtack2 == 0)
		{
			yield return null;
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(2.28f, 2.5f), 7f * Time.deltaTime);
			if (transform.position.y == 2.5f)
			{
				RAtack2 = 1;

			}
		}
		yield return new WaitUntil(() => RAtack2 == 1);
		// Holds this hand at its raised spot until bossScript.LeftScr.LAtack2 reaches 1, so it
		// drops only after that.
		yield return new WaitUntil(() => bossScript.LeftScr.LAtack2 == 1);
		// From here gravity takes the hand down and the solid collider lands it on the ground.
		// That landing is what OnCollisionEnter2D reacts to.
		rb2d.simulated = true;
		col2d.isTrigger = false;
		yield return new WaitForSeconds(1);
		while (RAtack2 == 1)
		{
			yield return null;
			// The sweep keeps whatever y the physics drop left the hand at.
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(-5.08f, transform.position.y), 25f * Time.deltaTime);
			if (transform.position.x == -5.08f)
			{
				rb2d.simulated = false;
				col2d.isTrigger = true;
				// Going straight to 0 leaves Spell2 ready for the next cast. Unlike Spell1, there
				// is no return trip to the boss.
				RAtack2 = 0;

			}
		}
	}
	
	/// <summary>
	/// Runs three hops. Each hop rises above the boss, falls under gravity, waits for the ground
	/// hit and pauses 0.8 s, then the hand returns beside the boss. RAtack3 counts the hops from 1
	/// to 3, and while it is above 0 each ground hit also spawns Splash.
	/// </summary>
	IEnumerator Spell3()
	{
		while (RAtack3 == 0)
		{
			yield return null;
			// The target x follows the boss every frame, but arrival is judged on y alone. The
			// hand can therefore still be moving sideways when it starts to drop.
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x + 1.1f, 6.15f), 7f * Time.deltaTime);
			if (transform.position.y == 6.15f)
			{
				rb2d.simulated = true;
				col2d.isTrigger = false;
				RAtack3 = 1;

			}
		}
		yield return new WaitUntil(() => RAtack3 == 1);
		// boomOnce turns true on the ground hit and stays true until Booms clears it 1.5 s later.
		// This wait therefore resumes only after a landing.
		yield return new WaitUntil(() => boomOnce == true);
		yield return new WaitForSeconds(.8f);
		// Physics is switched off before the lift so that gravity does not pull against
		// MoveTowards.
		rb2d.simulated = false;
		col2d.isTrigger = true;
		while (RAtack3 == 1)
		{
			yield return null;
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x + 1.1f, 6.15f), 10f * Time.deltaTime);
			if (transform.position.y == 6.15f)
			{
				rb2d.simulated = true;
				col2d.isTrigger = false;
				RAtack3 = 2;

			}
		}
		yield return new WaitUntil(() => RAtack3 == 2);
		yield return new WaitUntil(() => boomOnce == true);
		yield return new WaitForSeconds(.8f);
		rb2d.simulated = false;
		col2d.isTrigger = true;
		while (RAtack3 == 2)
		{
			yield return null;
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x + 1.1f, 6.15f), 10f * Time.deltaTime);
			if (transform.position.y == 6.15f)
			{
				rb2d.simulated = true;
				col2d.isTrigger = false;
				RAtack3 = 3;

			}
		}
		yield return new WaitUntil(() => RAtack3 == 3);
		yield return new WaitUntil(() => boomOnce == true);
		yield return new WaitForSeconds(.8f);
		rb2d.simulated = false;
		col2d.isTrigger = true;
		while (RAtack3 == 3)
		{
			yield return null;
			transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x + 5, Boss.GetComponent<Transform>().position.y - 3), 10f * Time.deltaTime);
			// Arrival is checked on x and y at the same resting offset as Update. Only reaching it
			// ends Spell3.
			if (transform.position == new Vector3(Boss.GetComponent<Transform>().position.x + 5, Boss.GetComponent<Transform>().position.y - 3, transform.position.z))
			{
				// Back to 0 so Spell3 can run again on the next cast.
				RAtack3 = 0;

			}
		}


	}

	// Method is responsible for damaging the player, instantiating particle effects, and play sounds
	void OnCollisionEnter2D(Collision2D coll)
	{
		// If the hand collides with the ground and the first particle effect has not occured employ the following
		if (coll.gameObject.CompareTag("Ground") && boomOnce == false)
		{
			// Play the ground impact sound through the AudioManager
			FindObjectOfType<AudioManager>().Play("Ground");
			// Trigger the Booms coroutine that displays the boom particle effects
			StartCoroutine(Booms());
			// If the third spell is in progress, employ the following
			if (RAtack3 > 0)
			{
				// Instantiate the Splash particle effect at specific coordinates in order to splash appropriately on the ground
				// When the hand falls during the floor hopping spell
				Instantiate(Splash, new Vector2(transform.position.x, transform.position.y - 1), Quaternion.identity);
			}
			// Mark the ground impact as handled until the Booms coroutine resets it
			boomOnce = true;
		}
		// If the hand collides with the player's collider then trigger the following
		if (coll.gameObject.CompareTag("Player"))
		{
			// Decrement the hp of the player by a specific number, I chose 4
			player.Damage(4);
		}
	}

	// Coroutine controls the post explosion particle effect that occurs when the hand hits the ground, not the splash effect
	IEnumerator Booms()
	{
		// Instantiate the particle effect at specific coordinates in order to appear appropriately on the ground
		Instantiate(Particle, new Vector2(transform.position.x, transform.position.y - 1.1f), Quaternion.identity);
		// Wait 1.5 seconds before allowing another explosion effect
		yield return new WaitForSeconds(1.5f);
		// Allow the effect to be triggered again
		boomOnce = false;


	}
	
}
