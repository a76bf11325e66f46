/*
 * Drives a three-wheeled vehicle from player input, tracks whether it is airborne, and turns
 * jumps, spins, hang time and pickups into scores stored in static GameManager fields. Main links
 * the three WheelTrike components back to this car, and Update and FixedUpdate use those links, so
 * Main has to have run first. Update derives offGround from the wheels' wheeloff flags and handles
 * timed actions and effects. FixedUpdate then uses offGround to choose ground wheelies, air flips
 * or air pushes, and it steps a simple motor model whose speed it hands to the wheels. Coroutines
 * show GUI textures for fixed periods and use flags so that overlapping triggers do not repeat.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CarTrike : MonoBehaviour{

	//vars
	public GUISkin mySkin;
	
	/// <summary>
	/// Exhaust emitters and lights on each side. Update scales their size, light intensity and
	/// range from motorTorque.
	/// </summary>
	public ParticleEmitter exhaust_l;
	public ParticleEmitter exhaust_r;
	public Light exlight_l;
	public Light exlight_r;
	
	//trick thing
 	public ParticleEmitter teleport_particle;
 	/// <summary>
 	/// Effect prefabs that are instantiated at the car when pickups or errors happen. ss_particles
 	/// instead has its emit flag switched on and off during a super spin.
 	/// </summary>
 	public ParticleEmitter pink_particles;
 	public ParticleEmitter green_particles;
 	public ParticleEmitter yellow_particles;
 	public ParticleEmitter blue_particles;
 	public ParticleEmitter red_particles;
 	public ParticleEmitter ss_particles;
 	
 	/// <summary>
 	/// One flag per hang-time tier, so each tier scores at most once per airborne stretch. All
 	/// three are set back to true on the first grounded frame.
 	/// </summary>
 	private bool canHT = true;
 	private bool canHTI = true;
 	private bool canHTA = true;
 	
 	//bonus sounds
 	public Transform audio_engine; 

 	/// <summary>
 	/// Transforms whose AudioSource components play the spin, hang-time, brake and landing sounds.
 	/// </summary>
 	public Transform audio_spinout; 
 	public Transform audio_hangtime;
 	public Transform audio_brakes;
 	public Transform bump;
 	/// <summary>
 	/// Clips handed to playHangtime for the 1.8 s, 3 s and 4 s tiers and for teleporting.
 	/// </summary>
 	public AudioClip hangTime;
 	public AudioClip hangTimeA;
 	public AudioClip hangTimeI;
 	public AudioClip teleportAudio;
 	
 	private int count_1to41 = 0;
 	
//######################################################
 	
 	private GameObject superspinout;
 	/// <summary>
 	/// Banner objects found by name in Start. Their guiTexture is switched on for a short time by
 	/// the show coroutines.
 	/// </summary>
 	private GameObject trickmaster;
 	private GameObject collectedError;

 	private GUIText nextBubble;
 	/// <summary>
 	/// Child named "Mirror", shown only when GameManager.opt_mirror is nonzero.
 	/// </summary>
 	private GameObject rev_mirror;
 	private GameObject gameStatus;

 	//lights
	public GameObject headlightL;
	public GameObject headlightR;
	
 	//misc
 	public GameObject arrow;
 	/// <summary>
 	/// The bubble object whose name equals GameManager.nextBubble. In "1to21" mode the arrow turns
 	/// toward it every physics step.
 	/// </summary>
 	private Transform arrowTarget; 	
 	public Transform camPOV;
 	public Transform camLOCK;
 	public Transform camTARGET;
 	/// <summary>
 	/// Camera follow script. A cam value of 2 makes sideways air pushes use the car's own right
 	/// axis.
 	/// </summary>
 	private SmoothFollow camMAIN;
 	
 	//car wheel things
 	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelM;
	public TrailRenderer wheelFL_trail;
	public TrailRenderer wheelFR_trail;
	public TrailRenderer wheelM_trail;
	public Transform audioBonus;
	/// <summary>
	/// Seconds spent airborne. It is compared with 1.8, 3 and 4 for hang-time scoring and set to
	/// zero on landing.
	/// </summary>
	private float flyTime = 0;
	private float wheelTime=0;
	/// <summary>
	/// Seconds that both front wheels have been off the ground while a wheelie is held. Passing 0.5
	/// counts one wheelie.
	/// </summary>
	private float wheelieTime=0;
	public bool frontWheelSteering = false;
	public bool rearWheelSteering = false;
	public bool frontWheelDrive = false;
	public bool rearWheelDrive = false;
	/// <summary>
	/// The steering angle is interpolated from maxSteeringAngle when still down to minSteeringAngle
	/// at highSpeed.
	/// </summary>
	public float minSteeringAngle = 0.0f;
	public float maxSteeringAngle = 0.0f;
	public float highSpeed = 0.0f;
	public float motorMass = 1.0f;
	public float motorDrag = 0.0f;
	public float maxAcceleration = 0.0f;
	public float maxMotorSpeed = 0.0f;
	public float minTorque = 0.0f;
	public float maxTorque = 0.0f;
	/// <summary>
	/// Resting centre of mass. Main applies it, and FixedUpdate restores it whenever the wheelie
	/// keys are released.
	/// </summary>
	public Vector3 centerOfMass;
	private RaycastHit hit;
	/// <summary>
	/// True while all three wheels are off and the car is moving. FixedUpdate reads it to choose
	/// between ground and air control.
	/// </summary>
	private bool offGround = true;
	public bool col_onGround = true;
	
	/// <summary>
	/// Cooldown deadlines in Time.fixedTime seconds. An action is allowed only once the clock
	/// passes its deadline.
	/// </summary>
	private float nextJump = 0;
	private float nextReset = 0;
	private float nextMirror = 0;
	
	private float nextWheelie = 0;
	
	private float nextTeleport = 0;
 	
 	/// <summary>
 	/// Seconds of continuous fast airborne spin. Passing 0.6 starts showSuperSpin.
 	/// </summary>
 	private float spinner = 0;
 	
 	/// <summary>
 	/// Cleared while a super spin is being shown, so spinning cannot start a second one until the
 	/// cooldown ends.
 	/// </summary>
 	private bool cansuperspin = false;
 	
 	private int old_superspin = 0;
 	
 	//hangtime//
 	private int old_hangtime = 0;
 	
 	/// <summary>
 	/// Last seen hang-time counters. In Trick mode, any increase over these shows the trickmaster
 	/// banner.
 	/// </summary>
 	private int old_hangtimeA = 0;
 	
 	private int old_hangtimeI = 0;
 	private WheelTrike scriptWheelFL;
	private WheelTrike scriptWheelFR;
	private WheelTrike scriptWheelM;
	// variables
	public float steeringInput = 0.0f;
	public float motorInput = 0.0f;
	public float motorTorque = 0.0f;
	public float motorAccel = 0.0f;
	public float motorSpeed = 0.0f;
	public float steeringAngle = 0.0f;
	
	//timer script
	gameTimer gTimer;
	
	/// <summary>
	/// Target that the centre of mass moves toward while a wheelie is held.
	/// </summary>
	public Transform com_wheelie;
/////////////////////////////////////////////////
/////////////////////////////////////////////////
 	
	public void Start(){
		// Kept so that picking up a teleport bonus can call spawnTeleports.
		gTimer = (gameTimer)GameObject.Find("GameStatus").GetComponent("gameTimer");
		
		// Trails start with zero length. Update grows them toward 0.3 s while airborne and shrinks
		// them again on the ground.
		wheelM_trail.time = 0;
		wheelFR_trail.time = 0;
		wheelFL_trail.time = 0;
		
		superspinout = GameObject.Find("superspinout");
		trickmaster = GameObject.Find("trickmaster");
		collectedError = GameObject.Find("collectedError");
		
		this.rev_mirror = this.transform.FindChild("Mirror").gameObject;
		
		if(GameManager.opt_carfxexhaust == false){    
	        exlight_r.enabled = false;
	        exlight_l.enabled = false;
        }
        else{
	        exlight_r.enabled = true;
			exlight_l.enabled = true;
        }

        // In "1to21" mode the sequence starts at 1, so the arrow first points at the object named
        // "1".
        if(GameManager.gameMode == "1to21"){
	        GameManager.nextBubble=1;
	        arrowTarget = GameObject.Find(GameManager.nextBubble.ToString()).transform;
        }
        
/////////////////////////////////////////////////////////
        //camera stuff
        camMAIN = (SmoothFollow)Camera.main.gameObject.GetComponent(typeof(SmoothFollow));
		// Static SmoothFollow fields, so setting them points the follow camera at this car and its
		// camera anchors.
		SmoothFollow.target = gameObject.transform;
		SmoothFollow.targetCam = this.camTARGET;
		SmoothFollow.targetLock = this.camLOCK;
		SmoothFollow.targetPOV = this.camPOV;
        
        // Super spins are allowed from the start, and the banner stays hidden until showSuperSpin
        // turns it on.
        cansuperspin=true;
        
        superspinout.guiTexture.enabled = false;
        
        //sounds
        if (!GameManager.opt_enginesound && GameManager.instance.can_sfx() == true) audio_engine.audio.Play();
        else audio_engine.audio.Stop();
        
        //turn off collisions with camera
		Collider camcolider = (Collider)Camera.main.gameObject.GetComponent(typeof(Collider));
		// Every collider on the car ignores the camera's collider, so the following camera cannot
		// push or block the car.
		foreach(Collider carcolider in this.gameObject.GetComponentsInChildren(typeof(Collider))) 
		{
		    Physics.IgnoreCollision(camcolider, carcolider); 
		}
        
        
        //check if stock mirror or rev mirror
        if (GameManager.opt_mirror != 0) {
        	rev_mirror.SetActiveRecursively(true);
		}
		else {
			rev_mirror.SetActiveRecursively(false);
		}
		
	}
	
	/// <summary>
	/// Draws the slow-motion and flip hint boxes while their keys are held. The flip hint appears
	/// only while airborne, which matches when shift-flip torque is applied. In "timed" and "crazy"
	/// modes the box sits 128 px from the bottom; otherwise it sits 100 px higher, for example
	/// y=852 instead of 952 on a 1080-pixel screen.
	/// </summary>
	public void OnGUI(){	
		if (GameManager.can_start){
			GUI.skin = mySkin;
			
			if(Input.GetButton("Slowmo")){
				if (GameManager.gameMode == "timed" || GameManager.gameMode == "crazy") GUI.Box(new Rect(Screen.width / 2 - 128,Screen.height - 128,256, 128), string.Empty, "slowmo");
				else GUI.Box(new Rect(Screen.width / 2 - 128,Screen.height - 228,256, 128), string.Empty, "slowmo");
			}
			
			if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)){
				if (this.offGround){
					if (GameManager.gameMode == "timed" || GameManager.gameMode == "crazy") GUI.Box(new Rect(Screen.width / 2 - 128,Screen.height - 128,256, 128), string.Empty, "flip");
					else GUI.Box(new Rect(Screen.width / 2 - 128,Screen.height - 228,256, 128), string.Empty, "flip");
				}
			}

		}
	}
	
/////////////////////////////////////////////////
/////////////////////////////////////////////////
	
	
	public IEnumerator playHangtime(object clip){
		// Lowers the music to 0.22 while the clip plays, checking isPlaying once per frame, then
		// raises it to 0.65. Nothing happens when sound effects are off.
		if (GameManager.instance.can_sfx()){
			audio_hangtime.audio.clip = (AudioClip)clip;
			
			//change music volume here
			GameManager.instance.music_volume(0.22f);
			
			audio_hangtime.audio.Play();
		
			//how long the clip lasts
			while (audio_hangtime.audio.isPlaying) yield return null;
			
			//change music back
			GameManager.instance.music_volume(0.65f);
		}
		yield break;
	}
	
/////////////////////////////////////////////////

	//update
	public void Update () {
		// Nothing here runs while paused, and the input block runs only after
		// GameManager.can_start.
		if (GameManager.pausing != true) {
			//pre process
			if (GameManager.can_start) {
				//jump
				if (Input.GetButton("jump") && GameManager.jumping == false && Time.fixedTime > nextJump && this.offGround == false) {
					col_onGround = false;
					// Impulse sizes: car_choice 8 gets 60, or 105 with superjump; every other car
					// gets 30, or 75. The 1 s cooldown and the GameManager.jumping flag both block
					// repeats.
					if(GameManager.superjumpEnabled==false){
					 if (GameManager.car_choice == 8) rigidbody.AddForce(Vector3.up * 60, ForceMode.Impulse);
					 else rigidbody.AddForce(Vector3.up * 30, ForceMode.Impulse);
                    }
                    else{
	                    if (GameManager.car_choice == 8) rigidbody.AddForce(Vector3.up * 105, ForceMode.Impulse);
	                    else rigidbody.AddForce(Vector3.up * 75, ForceMode.Impulse);
                    }
					nextJump = Time.fixedTime + 1;
					GameManager.jumping = true;
				}
				
				//reset
				if (Input.GetButtonDown("reset") && GameManager.resetting == false && Time.fixedTime > nextReset) {
					// Reset works on the ground, or in the air when slower than 2 units/s. It
					// lifts the car 0.65 up and 0.5 along world z, then zeroes roll and pitch
					// while keeping the heading.
					if (offGround == false || rigidbody.velocity.magnitude < 2.0f) {
						transform.position = transform.position + new Vector3(0,.65f,0.5f);
						//reset.z
						int z = 0;
						Vector3 temp = transform.eulerAngles;
						temp.z = z;
						transform.eulerAngles = temp;
						//reset.x
						int x = 0;
						Vector3 temp1 = transform.eulerAngles;
						temp1.x = x;
						transform.eulerAngles = temp1;
						nextReset = Time.fixedTime + 1;
						GameManager.resetting = true;
					}
				}
				
				//mirror
				if (Input.GetButtonDown("mirror") && GameManager.mirroring == false && GameManager.mirrorEnabled == true && Time.fixedTime > nextMirror) {
					// Turns the car 180° about the vertical axis and zeroes pitch and roll, with a
					// 1 s cooldown.
					transform.eulerAngles = new Vector3(0,transform.eulerAngles.y+180,0);
					nextMirror = Time.fixedTime + 1;
					GameManager.mirroring = true;
				}
			
				//head light toggle
				if (GameManager.opt_nighttime!=0 && Input.GetButtonDown("Headlights")) {
					if (headlightL){
						if(headlightL.active){
						 	headlightL.SetActiveRecursively(false);
						}
						else{
						 	headlightL.SetActiveRecursively(true);
						}
					}
					
					if (headlightR) {
						if(headlightR.active){
						 	headlightR.SetActiveRecursively(false);
						}
						
						else{
						 	headlightR.SetActiveRecursively(true);
						}
					}
				
				}
				
				// Recomputed every frame, so it overrides what the collision callbacks and the
				// jump code set. Together with the next test, the car counts as airborne only when
				// all wheels are off and speed exceeds 1. For example, all wheels off at 0.5
				// units/s still counts as grounded.
				if(scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelM.wheeloff && rigidbody.velocity.magnitude > 1){
					col_onGround = false;
				}
				else{
					col_onGround = true;
				}
				
				//checking for wheel hits
				if(scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelM.wheeloff && col_onGround == false){
					offGround = true;
					wheelTime=0;
					wheelieTime = 0;
					
					//trails
					if(GameManager.opt_carfx == true){
						// A lerp factor of Time.deltaTime*2 at 60 fps closes about 3.3% of the gap
						// to 0.3 each frame.
						wheelFR_trail.time = Mathf.Lerp (wheelFR_trail.time,0.3f, Time.deltaTime*2);
						wheelFL_trail.time = Mathf.Lerp (wheelFL_trail.time,0.3f, Time.deltaTime*2);
						wheelM_trail.time = Mathf.Lerp (wheelM_trail.time,0.3f, Time.deltaTime*2);
					}
					
					if(GameManager.gameMode == "speed"){ 
						// Speed mode adds one point per airborne frame while speedoRPM is above
						// 40.
						if(GameManager.speedoRPM > 40){ 
								GameManager.speedScore += 1;
						}
					}
				}
				else{
					
					//bump sfx
					if(GameManager.opt_bumpsound == false && offGround==true && GameManager.instance.can_sfx()) bump.audio.Play();
					
					offGround = false;
					
					//trails
					if(GameManager.opt_carfx == true){
						wheelFR_trail.time = Mathf.Lerp (wheelFR_trail.time,0f, Time.deltaTime*2);
						wheelFL_trail.time = Mathf.Lerp (wheelFL_trail.time,0f, Time.deltaTime*2);
						wheelM_trail.time = Mathf.Lerp (wheelM_trail.time,0f, Time.deltaTime*2);
					}
				}
				
				//superspin
				float angularV = rigidbody.angularVelocity.magnitude;
				// Above 3.5 rad/s while airborne, each frame adds round(angularV/2) to rotScore; 6
				// rad/s adds 3. showSuperSpin clears cansuperspin before its first wait, so only
				// one coroutine starts.
				if ((angularV > 3.5f) && (cansuperspin== true && offGround)) {
					GameManager.rotScore += (int)(Mathf.Round(angularV*0.5f));
					spinner+=Time.deltaTime;
					if(spinner>0.6f){
						if(cansuperspin == true) StartCoroutine(showSuperSpin());
			  		}
				}
				else {
					spinner = 0;
				}
				
				//hangtime
				if(offGround){
					// Each tier fires once as flyTime crosses its threshold. A 4.5 s flight scores
					// all three, each starting its own clip.
					flyTime += Time.deltaTime;
					
					if(flyTime > 4 && canHTI == true){
						GameManager.hangTimeI += 1;
						StartCoroutine(playHangtime(hangTimeI));
						canHTI = false;
					}
					
					if(flyTime > 3 && canHTA == true){
						GameManager.hangTimeA += 1;
						StartCoroutine(playHangtime(hangTimeA));
						canHTA = false;
					}
					
					if(flyTime > 1.8f && canHT == true){
						GameManager.hangTime += 1;
						StartCoroutine(playHangtime(hangTime));
						canHT = false;
					}
				}
				else{
					//brakes
					if(Input.GetButton("brake")){
						// Braking needs at least one wheel down. Velocity eases toward zero at a
						// factor of deltaTime*5, and the squared speed becomes the volume. The
						// sound starts above 1 and stops below 1.
						if(scriptWheelFL.wheeloff == false || scriptWheelFR.wheeloff == false || scriptWheelM.wheeloff == false){
							rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, new Vector3(0,0,0), Time.deltaTime*5);
							float ba = rigidbody.velocity.sqrMagnitude;
							audio_brakes.audio.volume = ba;
							if(!audio_brakes.audio.isPlaying && ba > 1 && GameManager.instance.can_sfx() && GameManager.opt_breaksound == false) audio_brakes.audio.Play();
							if(ba < 1){
								audio_brakes.audio.Stop();
								audio_brakes.audio.volume = 0;
							}
						}
					}
					else{
						if(audio_brakes.audio.isPlaying) audio_brakes.audio.Stop();
					}
					
					// Landing clears the air time and re-arms all three tiers.
					flyTime = 0;
					
					canHT = true;
					canHTI = true;
					canHTA = true;
				}
			}
			
			//tricks
			if(GameManager.gameMode == "Trick"){
				// Any counter that grew since the last frame shows the banner. The copies below
				// are then refreshed so the same increase is not seen twice.
				if(old_hangtime < GameManager.hangTime) StartCoroutine(showTrickmaster());
				if(old_hangtimeA < GameManager.hangTimeA) StartCoroutine(showTrickmaster());
				if(old_hangtimeI < GameManager.hangTimeI) StartCoroutine(showTrickmaster());
				
				old_superspin = GameManager.superSpin;
				old_hangtime = GameManager.hangTime;
				old_hangtimeA = GameManager.hangTimeA;
				old_hangtimeI = GameManager.hangTimeI;
			}
			
			//exhaust
			if(motorSpeed > 0){
				// Example: torque 10 gives particle size 1.4–1.6, light intensity about 6.67 and
				// range 10. For car_choice 1 the particles are also pushed backward along local z
				// at half the torque.
				exhaust_l.minSize = exhaust_r.minSize = motorTorque * 0.14f;
				exhaust_l.maxSize = exhaust_r.maxSize = motorTorque * 0.16f;
				if(exlight_l.gameObject.active && exlight_r.gameObject.active){
					exlight_l.intensity = exlight_r.intensity = motorTorque / 1.5f;
					exlight_l.range = exlight_r.range = motorTorque;
				}
				if(GameManager.car_choice == 1){
					float tl = motorTorque * 0.5f * -1;
					Vector3 velR = exhaust_r.localVelocity;
					velR.z = tl;
					exhaust_r.localVelocity = velR;
					Vector3 velL = exhaust_l.localVelocity;
					velL.z = tl;
					exhaust_l.localVelocity = velL;
				}
			}
			else{
				// With no forward motor speed, the exhaust shrinks to a near-invisible 0.001 and
				// the lights go dark.
				exhaust_l.minSize = exhaust_r.minSize = exhaust_l.maxSize = exhaust_r.maxSize = 0.001f;
				if(exlight_l.gameObject.active && exlight_r.gameObject.active) exlight_l.intensity = exlight_r.intensity = 0;
				exlight_l.range = exlight_r.range = 0;
			}
		}
	}
	
/////////////////////////////////////////////////

	public void FixedUpdate(){
		if (GameManager.pausing != true) {
			// Runs even before can_start, so the arrow already aims at the first bubble.
			if (GameManager.gameMode == "1to21") arrow.transform.LookAt(arrowTarget);
			
			if (GameManager.can_start) {
				// Grounded uses wheelie control. Airborne with shift held uses flip torques.
				// Airborne without shift uses arrow-key pushes.
				if (offGround == false) {
					//wheelie
					if (GameManager.Wheelie < 99) {
						// Holding shift with Up, when the brake sound is silent and the cooldown
						// has passed, eases the centre of mass toward com_wheelie. Counting needs
						// both front wheels off for 0.5 s, then waits 2 s before the next wheelie
						// can count.
						if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) && Input.GetKey(KeyCode.UpArrow) && !audio_brakes.audio.isPlaying && Time.fixedTime > nextWheelie) {
							rigidbody.centerOfMass = Vector3.Lerp(rigidbody.centerOfMass, com_wheelie.localPosition, Time.deltaTime * 2);
							if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff) {
								wheelieTime += Time.deltaTime;
								if (wheelieTime > 0.5f) {
									GameManager.Wheelie += 1;
									wheelieTime = 0;
									nextWheelie = Time.fixedTime + 2;
								}
							}
							else wheelieTime = 0;
						}
						else {
							if (rigidbody.centerOfMass != centerOfMass) rigidbody.centerOfMass = centerOfMass;
							wheelieTime = 0;
						}
					}
				}
				else if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
					//flip
					if (Input.GetKey(KeyCode.UpArrow)) rigidbody.AddRelativeTorque(Vector3.right * 25);
					if (Input.GetKey(KeyCode.DownArrow)) rigidbody.AddRelativeTorque(Vector3.left * 25);
					// Left and right each combine a roll of 10 and a yaw of 25 in matching
					// directions.
					if (Input.GetKey(KeyCode.LeftArrow)) {
						rigidbody.AddRelativeTorque(Vector3.forward * 10);
						rigidbody.AddRelativeTorque(Vector3.down * 25);
					}
					if (Input.GetKey(KeyCode.RightArrow)) {
						rigidbody.AddRelativeTorque(Vector3.back * 10);
						rigidbody.AddRelativeTorque(Vector3.up * 25);
					}
				}
				else {
					//air control
					if (Input.GetKey(KeyCode.UpArrow)) {
						// Slider doubles sideways pushes from 50 to 100 and raises forward and
						// back pushes from 40 to 60.
						if (GameManager.sliderEnabled) rigidbody.AddForce(transform.forward * 60);
						else rigidbody.AddForce(transform.forward * 40);
					}
					if (Input.GetKey(KeyCode.DownArrow)) {
						if (GameManager.sliderEnabled) rigidbody.AddForce(transform.forward * -60);
						else rigidbody.AddForce(transform.forward * -40);
					}
					if (Input.GetKey(KeyCode.LeftArrow)) {
						// Other camera modes push along the camera's right axis, so left and right
						// match the screen.
						if (camMAIN.cam == 2) {
							if (GameManager.sliderEnabled) rigidbody.AddForce(transform.right * -100);
							else rigidbody.AddForce(transform.right * -50);
						}
						else {
							if (GameManager.sliderEnabled) rigidbody.AddForce(Camera.main.transform.right * -100);
							else rigidbody.AddForce(Camera.main.transform.right * -50);
						}
					}
					if (Input.GetKey(KeyCode.RightArrow)) {
						if (camMAIN.cam == 2) {
							if (GameManager.sliderEnabled) rigidbody.AddForce(transform.right * 100);
							else rigidbody.AddForce(transform.right * 50);
						}
						else {
							if (GameManager.sliderEnabled) rigidbody.AddForce(Camera.main.transform.right * 100);
							else rigidbody.AddForce(Camera.main.transform.right * 50);
						}
					}
				}
				
				motorInput = Input.GetAxis("Vertical");
				
				// Eases toward the raw axis at a rate of opt_sensitivity and back to zero at a
				// rate of opt_gravity. With sensitivity 3 at a step of 0.02 s, each step closes 6%
				// of the gap.
				if (Input.GetButton("Horizontal") || Input.GetAxisRaw("Horizontal") != 0) steeringInput = Mathf.Lerp(steeringInput, Input.GetAxisRaw("Horizontal"), GameManager.opt_sensitivity * Time.deltaTime);
				else steeringInput = Mathf.Lerp(steeringInput, 0, GameManager.opt_gravity * Time.deltaTime);
				
				if (GameManager.opt_enginesound == false) {
					// Full throttle gives pitch 2, which the clamp holds at 1.75, and volume 0.6.
					// Idle gives pitch 1 and volume 0.1.
					audio_engine.audio.pitch = Mathf.Clamp(Mathf.Abs(motorInput) + 1f, 0.1f, 1.75f);
					audio_engine.audio.volume = Mathf.Abs(motorInput) * 0.5f + 0.1f;
				}
			}
			else {
				// Before the start signal, the car is held asleep with zero velocity.
				rigidbody.Sleep();
				rigidbody.velocity = new Vector3(0,0,0);
			}
			
			//steering
			if (frontWheelSteering) wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput * (steeringAngle / 90), 0, 1 - Mathf.Abs(steeringInput * (steeringAngle / 90))));
			
			//motor
			motorTorque = Mathf.Clamp(Mathf.Lerp(maxTorque * 0.033333f, minTorque * 0.033333f, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput), 1f, 1000);
			// Torque above is lerped from maxTorque/30 to minTorque/30 by speed ratio, times
			// |motorInput|, clamped to 1..1000. For example, 300 and 150 at half speed give 7.5.
			// Acceleration falls linearly to 0 at maxMotorSpeed, and Lerp clamps above it.
			motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed / maxMotorSpeed);
			steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, rigidbody.velocity.magnitude / highSpeed);
			motorSpeed += motorInput * motorAccel / motorMass * Time.fixedDeltaTime;
			// Wheels receive the speed before drag is applied. Drag divides by torque, so low
			// throttle slows faster: drag 2, torque 1 and a 0.02 s step remove 4% per step.
			scriptWheelFL.speed = scriptWheelFR.speed = scriptWheelM.speed = motorSpeed;
			motorSpeed += motorSpeed * -1 * motorDrag / motorTorque * Time.fixedDeltaTime;
		}
		else {
			rigidbody.Sleep();
			rigidbody.velocity = new Vector3(0,0,0);
		}
	}
	
	/// <summary>
	/// Converts a force into a speed change. Higher current torque makes the same force change the
	/// speed less.
	/// </summary>
	public void AddForceOnMotor(float force){
		motorSpeed += force / motorTorque;
	}
	
/////////////////////////////////////////////////

	public IEnumerator showCollectedError(){
		// Fires for a bubble hit out of order: red particles, 500 points off, and the banner for 2
		// s. The enabled check keeps repeat hits during those 2 s from costing more.
		if (collectedError && collectedError.guiTexture.enabled == false) {
			collectedError.guiTexture.enabled = true;
			Instantiate(red_particles, transform.position, transform.rotation);
			GameManager.bubbleScore -= 500;
			yield return new WaitForSeconds(2);
			collectedError.guiTexture.enabled = false;
		}
	}
	
	public IEnumerator showTrickmaster(){
		// Shows the trick banner for 1 s, and ignores requests while it is already showing.
		if (trickmaster && trickmaster.guiTexture.enabled == false) {
			trickmaster.guiTexture.enabled = true;
			yield return new WaitForSeconds(1);
			trickmaster.guiTexture.enabled = false;
		}
	}
	
	public IEnumerator showSuperSpin(){
		// Particles run for 0.5 s and the banner for 1 s, and spinning stays disabled for another
		// 1 s, so at most one super spin counts every 2 s. Trick mode shows the trickmaster banner
		// instead.
		if (superspinout.guiTexture.enabled == false) {
			if (GameManager.opt_carfx) ss_particles.emit = true;
			if (GameManager.gameMode == "Trick") trickmaster.guiTexture.enabled = true;
			else superspinout.guiTexture.enabled = true;
			cansuperspin = false;
			GameManager.superSpin += 1;
			if (audio_spinout.audio.isPlaying == false) audio_spinout.audio.Play();
			
			yield return new WaitForSeconds(0.5f);
			if (GameManager.opt_carfx) ss_particles.emit = false;
			yield return new WaitForSeconds(0.5f);
			
			if (GameManager.gameMode == "Trick") trickmaster.guiTexture.enabled = false;
			else superspinout.guiTexture.enabled = false;
			
			yield return new WaitForSeconds(1);
			
			cansuperspin = true;
		}
	}
	
/////////////////////////////////////////////////

	public IEnumerator OnTriggerEnter(Collider collision){
		// The same collider name is ignored until 0.5 s after the most recent trigger clears
		// last_trig.
		if (GameManager.last_trig != collision.collider.name) {
			GameManager.last_trig = collision.collider.name;
			
			//bubbles
			if (collision.collider.name.IndexOf("sphere_bubble") > -1) {
				// The bubble's root object must be named with the expected number. Collecting it
				// advances the count, and after 21 no new target is looked up.
				if (collision.collider.transform.root.gameObject.name != GameManager.nextBubble.ToString()) StartCoroutine(showCollectedError());
				else {
					GameManager.nextBubble = GameManager.nextBubble + 1;
					if (GameManager.nextBubble < 22) arrowTarget = GameObject.Find(GameManager.nextBubble.ToString()).transform;
					Instantiate(teleport_particle, collision.collider.transform.position, transform.rotation);
					Destroy(collision.collider.transform.root.gameObject);
					GameManager.bubbleScore += 1000;
					GameManager.bubbleCount += 1;
					if (GameManager.instance.can_sfx()) audioBonus.audio.Play();
				}
			}
			
			// Names containing "Lant" give 5000 points and count under bon5000.
			if (collision.collider.name.IndexOf("Lant") > -1) {
				Instantiate(yellow_particles, transform.position, transform.rotation);
				GameManager.bonScore += 5000;
				GameManager.bon5000 += 1;
				Destroy(collision.collider.gameObject);
			}
			
			// Hard-to-reach areas give 20000 points and set the reached flag.
			if (collision.collider.name.IndexOf("hardarea") > -1) {
				Instantiate(green_particles, transform.position, transform.rotation);
				GameManager.bonScore += 20000;
				GameManager.hardtoreach_num += 1;
				GameManager.hardtoreach = true;
				Destroy(collision.collider.gameObject);
			}
			
			//teleports
			if (collision.collider.name.IndexOf("myTeleport") > -1 && GameManager.teleportEnabled == true && nextTeleport < Time.fixedTime) {
				string[] spl = collision.collider.name.Split('_');
				int num = int.Parse(spl[1]);
				while (num == int.Parse(spl[1])) num = UnityEngine.Random.Range(0, GameManager.numTeleports);
				Transform teleportTarget = GameObject.Find("myTeleport_" + num).transform;
				nextTeleport = Time.fixedTime + 5;
				rigidbody.velocity = rigidbody.velocity * 0.1f;
				transform.position = teleportTarget.position;
				transform.rotation = teleportTarget.rotation;
				GameManager.teleporting = true;
				GameManager.teleportingCam = true;
				if (GameManager.instance.can_sfx()) StartCoroutine(playHangtime(teleportAudio));
			}
			
			//bonuses
			if (collision.collider.name.IndexOf("bonus") > -1) {
				if (collision.collider.name.IndexOf("100p") > -1) {
					Instantiate(green_particles, transform.position, transform.rotation);
					GameManager.bonScore += 100;
					GameManager.bon100 += 1;
					GameManager.num_bonuses -= 1;
				}
				else if (collision.collider.name.IndexOf("500p") > -1) {
					Instantiate(yellow_particles, transform.position, transform.rotation);
					GameManager.bonScore += 500;
					GameManager.bon500 += 1;
					GameManager.num_bonuses -= 1;
				}
				else if (collision.collider.name.IndexOf("5000p") > -1) {
					Instantiate(pink_particles, transform.position, transform.rotation);
					GameManager.bonScore += 5000;
					GameManager.bon5000 += 1;
					GameManager.num_bonuses -= 1;
				}
				else if (collision.collider.name.IndexOf("nitro") > -1) {
					Instantiate(blue_particles, transform.position, transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.nitroEnabled = true;
					GameManager.nitroTime = 50;
					if (GameManager.firstNitro == true) GameManager.showNitro = true;
				}
				else if (collision.collider.name.IndexOf("teleport") > -1) {
					Instantiate(teleport_particle, transform.position, transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.teleportEnabled = true;
					gTimer.spawnTeleports();
					if (GameManager.firstTeleport == true) GameManager.showTeleport = true;
				}
				else if (collision.collider.name.IndexOf("mirror") > -1) {
					Instantiate(red_particles, transform.position, transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.mirrorEnabled = true;
					if (GameManager.firstMirror == true) GameManager.showMirror = true;
				}
				else if (collision.collider.name.IndexOf("jump") > -1) {
					Instantiate(yellow_particles, transform.position, transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.superjumpEnabled = true;
					if (GameManager.firstSuperjump == true) GameManager.showSuperjump = true;
				}
				else if (collision.collider.name.IndexOf("gravity") > -1) {
					Instantiate(pink_particles, transform.position, transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.gravityEnabled = true;
					if (GameManager.firstGravity == true) GameManager.showGravity = true;
				}
				else if (collision.collider.name.IndexOf("slider") > -1) {
					Instantiate(blue_particles, transform.position, transform.rotation);
					GameManager.bonScore += 2500;
					GameManager.sliderEnabled = true;
					if (GameManager.firstSlider == true) GameManager.showSlider = true;
				}
				
				// Plays for any name containing "bonus", even when no branch matched.
				if (GameManager.instance.can_sfx()) audioBonus.audio.Play();
			}
		}
		
		//destroy picked up objects
		if ((collision.collider.name.IndexOf("padd") == -1) &&
		    (collision.collider.name.IndexOf("tunnel_t") == -1) &&
		    (collision.collider.name.IndexOf("myTele") == -1) &&
		    (collision.collider.name.IndexOf("Lever") == -1) &&
		    (collision.collider.name.IndexOf("bubble") == -1) &&
		    (collision.collider.name.IndexOf("pnch") == -1) &&
		    (collision.collider.name.IndexOf("peg") == -1) &&
		    (collision.collider.name.IndexOf("camera") == -1)) {
			// Destroys every entered trigger object unless its name contains one of the listed
			// substrings. This runs even for a repeated name.
			Destroy(collision.collider.gameObject);
		}
		
		// Makes this message a coroutine, so last_trig clears 0.5 s after this entry.
		yield return new WaitForSeconds(0.5f);
		GameManager.last_trig = "";
	}
	
	public void OnCollisionEnter(Collision collision){
		// Only names containing "evel" change col_onGround, and Update recomputes it every frame.
		if (collision.collider.transform.name.IndexOf("evel") > -1) col_onGround = true;
	}
	
	public void OnCollisionExit(Collision collision){
		if (collision.collider.transform.name.IndexOf("evel") > -1) col_onGround = false;
	}
	
	public void Main(){
		// Applies the resting centre of mass, links each WheelTrike back to this car, and marks
		// driven wheels. Rear drive drives the single middle wheel.
		rigidbody.centerOfMass = centerOfMass;
		scriptWheelFL = (WheelTrike)wheelFL.GetComponent(typeof(WheelTrike));
		scriptWheelFR = (WheelTrike)wheelFR.GetComponent(typeof(WheelTrike));
		scriptWheelM = (WheelTrike)wheelM.GetComponent(typeof(WheelTrike));
		scriptWheelFL.car = this;
		scriptWheelFR.car = this;
		scriptWheelM.car = this;
		if (frontWheelDrive) scriptWheelFL.driven = scriptWheelFR.driven = true;
		if (rearWheelDrive) scriptWheelM.driven = true;
	}
}
