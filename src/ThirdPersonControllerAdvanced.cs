using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
/// <summary>
/// Values are fixed at 0..4 and only assigned by name in the shown code; AnimateMovement picks
/// clips by comparing against them.
/// </summary>
public enum CharacterState {
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4,
}
 
/// <summary>
/// Start fetches the CharacterController and every frame calls Move on it, so the attribute keeps
/// the component present.
/// </summary>
[RequireComponent (typeof(CharacterController))]
public class ThirdPersonControllerAdvanced : MonoBehaviour {
	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip runAnimation;
	public AnimationClip jumpPoseAnimation;
	public AnimationClip diePoseAnimation;
	public AnimationClip PittyAnimationNew;
 
	public float walkMaxAnimationSpeed = 0.75f;
	public float trotMaxAnimationSpeed = 1.0f;
	public float runMaxAnimationSpeed = 1.0f;
	public float jumpAnimationSpeed = 1.15f;
	public float landAnimationSpeed = 1.0f;
	public float dieAnimationSpeed = 1.0f;
	public float pityAnimationSpeed = 1.0f;
 
 
	private Animation _animation;
 
	public CharacterState _characterState;
 
	private float lockCameraTimer = 0.0f;
    			private float verticalSpeed = 0.0f;
	private float moveSpeed = 0.0f;
 
	private CollisionFlags collisionFlags; 
 
	
	private bool jumping = false;
	private bool jumpingReachedApex = false;
 
	private bool movingBack = false;
	private bool isMoving = false;
	private float walkTimeStart = 0.0f;
					
	
 
	public float walkSpeed = 2.0f;
	public float trotSpeed = 4.0f;
	public float runSpeed = 8.0f;
 
	public float inAirControlAcceleration = 3.0f;
 
	public float jumpHeight = 0.5f;
 
	public float gravity = 20.0f;
 
	public float speedSmoothing = 10.0f;
	public float rotateSpeed = 500.0f;
	public float trotAfterSeconds = 3.0f;
 
	public bool canDieFromFalling = true;
	public bool canJump = true;
	public bool disableLowSpeedRotationControl = true;
 
	public float jumpTimeout = 0.05f;
 
	public Vector3 moveDirection = Vector3.zero;
	private float lastJumpButtonTime = -10.0f;
	private Vector3 inAirVelocity = Vector3.zero;
 
	public bool isControllable = true;
	
	/* 
	 * Needed variables for the character to shoot.
	 */
 	public GameObject FireProjecTile;
	public float FireBulletSpeed = 5.0f;
 
	public float FireVerticalCorrection = 1.35f;
 
	/*
	 * Create a joystick controller object to control 
	 * the rotation. Also create a controller object to
	 * control the movement of the character.
	 */
	private JoyStickController joyStick;
	private AAJoyStickController originalJoyStick;
 
 
	private bool isDied = false;
	private bool isAlreadyDead = false;
	private bool isDying = false;
 
	/*
	 * Character controller object to move the character.
	 */
	private CharacterController controller;
 
	/*
	 * Fading object to control inGame fadingController with
	 * 3 process fadeOut, fadeIn, FadeInAndOut
	 */
	private CameraFade currentFadeController;						
 
	private bool fadeToBlackAnimationCalled = false;
 
	private InGameMenuHandler currentInGameMenuHandler;
 
 
	public GameObject FireStartingProjectile;
	private float ExtraSpeedForGivenTime = 0;
	private float ExtraSpeedSettledTime = 0;
	/// <summary>
	/// True while the boost window that started at ExtraSpeedSettledTime has not yet elapsed, e.g.
	/// set at 10s for 5s gives true until 15s.
	/// </summary>
	private bool HasExtraSpeed { 
		get { 
			if(ExtraSpeedSettledTime+ExtraSpeedForGivenTime>Time.time){
				return true;
			}
			return false;
		}
	}
 
	private float defaultWalkSpeed;
	private float defaultTrotSpeed;
	private float defaultRunSpeed;
	private bool extraSpeedResetted = true;
 
 
	public EraSound eraSoundController;
	private bool CanPlaySoundEffects = true;
 
 
	private bool fireIsActive = false;
	private bool isPlayerInputAndCharacterControlBlocked = false;
	private bool isModelFallFromToHigh = false;
	private DeathTypeEnum deathType;
	private FootEffectController currentFootEffectController;
	private bool isPityAnimationPlaying = false;
 
	/*
	 *  Nose ut texture change
	 * 
	 */
	public Transform FirePivotPoint;
	public Texture FireNoseTexture;
	public Texture NormalNoseTexture;
	private float FireStartTime = 0.0f;
	public Transform CharacterRootObject;
	public Transform DisableRigidBodyOnLeather;
	public float CharacterRootAbsRotateXOnLeather = 25f;
	public string TagAddCharacterRootRotation = string.Empty;
	// extra code for rotation add
 
	public Vector3 CharacterControllerVelocity = Vector3.zero;
	public Vector3 targetDirection;
	private float lastControllerColliderHitTime;
	private float lastPityActivationTime;
	
	/// <summary>
	/// Start this instance
	/// </summary>
	void Start() {		
 
		GameObject go = GameObject.FindGameObjectWithTag("DynamicJoyStick");
		if(go != null){
			originalJoyStick = go.GetComponent(typeof(AAJoyStickController)) as AAJoyStickController;
		}
 
		// The base speeds are kept here because Update doubles the public speeds during a boost
		// and must restore these values afterwards.
		defaultWalkSpeed = walkSpeed;
		defaultTrotSpeed = trotSpeed;
		defaultRunSpeed = runSpeed;
 
 
		joyStick = (JoyStickController)gameObject.GetComponent("JoyStickController");
 
		// Initialize the character controller
		controller = (CharacterController)GetComponent(typeof(CharacterController));
 
		/// Fading controller must be attached to MainCamera
		currentFadeController = (CameraFade)Camera.main.GetComponent(typeof(CameraFade)); 
 
		/// InGameMenu handler must be attached to MainCamera
		currentInGameMenuHandler = (InGameMenuHandler)Camera.main.GetComponent(typeof(InGameMenuHandler));	
 
		//Initialize the audio source compination of the character
		eraSoundController = (EraSound)GetComponent(typeof(EraSound));
 
		//Set the moveDirection of the character to the direction it is current facing.
		moveDirection = transform.TransformDirection(Vector3.forward);						
 
		//Set the innital animation to use this.animation
		_animation = (Animation)GetComponent(typeof(Animation));
 
		//Check for animations, they are required to move correctlty.
		if(!_animation){
			Debug.Log("The character you would like to control doesn't have animations. Moving her might look weird.");
		}
 
		//Check if the animation for idle is found, if not this script wont work
		if(!idleAnimation) {
			// Any missing required clip sets _animation to null, which turns off every animation
			// call guarded by _animation in this class.
			_animation = null;
			Debug.Log("No idle animation found. Turning off animations.");
		}
 
		//Check if the walk animation is found, if not this script wont work
		if(!walkAnimation) {
			_animation = null;
			Debug.Log("No walk animation found. Turning off animations.");
		}
 
		//Check if the run animation is found, if not this script wont work
		if(!runAnimation) {
			_animation = null;
			Debug.Log("No run animation found. Turning off animations.");
		}
 
		if(!jumpPoseAnimation && canJump) {
			_animation = null;
			Debug.Log("No jump animation found and the character has canJump enabled. Turning off animations.");
		}
		if(!diePoseAnimation){
			_animation = null;
			Debug.Log("No die animation found. Turning off animations.");
		}
 
		if(!PittyAnimationNew){
			_animation = null;
			Debug.Log("No pitty animation found. Turning off animations.");
		}
 
		// Read only once here, so changing the sound setting later has no effect until the next
		// Start.
		CanPlaySoundEffects = SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled);
 
 
		currentFootEffectController = GetComponentInChildren<FootEffectController>();
	}
 
	/// <summary>
	/// Update this instance
	/// </summary>
	void Update() {
 
		// While blocked, nothing runs at all: no gravity, boost expiry, death handling or
		// movement.
		if(isPlayerInputAndCharacterControlBlocked){
			return;
		}
 
		// The boost doubles the base speeds rather than the current ones, so repeated frames never
		// compound it.
		if(ExtraSpeedSettledTime+ExtraSpeedForGivenTime>Time.time){
			walkSpeed = defaultWalkSpeed*2;
			trotSpeed = defaultTrotSpeed*2;
			runSpeed  = defaultRunSpeed*2;
		}
		else if(!extraSpeedResetted){
			walkSpeed = defaultWalkSpeed;
			trotSpeed = defaultTrotSpeed;
			runSpeed  = defaultRunSpeed;
			GetComponent<TrailRenderer>().enabled = false;
			currentFootEffectController.SetFootControllerStatus(false);
			extraSpeedResetted = true;
		}
 
 
		//Check if the character is dead, if the character is then we 
		//will play it's death animation and fade the scene to black
		if(isAlreadyDead){
			if(!fadeToBlackAnimationCalled){
				currentFadeController.fadeToBlack();
				currentFadeController.setReloadCurrentLevelOnBlackFadeFinished();
				fadeToBlackAnimationCalled = true;
			}
			return;
		} 	
 
		// die() runs every frame until WaitThenSetDied sets isAlreadyDead; isDying starts its
		// coroutine once.
		if(isDied) {
			die();
			return;
		}
 
 
		//If the character cant be controlled we reset the input so he doesn't continue to move.
		if(!isControllable){
			Input.ResetInputAxes();
		}
 
		bool isJumpPadPressed=false;
		if(joyStick!=null){
			isJumpPadPressed	= joyStick.getIsJump();
		}
 
		if (joyStick!=null){
			// Only the press time is stored here; ApplyJumping jumps if grounded within
			// jumpTimeout of it, so a press just before landing still counts.
			if (Input.GetButtonDown ("Jump") || isJumpPadPressed)
			{
				lastJumpButtonTime = Time.time;
				if(SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.XMAS){
					AchievementController.Instance.ReportJump();
					if(!AchievementController.Instance.HasJumped){
						AchievementController.Instance.HasJumped = true;
					}
				}
			}
		}
 
 
		//Update the moveDirection if the character can be controlled.
		if(isControllable)
		{
			UpdateSmoothedMovementDirection();
		}
 
		//Finally we apply gravvity and jump to the character
		ApplyGravity ();
 
		ApplyJumping ();
 
		ApplyShooting();
 
		// Calculate actual motion
		Vector3 movement = moveDirection * moveSpeed + new Vector3 (0, verticalSpeed, 0) + inAirVelocity;
		movement *= Time.deltaTime;
 
 
		//this code continues moving character, because body is still falling while character is banged with head
		if(isPityAnimationPlaying){
			movement = new Vector3 (0, verticalSpeed, 0);
			movement *= Time.deltaTime;
		}	
 
		// Move the controller thirdPersonAnimations					
		if(isControllable){
			collisionFlags = controller.Move(movement);
 
			//Animate plays the idle, walk, run idel animations based on velocity of character
			AnimateMovement(controller);
 
			//We check if the charcter has controll and rotate the character
			Vector3 displacement = movement;
			displacement.y = 0;
			// The small threshold avoids LookRotation on a near-zero vector when the character
			// stands still.
			if (displacement.sqrMagnitude > 0.0001f) {
				transform.rotation = Quaternion.LookRotation(displacement);
			}
		}
		else if(isPityAnimationPlaying){
			controller.Move(movement);
		}
 
		//Check if the chracter is grounded and if he is jumping then we play the
		//land animation.
		if (IsGrounded ()) {
			// Landing clears air velocity and ends the jump; DidLand is sent only on the first
			// grounded frame after a jump.
			inAirVelocity = Vector3.zero;
			if (jumping) {
				jumping = false;
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
				currentFootEffectController.RunLandedEffect();
			}
		}
		}
 
	/// <summary>
	/// Play the die animation if the chracer has no lives left.
	/// </summary>
	void die() {
 
		//Crossfade to the die animation.
 
		if(_animation && !isAlreadyDead && !isDying) {
			isDying = true;
			_animation.CrossFade(diePoseAnimation.name);
 
			// The dead state and menu are delayed by the clip length so the whole death animation
			// plays first.
			StartCoroutine(WaitThenSetDied(base.animation[diePoseAnimation.name].length));
		}
		else if(!_animation && !isDying) {
			// Without animations there is no clip to wait for.
			isDying = true;
			StartCoroutine(WaitThenSetDied(0));
		}
	}
 
	/// <summary>
	/// Times the set died.
	/// </summary>
	/// <param name="time">Time.</param>
	IEnumerator WaitThenSetDied(float time)
	{
		yield return new WaitForSeconds(time);
		isAlreadyDead = true;			
		// verticalSpeed is no longer updated after death, so a fatal fall hands over its landing speed.
		currentInGameMenuHandler.setDied(deathType, verticalSpeed);
	}
 
	void OnTriggerExit(Collider other){
		// Entering a trigger with the configured tag tilts the root by the set angle and this
		// undoes it on exit, so both must use the same angle.
		if(CharacterRootObject!=null && other.tag == TagAddCharacterRootRotation){					
			CharacterRootObject.transform.Rotate(new Vector3(1,0,0),-1 * CharacterRootAbsRotateXOnLeather);	
 
			if(DisableRigidBodyOnLeather.rigidbody != null){
				DisableRigidBodyOnLeather.rigidbody.isKinematic = false;
			}
 
		}
	}
	void OnTriggerEnter(Collider other){
 
		if(CharacterRootObject!=null && other.tag == TagAddCharacterRootRotation){
 
			CharacterControllerVelocity = controller.velocity;
 
			CharacterRootObject.transform.Rotate(new Vector3(1,0,0),CharacterRootAbsRotateXOnLeather);
			if(DisableRigidBodyOnLeather.rigidbody != null){
				DisableRigidBodyOnLeather.rigidbody.isKinematic = true;
 
			}
 
		}
 
		FallingCollisionAudio playableAudio = null;
		if(other.transform.parent != null){				
			playableAudio = other.transform.parent.GetComponent(typeof(FallingCollisionAudio)) as FallingCollisionAudio;
		}
 
		//if this object hits a new rigidbody munting platform, we have to exclude is from death
		if(other.tag == "Respawn" && playableAudio!=null){			
			Debug.Log("Falling Object:"+playableAudio);
			if(other.transform.parent.rigidbody.velocity.magnitude > 1.5f){
				deathType = DeathTypeEnum.FallingObject;
				isDied = true;
			}
		}else if(other.tag == "Respawn"){ //this is the lava
			Debug.Log("Respawn");
			deathType = DeathTypeEnum.Lava;
			isDied = true;
		}
	}
 
	/// <summary>
	/// Updates the smoothed movement direction.
	/// </summary>
	void UpdateSmoothedMovementDirection() {
 
		if(!isControllable){
			return;
		}
 
		Transform cameraTransform = Camera.main.transform;
 
		//Store the direction the camera is pointing
		Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
		forward.y = 0;
		forward = forward.normalized;
 
		// Perpendicular to forward in the horizontal plane, so right depends only on camera yaw.
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
 
		//Store the input for Vertical and Horizontl input.
		float v = Input.GetAxisRaw("Vertical");
		float h = Input.GetAxisRaw("Horizontal");
 
		float valueV = 0;
		float valueH = 0;
		if(originalJoyStick!=null){
			valueV = originalJoyStick.outputXY.y;
			valueH = originalJoyStick.outputXY.x;		
		}
 
		// Joystick input takes priority and keyboard axes are used only when the stick reports
		// exactly zero on that axis.
		if(valueV == 0)
			valueV = v;
 
		if(valueH == 0)
			valueH = h;
 
		if(valueV < 0){
			movingBack = true;
		}else{
			movingBack = false;
		}
 
		//Set a boolean for is isMoving and walkTimeStart is not isMoving		
		bool wasMoving = isMoving;
		isMoving = Mathf.Abs (valueH) > 0.1f || Mathf.Abs (valueV) > 0.1f;
 
		//Calculate move direction based on input 
		targetDirection = valueH * right + valueV * forward;
 
		//Increment the lockCameraTimer
		lockCameraTimer += Time.deltaTime;
		// The camera lock timer restarts whenever the character starts or stops moving, so it
		// measures time in the current state.
		if(isMoving != wasMoving){
			lockCameraTimer = 0.0f;
		}
 
		//Rotate the character if targetDirection is above zero.		
		if (targetDirection != Vector3.zero)
		{			
						
			// With this flag on, direction always turns gradually at rotateSpeed degrees per
			// second, e.g. 500 deg/s at 60 fps gives about 8.3 degrees per frame.
			if(disableLowSpeedRotationControl){				
				//Slereps the difference between targetDirection and character movement.
				moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);				
				moveDirection = moveDirection.normalized;
			}else if(moveSpeed < walkSpeed*0.2){
				//The character can still move a little bit while he is turning, 
				//this will give a more realistic feeling.
				moveDirection = targetDirection.normalized;			
			}else{
				//Slereps the difference between targetDirection and character movement.
				moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);				
				moveDirection = moveDirection.normalized;
			}
		}
 
		//Smoothly accelarate the charcter.
 
		float smoothing = speedSmoothing * Time.deltaTime;
		// Input magnitude from 0 upward scales the chosen speed, so a half-pushed stick gives half
		// speed.
		float targetSpeed = targetDirection.magnitude;
 
 
			_characterState = CharacterState.Idle;
			
			// Pick speed modifier
			if(Input.GetKey (KeyCode.LeftShift) ||  Input.GetKey (KeyCode.RightShift)){
				targetSpeed *= runSpeed;
				_characterState = CharacterState.Running;
			}			
			else if(Time.time - trotAfterSeconds > walkTimeStart){
				targetSpeed *= trotSpeed;
				_characterState = CharacterState.Trotting;
			}
			else{
				targetSpeed *= walkSpeed;
				_characterState = CharacterState.Walking;
			}			
 
 
			// During a boost the run animation is used whatever the speed picked above.
			if(HasExtraSpeed){
				_characterState = CharacterState.Running;
			}
			// A jump keeps its state, set in DidJump, until DidLand.
			if(jumping){
				_characterState = CharacterState.Jumping;
			}
 
 
			// Lerp the speed of the character.
		if(moveSpeed <= 0.1 && targetSpeed < moveSpeed){
			moveSpeed = 0;
		}else{
				moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, smoothing);
		}
 
 
 
		// While slower than 30% of walk speed the trot timer keeps restarting, so trotting needs
		// sustained movement.
		if(moveSpeed < walkSpeed * 0.3f){
			walkTimeStart = Time.time;
		}
	}
 
 
	///<summary>
	///Apply gravity and make sure character is grounded Save mode to prevent errors.
	///</summary>
	void ApplyGravity (){
 
		if (isControllable){
			// The apex is flagged once vertical speed falls to 0.1 or below during a jump.
			if (jumping && !jumpingReachedApex && verticalSpeed <= 0.1) {
				jumpingReachedApex = true;
				SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
			}
			
			if (IsGrounded()){
				// A high fall is only fatal on landing; the flag set below is never cleared in
				// this class.
				if(isModelFallFromToHigh && canDieFromFalling){
					deathType = DeathTypeEnum.FallToHigh;
					isDied = true;					
				}
				else
					verticalSpeed = 0.0f;
			}
			else{					
				verticalSpeed -= gravity * Time.deltaTime;
			}
				
		}	
 
		// At a gravity of 20, reaching -19 takes about 0.95 s of free fall.
		if(verticalSpeed < -19){
			isModelFallFromToHigh = true;
			Debug.Log("Falling from to high. Vertical speed: "+verticalSpeed);
		}
	} 
 
	///<summary>
	///Play the shooting effects. The object will hold the animations start and the end poses.
	///The instantiated object will hold the start and the end. The joy stick will show the touches 
	///on the screen.
	///</summary>
	void ApplyShooting(){
 
		// On Android the Fire1 button is ignored and only the on-screen joystick can fire.
		bool isFireDown = Input.GetButtonDown ("Fire1") && Application.platform != RuntimePlatform.Android;
		// fire
 
		bool isFireDownInternal = false;
		if(joyStick!=null){
			isFireDownInternal= joyStick.getIsFire();
		}
 
		if( isFireDownInternal || isFireDown)
		{			
			fireIsActive = true;
 
			if(CanPlaySoundEffects){
				eraSoundController.PlayAudioClip(2);
			}
			Vector3 firePosition = FirePivotPoint.position;
			GameObject projectile = Instantiate(FireProjecTile, firePosition, transform.rotation) as GameObject;
			if(FireStartingProjectile!=null){
				GameObject fireAsChild = Instantiate(FireStartingProjectile, firePosition, transform.rotation) as GameObject;
				fireAsChild.transform.parent = FirePivotPoint;
			}
 
			FirePivotPoint.renderer.material.mainTexture = FireNoseTexture;
 
			// The force is scaled by frame time, so launch strength varies with frame rate.
			projectile.rigidbody.AddForce(	projectile.transform.forward* Time.deltaTime*FireBulletSpeed*500);
			if(!AchievementController.Instance.HasFired){
				AchievementController.Instance.HasFired = true;
			}
 
			FireStartTime = Time.time;
			StartCoroutine(ResetFirePivotTexture());
 
		}
		else{
			fireIsActive = false;
		}
	}
 
	IEnumerator ResetFirePivotTexture(){
		yield return new WaitForSeconds(0.5f);
		// A shot within the last 0.5 s keeps the fire texture; only the coroutine from the latest
		// shot restores the normal one.
		if(Time.time - FireStartTime >= 0.5f){
			FirePivotPoint.renderer.material.mainTexture = NormalNoseTexture;
		}
 
	}
 
	///<summary>
	/// Apply jumping logic The jump will happen if the jump button was just released.
	///</summary>
	void ApplyJumping (){
		//Pevent jumping too fast after each other		
		if (CanJump() && Time.time < lastJumpButtonTime + jumpTimeout){ 
			// Jump to target height
			verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight);
			SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
			if(CanPlaySoundEffects){
				eraSoundController.PlayAudioClip(3);
			}		
		}		
	}
 
	/// <summary>
	/// Normal move animations for walking, jumping and running are handled
	/// by playing the aniamations in this method.
	/// </summary>
	/// <param name="controller">Controller.</param>
	void AnimateMovement(CharacterController controller) {
 
		if(isPityAnimationPlaying){
			return ;
		}
 
		if(_animation){
			if(_characterState == CharacterState.Jumping) 						
			{
				if(!jumpingReachedApex){
					_animation[jumpPoseAnimation.name].speed = jumpAnimationSpeed;
					_animation.CrossFade(jumpPoseAnimation.name);
				}else{
					_animation[jumpPoseAnimation.name].speed = -landAnimationSpeed;
					_animation.CrossFade(jumpPoseAnimation.name);
				}
			}			
			else {				
				if(controller.velocity.sqrMagnitude < 0.1) {					
					if(fireIsActive){
						_animation.Stop();
					}else{						
						_animation.CrossFade(idleAnimation.name);
					}
				}
				else 
				{
					if(_characterState == CharacterState.Running) {
						_animation[runAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, runMaxAnimationSpeed);						
						_animation.CrossFade(runAnimation.name);	
					}
					else if(_characterState == CharacterState.Trotting) {
						_animation[runAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, trotMaxAnimationSpeed);						
						_animation.CrossFade(runAnimation.name);	
					}
					else if(_characterState == CharacterState.Walking) {
						_animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, walkMaxAnimationSpeed);
						_animation.CrossFade(walkAnimation.name);
					}
 
				}
			}		
		}
	}
 
	/// <summary>
	/// given the target jump speed the verticalSpeed will be calculated based on the jumpHeight.
	/// </summary>
	/// <returns>The jump vertical speed.</returns>
	/// <param name="targetJumpHeight">Target jump height.</param>
	float CalculateJumpVerticalSpeed (float targetJumpHeight)
	{		
		// Launch speed reaching the given height under constant gravity: v = sqrt(2 * h * g), e.g.
		// 0.5 and 20 give sqrt(20), about 4.47.
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}
 
	/// <summary>
	/// Did the jump.
	/// </summary>
	void DidJump ()
	{
		// jump
		jumping = true;
		jumpingReachedApex = false;
		// Clearing the press time stops the same press from triggering a second jump.
		lastJumpButtonTime = -10f;
		_characterState = CharacterState.Jumping;
	}
 
	/// <summary>
	/// Gets the speed.
	/// </summary>
	/// <returns>The speed.</returns>
	public float GetSpeed () {
		return moveSpeed;
	}
 
	/// <summary>
	/// Determines whether this instance is jumping.
	/// </summary>
	/// <returns><c>true</c> if this instance is jumping; otherwise, <c>false</c>.</returns>
	public bool IsJumping () {
		return jumping;
	}
 
	/// <summary>
	/// Determines whether this instance can jump
	/// </summary>
	/// <returns><c>true</c> if this instance can jump; otherwise, <c>false</c>.</returns>
	public bool CanJump () {
		//Is he grounded, if not then lastControllerColHit is checked for
		//fallings as well.
		bool grounded =  IsGrounded();
 
		// Jumping is still allowed within 0.15 s after touching a Ground-layer collider, covering
		// brief loss of ground contact.
		if(!grounded && Time.time - lastControllerColliderHitTime < 0.15f){
			grounded = true;
		}
		return grounded;
	}
 
	/// <summary>
	/// Determines whether this instance is grounded.
	/// </summary>
	/// <returns><c>true</c> if this instance is grounded; otherwise, <c>false</c>.</returns>
	public bool IsGrounded () {
		return (collisionFlags & CollisionFlags.Below) != 0;
	}
 
	/// <summary>
	/// Raises the controller collider hit event.
	/// </summary>
	/// <param name="hit">Hit.</param>
	void OnControllerColliderHit(ControllerColliderHit hit){
		string layerName = LayerMask.LayerToName(hit.collider.gameObject.layer);
 
		if(layerName == "Ground"){
			lastControllerColliderHitTime = Time.time;
		}
 
	}
 
	/// <summary>
	/// Gets the direction.
	/// </summary>
	/// <returns>The direction.</returns>
	public Vector3 GetDirection () { 
		return moveDirection; 
	}
 
	/// <summary>
	/// Determines whether this instance is moving backwards.
	/// </summary>
	/// <returns><c>true</c> if this instance is moving backwards; otherwise, <c>false</c>.</returns>
	public bool IsMovingBackwards () { 
		return movingBack; 
	}
 
	///<summary>
	/// Gets the lock camera timer.
	///</summary>
	///<returns>The lock camera timer.</returns>
	public float GetLockCameraTimer () { 
		return lockCameraTimer;	
	}
 
	/// <summary>
	/// Determines whether this instance is moving the character
	/// </summary>
	/// <returns><c>true</c> if this instance is moving; otherwise, <c>false</c>.</returns>
	public bool IsMoving () { 
		// Uses its own threshold of 0.2 on the summed axes, separate from the per-axis 0.1 used
		// for isMoving.
		float value = Mathf.Abs(Input.GetAxisRaw("Vertical")) + Mathf.Abs(Input.GetAxisRaw("Horizontal"));
 
		float joyStickValue = 0;
		if(originalJoyStick!=null){
			joyStickValue = Mathf.Abs(originalJoyStick.outputXY.y) + Mathf.Abs(originalJoyStick.outputXY.x);
		}
 
		return value > 0.2f || joyStickValue > 0.2f;
	}
 
	/// <summary>
	/// Has the jump reached the heght required
	/// </summary>
	/// <returns><c>true</c>, if jump reached apex was hased, <c>false</c> otherwise.</returns>
	public bool HasJumpReachedApex () {
		
		return jumpingReachedApex;
	}
 
	/// <summary>
	/// Sets the extra speed for a given time that is passed.
	/// </summary>
	/// <param name="extraTime">Extra time.</param>
	public void SetExtraSpeed(float extraTime){
		GetComponent<TrailRenderer>().enabled = true;
		currentFootEffectController.SetFootControllerStatus(true);
 
		extraSpeedResetted = false;
		// A new call replaces any running boost, restarting the window from now.
		ExtraSpeedForGivenTime = extraTime;
		ExtraSpeedSettledTime = Time.time;
	}
 
	/// <summary>
	/// Blocks the user input and character control while
	/// showing releted dialog windows.
	/// </summary>
	/// <param name="_BlockUserInputAndCharacterControl">If set to <c>true</c> block user input and character control.</param>
	public void BlockUserInputAndCharacterControl(bool _BlockUserInputAndCharacterControl){
		isPlayerInputAndCharacterControlBlocked = _BlockUserInputAndCharacterControl;
	}
 
	/// <summary>
	/// Gets the original joy stick.
	/// </summary>
	/// <returns>The original joy stick.</returns>
	public AAJoyStickController GetOriginalJoyStick(){
		return  originalJoyStick;
	}
 
	/// <summary>
	/// Heads the hit the door. EXTRA animation head hit the wall.
	/// </summary>
	public void HeadHitTheDoor(){
		// Repeated hits within one second of the last one are ignored so the animation is not
		// restarted.
		if(lastPityActivationTime>0 && Time.time - lastPityActivationTime<1.0f){
			return ;
		}
 
 
		lastPityActivationTime = Time.time;
		isPityAnimationPlaying = true;
		// Control returns only when ResetPittyAnimationToIdle finishes after the clip length.
		isControllable = false;
 
		if(_animation){
			_animation.CrossFade(PittyAnimationNew.name);
		}
 
		StartCoroutine(ResetPittyAnimationToIdle());
	}
 
	/// <summary>
	/// Resets the pitty animation to idle by auto cross fade after the animation finished
	/// </summary>
	/// <returns>The pitty animation to idle.</returns>
	IEnumerator ResetPittyAnimationToIdle(){
		yield return new WaitForSeconds(PittyAnimationNew.length);					
		isControllable = true;
		isPityAnimationPlaying = false;
		if(_animation){
			_animation.CrossFade(idleAnimation.name);
		}
	}
 
	/// <summary>
	/// Calls the camera controller to lock camera movement.
	/// </summary>
	public void LockCameraMovement(){
		if(currentCameraController == null){
			currentCameraController = GetComponent<ThirdPersonCameraAdvanced>();
		}
		currentCameraController.LockCameraMovement();
	}
 
	/// <summary>
	/// Calls the third person camera controller to unlock camera movement.
	/// </summary>
	public void ReleaseCameraMovement(){
		if(currentCameraController == null){
			currentCameraController = GetComponent<ThirdPersonCameraAdvanced>();
		}
		currentCameraController.ReleaseCameraMovement();
	}
 
	private ThirdPersonCameraAdvanced currentCameraController;
}
