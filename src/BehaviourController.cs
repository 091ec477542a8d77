/*
 * Drives an animal's animator, forward speed, footstep sounds and energy use from its measured
 * velocity during play, and stops its sounds and animator in the message, pause, success and
 * failure states. OnEnable checks the references and starts a timer that drains energyMeter, and
 * Start copies stamina and speeds from the Animal. Update decides using the computedSpeed measured
 * at the end of the previous frame.
 */
using UnityEngine;

public class BehaviourController : MonoBehaviour 
{
	public CharacterController character;
	public MovementController movement;
	public Animator animator;
	public Animal animal;
	public float energyThreshold 		= 0.5f;
	public float energyTime 			= 2f;
	public float energyMeter;
	public float magicMeter;
	public float computedSpeed;
	public bool isWalking;
	public bool isRunning;
	public float walkingAnimMinClamp;
	public float walkingAnimMaxClamp;
	public float runningAnimMinClamp;
	public float runningAnimMaxClamp;
	
	private static int attackState 		= Animator.StringToHash("Base.Attack");

	void OnEnable()
	{
		if(!IsAnimalReady())
		{
			Debug.LogError("Animal is not setup properly");
			return;
		}
		
		// ConsumeEnergy first runs after energyTime seconds and then every energyTime seconds
		// until OnDisable cancels it; a failed readiness check starts no timer.
		InvokeRepeating("ConsumeEnergy", energyTime, energyTime);
	}
	
	void OnDisable()
	{
		CancelInvoke("ConsumeEnergy");
	}
	
	void Start()
	{
		energyMeter 				= animal.stamina;
		movement.forwardSpeed 		= animal.maxSpeed;
		// Backward speed is a quarter of forward, e.g. maxSpeed 4 gives 1.
		movement.backwardSpeed 		= animal.maxSpeed * 0.25f;
	}
	public void ResetAttackBehaviour()
	{
		if(animator.GetCurrentAnimatorStateInfo(0).nameHash == attackState)
		{
			animator.SetBool("isAttacking", false);
		}
		
	}
	void Update()
	{
		if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.GamePlay) {
			animator.enabled			= true;
			
			isWalking 					= computedSpeed > 0;
			// Running needs a speed above just under half maxWalkSpeed plus enough level energy,
			// e.g. maxWalkSpeed 6 gives a threshold of 2.99, so computedSpeed 3.0 counts as
			// running.
			isRunning 					= computedSpeed > (animal.maxWalkSpeed / 2f) - 0.01f && Singleton<LevelController>.Instance.hasEnoughEnergy();
			
			if(movement.IsRunMode)
			{
				// The check is passed maxWalkSpeed over twice maxSpeed, e.g. 6/(2*4) = 0.75; when
				// it passes, forward speed doubles and the run animation is forced whatever the
				// computed speed.
				if(movement.validateRunMode(animal.maxWalkSpeed/(animal.maxSpeed *2f))){
					
					movement.setForwardSpeed(animal.maxSpeed * 2);
					isRunning = true;
					animator.SetBool("isWalking", false);
					animator.SetBool("isRunning", true);
					
				} else {
					
					animator.SetBool("isWalking", isWalking);
					animator.SetBool("isRunning", isRunning);
				}
			}else{
				
				animator.SetBool("isWalking", isWalking);
				animator.SetBool("isRunning", isRunning);
				
			}
			
			// Only walking without running uses the walking clamp; running, and also standing
			// still, use the running range.
			if(isWalking && !isRunning)
			{
				animator.speed = Mathf.Clamp(computedSpeed, walkingAnimMinClamp, walkingAnimMaxClamp);
			}else{
				
				animator.speed = Mathf.Clamp(computedSpeed, runningAnimMinClamp, runningAnimMaxClamp);
			
			}
			
			
			if(character.velocity == Vector3.zero)
			{
				SoundManager.Instance.StopAllRunningSFX();
			}else{
				
				if(isRunning)
				{
					if(animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Run"))
					{
						
						movement.setForwardSpeed(animal.maxSpeed*2);
						Singleton<LevelController>.Instance.consumeEnergy();
						
						// Play Running Sound
						SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.FastRun, true, 1f);
					}
					
				}else{
					if(animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Walk"))
					{
						movement.setForwardSpeed(animal.maxSpeed);
						
						// Play walking sound
						SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.SlowWalk, true, 1f);
						
					}else if(animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle - 1"))
					{
						// From the idle state, forward speed becomes the gap between double
						// maxSpeed and maxWalkSpeed, e.g. |8 - 6| = 2.
						movement.setForwardSpeed(Mathf.Abs(animal.maxSpeed*2 - animal.maxWalkSpeed));
						
						// Play walking sound
						SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.SlowWalk, true, 1f);
					}
					
				}
			}
			
			
			// Rounds to one decimal, e.g. 2.46 gives Round(24.6) = 25, then 2.5; the value feeds
			// the next frame's checks.
			computedSpeed 				= Mathf.Round(character.velocity.magnitude * 10)/10;
			
		}else if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.GameMessage ||
		          Singleton<GameManager>.Instance.currentState == GameManager.GameState.GamePause ||
		          Singleton<GameManager>.Instance.currentState == GameManager.GameState.GameSuccess ||
		          Singleton<GameManager>.Instance.currentState == GameManager.GameState.GameFailure) {

			SoundManager.Instance.StopAllRunningSFX();
			animator.enabled = false;
		}
	}
	
	public void attack()
	{
		animator.SetBool("isWalking", false);
		animator.SetBool("isRunning", false);
		animator.SetBool("isAttacking", true);
	}
	
	/// <summary>
	/// Checks every reference rather than stopping at the first missing one, and assigns the
	/// scene's joystick to the movement controller; a missing joystick fails readiness only in the
	/// scene named Gameplay.
	/// </summary>
	public bool IsAnimalReady()
	{
		bool isReady = true;
		if(character == null)
		{
			isReady = false;
		}
		if(movement == null)
		{
			isReady = false;
		}
		if(animal == null)
		{
			isReady = false;
		}
		if(animator == null)
		{
			isReady = false;
		}
		if(movement != null)
		{
			movement.moveJoystick = GameObject.FindObjectOfType<JoystickController>();
			if(movement.moveJoystick == null)
			{
				if(Application.loadedLevelName == "Gameplay")
				{
					isReady = false;
				}
			}
		}
		return isReady;
	}
	
	public void TrainAnimalForMenu()
	{	
		character.enabled 			= false;
		movement.enabled 			= false;
	}
	
	public void TrainAnimalForWorld()
	{	
		character.enabled 			= true;
		movement.enabled 			= true;
	}
	
	public void ConsumeEnergy()
	{
		energyMeter 				-= energyThreshold;
		// Clamps at zero, e.g. 0.3 minus 0.5 gives 0, not -0.2.
		if(energyMeter<=0)
		{
			energyMeter 			= 0;
		}
	}
}
