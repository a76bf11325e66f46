/*
 * Drives a physics car in a Unity scene. FixedUpdate turns the Vertical and Horizontal axes into a
 * simulated motor speed and steering angle and hands the speed to four Wheel components. Update
 * reads the Wheels' wheeloff flags to decide whether the car is airborne, handles the jump, reset,
 * mirror, headlight and brake inputs, and records airtime and spin scores in counters on the
 * static GameManager. OnTriggerEnter scores pickups, bubbles and teleports by matching collider
 * names. Main must link the wheels before Update and FixedUpdate run, since both read the
 * scriptWheel fields.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Car : MonoBehaviour {

	/// <summary>
	/// Skin whose "slowmo" and "flip" styles OnGUI draws.
	/// </summary>
	public GUISkin mySkin;
	/// <summary>
	/// Exhaust emitters whose minimum and maximum particle sizes Update scales with motorTorque.
	/// </summary>
	public ParticleEmitter exhaust_l;
	public ParticleEmitter exhaust_r;
	/// <summary>
	/// Exhaust lights. Start enables both only when GameManager.opt_carfxexhaust is set, and Update
	/// sets their intensity to motorTorque / 1.5 and their range to motorTorque.
	/// </summary>
	public Light exlight_l;
	public Light exlight_r;
	public ParticleEmitter teleport_particle;
	public ParticleEmitter pink_particles;
	public ParticleEmitter green_particles;
	public ParticleEmitter yellow_particles;
	public ParticleEmitter blue_particles;
	public ParticleEmitter red_particles;
	public ParticleEmitter ss_particles;
	public Transform audio_engine;
	public Transform audio_spinout;
	public Transform audio_hangtime;
	public Transform audio_brakes;
	public Transform bump;
	/// <summary>
	/// Airtime clips played through playHangtime: hangTime after 1.8 seconds in the air, hangTimeA
	/// after 3 and hangTimeI after 4.
	/// </summary>
	public AudioClip hangTime;
       public AudioClip hangTimeA;
       public AudioClip hangTimeI;
       public AudioClip teleportAudio;
	public GameObject headlightL;
	public GameObject headlightR;
	
	/// <summary>
	/// One-shot flags for the three airtime awards. Each is cleared when its award fires and set
	/// again on every grounded Update, so each award counts at most once per flight.
	/// </summary>
	private bool canHT = true;
       private bool canHTI = true;
       private bool canHTA = true;
        
	private int count_1to41 = 0;
	/// <summary>
	/// Scene overlays that Start finds by name; toggling their guiTexture shows the spin, trick and
	/// wrong-bubble messages.
	/// </summary>
	private GameObject superspinout = null;
	private GameObject trickmaster = null;
	private GameObject collectedError = null;
	private GUIText nextBubble = null;
	private GameObject rev_mirror = null;
	/// <summary>
	/// In "1to21" mode FixedUpdate turns this arrow toward arrowTarget, the bubble object named
	/// after the next number to collect.
	/// </summary>
	public GameObject arrow = null;
	private Transform arrowTarget = null;

	/// <summary>
	/// Camera anchors that Start hands to SmoothFollow's static fields.
	/// </summary>
	public Transform camPOV;
	public Transform camLOCK;
	public Transform camTARGET;

	/// <summary>
	/// Camera controller whose cam value chooses, while airborne, between sideways pushes relative
	/// to the car and relative to the camera.
	/// </summary>
	private SmoothFollow camMAIN;

	/// <summary>
	/// Wheel transforms. Main fetches their Wheel components, and FixedUpdate rotates the front two
	/// for steering.
	/// </summary>
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;

	/// <summary>
	/// Wheel trails. Start sets their time to zero, and Update eases it toward 0.3 seconds in the
	/// air and back to zero on the ground.
	/// </summary>
	public TrailRenderer wheelFL_trail;
	public TrailRenderer wheelFR_trail;
	public TrailRenderer wheelBL_trail;
	public TrailRenderer wheelBR_trail;
	/// <summary>
	/// Seconds spent airborne in the current flight, reset to zero on every grounded Update.
	/// </summary>
	private float flyTime = 0.0f;
	private float wheelTime = 0.0f;
	/// <summary>
	/// Seconds the front wheels have stayed off the ground while the wheelie input is held.
	/// </summary>
	private float wheelieTime = 0.0f;

	public Transform audioBonus;

	//Build in variables lolol
	public bool frontWheelSteering = false;
	public bool rearWheelSteering = false;
	/// <summary>
	/// Main marks the matching Wheel pair as driven; both flags may be set at once.
	/// </summary>
	public bool frontWheelDrive = false;
	public bool rearWheelDrive = false;
	/// <summary>
	/// FixedUpdate lerps the steering angle from maxSteeringAngle at rest to minSteeringAngle once
	/// velocity reaches highSpeed.
	/// </summary>
	public float minSteeringAngle = 0;
	public float maxSteeringAngle = 0;
	public float highSpeed = 0;
	/// <summary>
	/// Motor model terms: acceleration is divided by motorMass, and drag is divided by the current
	/// motorTorque, both applied per second.
	/// </summary>
	public float motorMass = 1;
	public float motorDrag = 0;
	public float maxAcceleration = 0;
	public float maxMotorSpeed = 0;
	/// <summary>
	/// Torque endpoints, scaled by 0.033333 (about one thirtieth) in FixedUpdate; maxTorque applies
	/// at zero motorSpeed and minTorque at maxMotorSpeed.
	/// </summary>
	public float minTorque = 0;
	public float maxTorque = 0;
	/// <summary>
	/// Resting center of mass. Main applies it, and FixedUpdate restores it whenever the wheelie
	/// input is not held.
	/// </summary>
	public Vector3 centerOfMass;
	RaycastHit hit;
	/// <summary>
	/// True while all four wheels are off and the car moves faster than 1 unit per second. It
	/// starts true, so the first grounded frame plays the bump sound.
	/// </summary>
	private bool offGround = true;
	/// <summary>
	/// Recomputed on every Update from the wheel flags and speed. The collision and trigger
	/// handlers also set it when the other object's root name contains "evel".
	/// </summary>
	public bool col_onGround = false;
	/// <summary>
	/// Cooldown deadlines compared against Time.fixedTime. Each action sets its own to the current
	/// time plus a delay: 1 s for jump, reset and mirror, 2 s for wheelie and 5 s for teleport.
	/// </summary>
	private float nextJump = 0.0f;
	private float nextReset = 0.0f;
	private float nextMirror = 0.0f;
	private float nextTeleport = 0.0f;
	private float nextWheelie = 0.0f;
	/// <summary>
	/// Seconds of continuous fast airborne spin; showSuperSpin starts once this passes 0.6.
	/// </summary>
	private float spinner = 0.0f;
	/// <summary>
	/// Gate on spin scoring. showSuperSpin clears it for about two seconds, so one spin is counted
	/// once.
	/// </summary>
	private bool cansuperspin = false;
	
	/// <summary>
	/// Snapshots of the GameManager trick counters taken on the previous Update in Trick mode, used
	/// to detect an increase.
	/// </summary>
	private int old_superspin = 0;
	private int old_hangtime = 0;
	private int old_hangtimeA = 0;
       private int old_hangtimeI = 0;
        
	/// <summary>
	/// Wheel components linked in Main; they stay null until Main runs.
	/// </summary>
	private Wheel scriptWheelFL;
	private Wheel scriptWheelFR;
	private Wheel scriptWheelBL;
	private Wheel scriptWheelBR;

	/// <summary>
	/// Smoothed steering in the Horizontal axis range and raw throttle from the Vertical axis. The
	/// motor values below are recomputed on every FixedUpdate, and motorSpeed is passed to the
	/// wheels as their speed.
	/// </summary>
	public float steeringInput = 0;
	public float motorInput = 0;
	public float motorTorque = 0;
	public float motorAccel = 0;
	public float motorSpeed = 0;
	public float steeringAngle = 0;
	
	/// <summary>
	/// Found in Start on the "GameStatus" object; the teleport bonus calls its spawnTeleports.
	/// </summary>
	private gameTimer gTimer;

	//Little hack for tweaking car SetCOM v0.01
	public Transform com_wheelie;
	
	/// <summary>
	/// Hides the wheel trails, matches the exhaust lights and mirror to the options, caches the
	/// scene overlays, points SmoothFollow at this car and stops the camera's collider from
	/// touching the car's colliders.
	/// </summary>
	void Start () {
		gTimer = (gameTimer) GameObject.Find("GameStatus").GetComponent("gameTimer");
		wheelBR_trail.time = 0;
		wheelBL_trail.time = 0;
		wheelFR_trail.time = 0;
		wheelFL_trail.time = 0;

		if(!(GameManager.opt_carfxexhaust)) {
			exlight_r.enabled = false;
			exlight_l.enabled = false;
		} else {
			exlight_r.enabled = true;
			exlight_l.enabled = true;
		}
		
		superspinout = GameObject.Find("superspinout");
		trickmaster = GameObject.Find("trickmaster");
		collectedError = GameObject.Find("collectedError");
		rev_mirror = transform.FindChild("Mirror").gameObject;
		if (GameManager.opt_mirror != 0)
			rev_mirror.SetActiveRecursively(true);
		else
			rev_mirror.SetActiveRecursively(false);

		// In 1to21 mode the run restarts at bubble 1; bubbles are scene objects named by their
		// number.
		if (GameManager.gameMode == "1to21") {
			GameManager.nextBubble = 1;
			arrowTarget = GameObject.Find(GameManager.nextBubble.ToString()).transform;
		}

		// SmoothFollow's target fields are static, so they are set on the class, while camMAIN
		// keeps the instance so FixedUpdate can read its cam value.
		camMAIN = (SmoothFollow) Camera.main.gameObject.GetComponent(typeof(SmoothFollow));
		SmoothFollow.target = this.gameObject.transform;
		SmoothFollow.targetCam = camTARGET;
		SmoothFollow.targetLock = camLOCK;
		SmoothFollow.targetPOV = camPOV;
		
		//SuperSpinOut and TrickMaster Textures
		cansuperspin = true;
		// Spin scoring is allowed from the start, and its overlay starts hidden.
		superspinout.guiTexture.enabled = false;
		
		// Setting opt_enginesound turns engine sound off, so the engine loop plays only when that
		// option is clear and sound effects are allowed.
		if (!GameManager.opt_enginesound && GameManager.instance.can_sfx())
			audio_engine.audio.Play();
		else
			audio_engine.audio.Stop();

		// Without this, the camera's collider could push against the car's colliders as it
		// follows.
		Collider camcolider = (Collider) Camera.main.gameObject.GetComponent(typeof(Collider));
		foreach (Collider carcolider in this.gameObject.GetComponentsInChildren(typeof(Collider))) {
			if (carcolider) {
				Physics.IgnoreCollision(camcolider, carcolider);
			}
		}
	}

	/// <summary>
	/// Draws the slowmo and flip hints only once the race can start; the flip hint shows only while
	/// airborne with Shift held.
	/// </summary>
	void OnGUI() {
		if (GameManager.can_start) {
			GUI.skin = mySkin;
			if (Input.GetButton("Slowmo")) {
				// Timed and crazy modes draw the 256×128 box flush with the bottom of the screen;
				// other modes draw it 100 pixels higher.
				if (GameManager.gameMode == "timed" || GameManager.gameMode == "crazy")
					GUI.Box(new Rect(Screen.width / 2 - 128,Screen.height - 128,256,128), string.Empty, "slowmo");
				else
					GUI.Box(new Rect(Screen.width / 2 - 128,Screen.height - 228,256,128), string.Empty, "slowmo");
			}

			if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) && offGround) {
				if (GameManager.gameMode == "timed" || GameManager.gameMode == "crazy")
					GUI.Box(new Rect(Screen.width / 2 - 128,Screen.height - 128,256,128), string.Empty, "flip");
				else
					GUI.Box(new Rect(Screen.width / 2 - 128,Screen.height - 228,256,128), string.Empty, "flip");
			}
		}
	}

	/// <summary>
	/// Plays a one-shot clip through the hangtime source and ducks the music to 0.22, polling every
	/// 0.01 s until the clip ends before restoring the music to 0.65. It does nothing when engine
	/// sound is switched off or sound effects are disallowed.
	/// </summary>
	IEnumerator playHangtime(object clip) {
		
		// Waits one frame before touching the audio source.
		yield return 0;
		
		if (!GameManager.opt_enginesound && GameManager.instance.can_sfx()) {
			audio_hangtime.audio.clip = (AudioClip) clip;
			
			GameManager.instance.music_volume(0.22f);

			audio_hangtime.audio.Play();

			while(audio_hangtime.audio.isPlaying) {
				yield return new WaitForSeconds(0.01f);
		       }

			GameManager.instance.music_volume(0.65f);
		}
	}

	/// <summary>
	/// Per-frame controls and effects, all skipped while paused or before the start.
	/// </summary>
	void Update() {
	
		if (!GameManager.pausing && GameManager.can_start) {
			
			// A jump needs ground contact, a 1 s cooldown and GameManager.jumping false; this
			// method sets that flag but never clears it. Car 8 gets double the impulse: 60 instead
			// of 30, and 105 instead of 75 with superjump.
			if (Input.GetButton("jump") && !GameManager.jumping && Time.fixedTime > nextJump && !offGround) {
				col_onGround = false;
				if (!GameManager.superjumpEnabled) {
					if (GameManager.car_choice == 8)
						rigidbody.AddForce(Vector3.up * 60, ForceMode.Impulse);
					else
						rigidbody.AddForce(Vector3.up * 30, ForceMode.Impulse);
				} else {
					if (GameManager.car_choice == 8)
						rigidbody.AddForce(Vector3.up * 105, ForceMode.Impulse);
					else
						rigidbody.AddForce(Vector3.up * 75, ForceMode.Impulse);
				}
				nextJump = Time.fixedTime + 1;
				GameManager.jumping = true;
			}

			if (Input.GetButtonDown("reset") && !GameManager.resetting && Time.fixedTime > nextReset) {
                              
				// A reset works only on the ground or below 2 units per second. It lifts the car
				// 0.65 up and moves it 0.5 along world z, then zeroes roll and pitch while keeping
				// the heading.
				if (!offGround || rigidbody.velocity.magnitude < 2f) {
						transform.position = transform.position + new Vector3(0.0f,0.65f,0.5f);
						var cary = transform.eulerAngles;
						cary.z = 0; transform.eulerAngles = cary;
                                              var cary2 = transform.eulerAngles;
                                              cary2.x = 0; transform.eulerAngles = cary2;
                                              nextReset = Time.fixedTime + 1;
                                              GameManager.resetting = true;
                              }
                       }

			if (Input.GetButtonDown("mirror") && !GameManager.mirroring && GameManager.mirrorEnabled && Time.fixedTime > nextMirror) {
				// Turns the heading by 180 degrees and levels the car in a single step.
				transform.eulerAngles = new Vector3(0,transform.eulerAngles.y + 180,0);
				nextMirror = Time.fixedTime + 1;
				GameManager.mirroring = true;
			}

			// Headlights toggle only at night; each side toggles on its own and is skipped if
			// unassigned.
			if (GameManager.opt_nighttime != 0 && Input.GetButtonDown("Headlights")) {
				if (headlightL) {
					if (headlightL.active)
						headlightL.SetActiveRecursively(false);
					else
						headlightL.SetActiveRecursively(true);
				}
				if (headlightR) {
					if (headlightR.active)
						headlightR.SetActiveRecursively(false);
					else
						headlightR.SetActiveRecursively(true);
				}
			}
			
			//HUGE AIR TROPHY v1.3
			if (offGround) {
				// Thresholds are checked longest first. A 4.2 s flight crosses 1.8, 3 and 4
				// seconds in successive frames and so earns all three awards, each once.
				flyTime = flyTime + Time.deltaTime;	
				if (flyTime > 4 && canHTI) {
                                       GameManager.hangTimeI++;
                                       StartCoroutine(playHangtime(hangTimeI));
                                       canHTI = false;
                               }
                               if (flyTime > 3 && canHTA) {
                                       GameManager.hangTimeA++;
                                       StartCoroutine(playHangtime(hangTimeA));
                                       canHTA = false;
                               }
                               if (flyTime > 1.8f && canHT) {
					GameManager.hangTime++;
					StartCoroutine(playHangtime(hangTime));
					canHT = false;
				}
			} else {
				// Braking needs at least one wheel touching and eases the velocity toward zero at
				// rate 5 per second.
				if (Input.GetButton("brake")) {
					if (!(scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelBL.wheeloff && scriptWheelBR.wheeloff)) {
						rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, new Vector3(0,0,0), Time.deltaTime * 5);
						// brake sfx
						float tmpVol = rigidbody.velocity.sqrMagnitude;
						audio_brakes.audio.volume = tmpVol;
						if (!audio_brakes.audio.isPlaying && tmpVol>1 && GameManager.instance.can_sfx() && !GameManager.opt_breaksound)
							audio_brakes.audio.Play();
						if (tmpVol<1){
							audio_brakes.audio.Stop();
							audio_brakes.audio.volume = 0;
						}
					}
				} else {
					if (audio_brakes.audio.isPlaying)
						audio_brakes.audio.Stop();
				}

				// Landing ends the flight and reopens all three airtime awards.
				flyTime = 0;
                               canHT = true;
                               canHTI = true;
                               canHTA = true;
                       }

			//Super Spin Out v2.2
			float spinValue = rigidbody.angularVelocity.magnitude;
			if (spinValue > 3.5f && cansuperspin && offGround) {
				GameManager.rotScore = (int)(GameManager.rotScore + Mathf.Round(spinValue * 0.5f));
				spinner += Time.deltaTime;
				if (spinner > 0.6f && cansuperspin) 	StartCoroutine(showSuperSpin());
			} else {
				spinner = 0;
			}
			
			// Exhaust size grows with motorTorque; torque 10 gives sizes from 1.4 to 1.6. The
			// lights change only when both light objects are active.
			if (motorSpeed > 0) {
				exhaust_l.minSize = exhaust_r.minSize = motorTorque * 0.14f;
				exhaust_l.maxSize = exhaust_r.maxSize = motorTorque * 0.16f;
				if (exlight_l.gameObject.active && exlight_r.gameObject.active) {
					exlight_l.intensity = exlight_r.intensity = motorTorque / 1.5f;
					exlight_l.range = exlight_r.range = motorTorque;
				}

				// Car 1 blows its exhaust backward at half the torque along local z.
				if (GameManager.car_choice == 1) {
					float tmp = motorTorque * 0.5f * -1;
					var exvel_r = exhaust_r.localVelocity;
					exvel_r.z = tmp; exhaust_r.localVelocity = exvel_r;
					var exvel_l = exhaust_l.localVelocity;
					exvel_l.z = tmp; exhaust_l.localVelocity = exvel_l;
				}
			} else {
				// With no forward motor speed the emitters shrink to almost nothing and the lights
				// go dark.
				exhaust_l.minSize = exhaust_r.minSize = exhaust_l.maxSize = exhaust_r.maxSize = 0.001f;
				if (exlight_l.gameObject.active && exlight_r.gameObject.active)
					exlight_l.intensity = exlight_r.intensity = 0;

				exlight_l.range = exlight_r.range = 0;
			}

			//Continue Trick Master			 
			if (GameManager.gameMode == "Trick") {
			 
				// Any rise in an airtime counter since the last frame flashes the trick overlay,
				// and the snapshots are then refreshed.
				if (old_hangtime < GameManager.hangTime)
					StartCoroutine(showTrickmaster());
				
				if (old_hangtimeA < GameManager.hangTimeA)
					StartCoroutine(showTrickmaster());
				
				if (old_hangtimeI < GameManager.hangTimeI)
					StartCoroutine(showTrickmaster());
				
				old_superspin = GameManager.superSpin;
				old_hangtime = GameManager.hangTime;
				old_hangtimeA = GameManager.hangTimeA;
				old_hangtimeI = GameManager.hangTimeI;
			}
						
			// The car counts as in contact unless all four wheels are off and it moves faster than
			// 1 unit per second, so a slow car with every wheel off still counts as grounded.
			if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelBL.wheeloff && scriptWheelBR.wheeloff && rigidbody.velocity.magnitude > 1f) {
				col_onGround = false;
			} else
				col_onGround = true;
	
			//Wheel animation & Duststorm
			if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelBL.wheeloff && scriptWheelBR.wheeloff && !col_onGround) {
				// This airborne state gates jump, reset, braking, flips, wheelies and spin
				// scoring.
				offGround = true;
				wheelTime = 0;
				wheelieTime = 0;

				if (GameManager.opt_carfx) {
					wheelBR_trail.time = Mathf.Lerp(wheelBR_trail.time,0.3f,Time.deltaTime * 2);
					wheelBL_trail.time = Mathf.Lerp(wheelBL_trail.time,0.3f,Time.deltaTime * 2);
					wheelFR_trail.time = Mathf.Lerp(wheelFR_trail.time,0.3f,Time.deltaTime * 2);
					wheelFL_trail.time = Mathf.Lerp(wheelFL_trail.time,0.3f,Time.deltaTime * 2);
				}
				
				//Speedtrial count
				if (GameManager.gameMode == "speed" && GameManager.speedoRPM > 10)
					GameManager.speedScore = (int)(GameManager.speedScore + GameManager.speedoRPM);
				
			} else {

				// The bump plays on the frame the car lands, because offGround still holds the
				// previous frame's value at this point; setting opt_bumpsound mutes it.
				if (!GameManager.opt_bumpsound) {
					if (offGround && GameManager.instance.can_sfx())
						bump.audio.Play();
				}
				
				offGround = false;

				if (GameManager.opt_carfx) {
					wheelBR_trail.time = Mathf.Lerp(wheelBR_trail.time,0,Time.deltaTime * 2);
					wheelBL_trail.time = Mathf.Lerp(wheelBL_trail.time,0,Time.deltaTime * 2);
					wheelFR_trail.time = Mathf.Lerp(wheelFR_trail.time,0,Time.deltaTime * 2);
					wheelFL_trail.time = Mathf.Lerp(wheelFL_trail.time,0,Time.deltaTime * 2);
				}
			}
		}
	}

	/// <summary>
	/// Physics step: aims the arrow, handles wheelies and air control, smooths the inputs and runs
	/// the motor model whose speed goes to all four wheels. While paused, the rigidbody is frozen
	/// instead.
	/// </summary>
	void FixedUpdate() {

		if (!GameManager.pausing) {
	               if (GameManager.gameMode == "1to21") {
				arrow.transform.LookAt(arrowTarget);
			}	
                       //Check for wheelie, based on rigidbody velocity and angle.
               		if (GameManager.can_start) {
				if (!offGround) {
					//Wheelie Counter v0.7
					if (GameManager.Wheelie < 99) {
						// Needs Shift and Up, no brake sound playing and the 2 s cooldown. The
						// center of mass slides toward com_wheelie so the nose lifts.
						if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) && Input.GetKey(KeyCode.UpArrow) && !audio_brakes.audio.isPlaying && Time.fixedTime > nextWheelie) {
							//Slide CenterOfMass v0.2
							rigidbody.centerOfMass = Vector3.Lerp(rigidbody.centerOfMass,com_wheelie.localPosition,Time.deltaTime * 2);
							// Only time with both front wheels off counts. After 0.5 s has built
							// up, the counter rises and the timer restarts.
							if (scriptWheelFL.wheeloff && scriptWheelFR.wheeloff) {
								wheelieTime = wheelieTime + Time.deltaTime;
								if (wheelieTime > 0.5f) {
									GameManager.Wheelie++;
									wheelieTime = 0;
									nextWheelie = Time.fixedTime + 2;
								}
							} else {
								wheelieTime = 0;
							}
						} else {
							// Without the input, the center of mass snaps straight back instead of
							// sliding.
							if (rigidbody.centerOfMass != centerOfMass)
								rigidbody.centerOfMass = centerOfMass;
							wheelieTime = 0;
						}
					}
				} else {
					//#flip#
					if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))) {
						// Shift in the air applies relative torques: Up and Down pitch at 25, and
						// Left and Right yaw at 25 with a roll of 10.
						if (Input.GetKey(KeyCode.UpArrow))
							rigidbody.AddRelativeTorque(Vector3.right * 25);
						if (Input.GetKey(KeyCode.DownArrow))
							rigidbody.AddRelativeTorque(Vector3.left * 25);
						if (Input.GetKey(KeyCode.LeftArrow)) {
							rigidbody.AddRelativeTorque(Vector3.forward * 10);
							rigidbody.AddRelativeTorque(Vector3.down * 25);
						}
						if (Input.GetKey(KeyCode.RightArrow)) {
							rigidbody.AddRelativeTorque(Vector3.back * 10);
							rigidbody.AddRelativeTorque(Vector3.up * 25);
						}
					} else {

						// Without Shift, the arrows push the airborne car: 40 forward or back and
						// 50 sideways, or 60 and 100 when the slider power is on.
						if (Input.GetKey(KeyCode.UpArrow))
							if (GameManager.sliderEnabled)
								rigidbody.AddForce(transform.forward * 60);
							else
								rigidbody.AddForce(transform.forward * 40);

						if (Input.GetKey(KeyCode.DownArrow))
							if (GameManager.sliderEnabled)
								rigidbody.AddForce(transform.forward * -60);
							else
								rigidbody.AddForce(transform.forward * -40);

						if (Input.GetKey(KeyCode.LeftArrow))
							if (camMAIN.cam == 2) {
								if (GameManager.sliderEnabled)
									rigidbody.AddForce(transform.right * -100);
								else
									rigidbody.AddForce(transform.right * -50);
							} else {
								if (GameManager.sliderEnabled)
									rigidbody.AddForce(Camera.main.transform.right * -100);
								else
									rigidbody.AddForce(Camera.main.transform.right * -50);
							}
						
						if (Input.GetKey(KeyCode.RightArrow))
							if (camMAIN.cam == 2) {
								if (GameManager.sliderEnabled)
									rigidbody.AddForce(transform.right * 100);
								else
									rigidbody.AddForce(transform.right * 50);
							} else {
								if (GameManager.sliderEnabled)
									rigidbody.AddForce(Camera.main.transform.right * 100);
								else
									rigidbody.AddForce(Camera.main.transform.right * 50);
							}
					}
				}
			
				//Steering/Motor inputs
				motorInput = Input.GetAxis("Vertical");
				
				// Steering eases toward the raw axis at opt_sensitivity per second and back to
				// zero at opt_gravity once released.
				if (Input.GetButton("Horizontal") || !(Input.GetAxisRaw("Horizontal") == 0)) {
				       steeringInput = Mathf.Lerp(steeringInput,Input.GetAxisRaw("Horizontal"),GameManager.opt_sensitivity * Time.deltaTime);
				} else {
					steeringInput = Mathf.Lerp(steeringInput,0,GameManager.opt_gravity * Time.deltaTime);
				}
				
				if (!GameManager.opt_enginesound) {
					// Pitch runs from 1 at idle to 1.75 at full throttle, where the value 2 is
					// clamped; volume runs from 0.1 to 0.6.
					audio_engine.audio.pitch = Mathf.Clamp(Mathf.Abs(motorInput) + 1, 0.1f, 1.75f);
					audio_engine.audio.volume = Mathf.Clamp(Mathf.Abs(motorInput) * 0.5f + 0.1f, 0, 1);
				}
			} else {
				// Before the start the car is held still, though the motor model below still runs.
				rigidbody.Sleep();
				rigidbody.velocity = new Vector3(0,0,0);
			}
			
			//Steering start
			if (frontWheelSteering) {
				// Multiplying by 0.011111, about 1/90, turns the angle into a fraction of a right
				// angle. At steeringAngle 45 and full input the direction is (0.5, 0, 0.5), a 45
				// degree yaw. This uses the steeringAngle from the previous step, since it is
				// updated further down.
				float tmp = steeringAngle * 0.011111f;
				wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput * tmp,0,1 - Mathf.Abs(steeringInput * tmp))); // work by percent + z for extra torque with angle
			}


			// Torque falls linearly from maxTorque/30 at rest to minTorque/30 at maxMotorSpeed,
			// then scales with throttle and is clamped to 1..1000. For example, maxTorque 300,
			// minTorque 60, half of top speed and full throttle give lerp(10, 2, 0.5) = 6. With no
			// throttle it bottoms out at 1, so the drag step never divides by zero.
			motorTorque = Mathf.Clamp(
				Mathf.Lerp(maxTorque * 0.033333f, minTorque * 0.033333f, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput),
			1,1000);
			
			//Motor 3
			motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed / maxMotorSpeed);
			// The steering range narrows with speed and reaches minSteeringAngle at highSpeed.
			steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, rigidbody.velocity.magnitude / highSpeed);
			
			//Motor 4
			motorSpeed += motorInput * motorAccel/motorMass * Time.deltaTime;
			
			//Motor 5
			scriptWheelFL.speed = scriptWheelFR.speed = scriptWheelBL.speed = scriptWheelBR.speed = motorSpeed;
			// Drag removes motorDrag/motorTorque of the speed per second, so low torque, as with
			// light throttle, slows the motor fastest.
			motorSpeed += motorSpeed * -1 * motorDrag/motorTorque * Time.deltaTime;
		} else {
			rigidbody.Sleep();
			rigidbody.velocity = new Vector3(0,0,0);
		}
	}
	/// <summary>
	/// Adds an outside push to motor speed, scaled down by the motorTorque from the last physics
	/// step.
	/// </summary>
	public void AddForceOnMotor(float force) {
		motorSpeed += force/motorTorque;
	}
	
	/// <summary>
	/// Penalises a wrong bubble with 500 points off, red particles and the error overlay for 2 s. A
	/// further hit while the overlay shows costs nothing extra.
	/// </summary>
	IEnumerator showCollectedError() {
		if (collectedError) {
			if (!collectedError.guiTexture.enabled) {
				collectedError.guiTexture.enabled = true;
				Instantiate(red_particles,transform.position,transform.rotation);
				GameManager.bubbleScore = GameManager.bubbleScore - 500;
				yield return new WaitForSeconds(2);
				collectedError.guiTexture.enabled = false;
			}
		}
	}
	
	//Super Spin Out v2.2
	IEnumerator showSuperSpin() {
		 // Shows the spin overlay, or the trick overlay in Trick mode, for 1 s and emits spin
		 // particles for the first 0.5 s. It keeps cansuperspin false for 2 s in total.
		 if (!superspinout.guiTexture.enabled) {
			if (GameManager.opt_carfx)
				ss_particles.emit = true;
			if (GameManager.gameMode == "Trick")
				trickmaster.guiTexture.enabled = true;
			else
				superspinout.guiTexture.enabled = true;
			cansuperspin = false;
			GameManager.superSpin++;
                       if (!audio_spinout.audio.isPlaying)
				audio_spinout.audio.Play();
			yield return new WaitForSeconds(0.5f);
			if (GameManager.opt_carfx)
				ss_particles.emit = false;
			yield return new WaitForSeconds(0.5f);
			if (GameManager.gameMode == "Trick")
				trickmaster.guiTexture.enabled = false;
			else
				superspinout.guiTexture.enabled = false;
			yield return new WaitForSeconds(1);
			cansuperspin = true;
		}
	}
	
	//TrickMaster v1.2
	IEnumerator showTrickmaster() {
		 // Flashes the trick overlay for 1 s unless it is already showing.
		 if (trickmaster && !trickmaster.guiTexture.enabled) {
			trickmaster.guiTexture.enabled = true;
			yield return new WaitForSeconds(1);
			trickmaster.guiTexture.enabled = false;
		}
	}

	/// <summary>
	/// Runs as a coroutine. A collider name is handled once and then ignored until last_trig is
	/// cleared 0.5 s later, and every check matches substrings of the collider name.
	/// </summary>
	IEnumerator OnTriggerEnter(Collider collision) {

		if (collision.collider.transform.root.name.IndexOf("evel") > -1)
			col_onGround = true;

		//The Standard updates your score once
		if (GameManager.last_trig != collision.collider.name) {
			GameManager.last_trig = collision.collider.name;

			//So tricky bug
			if (collision.collider.name.IndexOf("sphere_bubble") > -1) {
				// The bubble's root object must be named after the expected number; any other
				// bubble brings the penalty.
				if (collision.collider.transform.root.gameObject.name != GameManager.nextBubble.ToString()) {
					StartCoroutine(showCollectedError());
				} else {
					// The arrow target advances for bubbles 2 through 21; after the 21st,
					// nextBubble is 22 and the target is left unchanged.
					GameManager.nextBubble++;
					if (GameManager.nextBubble < 22)
						arrowTarget = GameObject.Find(GameManager.nextBubble.ToString()).transform;
					Instantiate(teleport_particle,collision.collider.transform.position,transform.rotation);
					Destroy(collision.collider.transform.root.gameObject);
					GameManager.bubbleScore = GameManager.bubbleScore + 1000;
					GameManager.bubbleCount = GameManager.bubbleCount + 1;
					if (GameManager.instance.can_sfx())
						audioBonus.audio.Play();
				}
			}
			
			if (collision.collider.name.IndexOf("Lant") > -1) {
				Instantiate(yellow_particles,transform.position,transform.rotation);
				GameManager.bonScore = GameManager.bonScore + 5000;
				GameManager.bon5000 = GameManager.bon5000 +1;
				Destroy(collision.collider.gameObject);
			}

			if (collision.collider.name.IndexOf("hardarea") > -1) {
				Instantiate(green_particles,transform.position,transform.rotation);
				GameManager.bonScore = GameManager.bonScore + 20000;
				GameManager.hardtoreach_num = GameManager.hardtoreach_num + 1;
				GameManager.hardtoreach = true;
				Destroy(collision.collider.gameObject);
			}

			if (collision.collider.name.IndexOf("myTeleport") > -1 && GameManager.teleportEnabled && nextTeleport < Time.fixedTime)  {
				// Teleports are named "myTeleport_N". A different index is drawn at random from 0
				// to numTeleports − 1, and the car moves to that teleport's pose at a tenth of its
				// speed, with a 5 s cooldown.
				string[] split = (collision.collider.name.Split('_'));
				int parse = UnityBuiltins.parseInt(split[1]);
				
				while (parse == UnityBuiltins.parseInt(split[1])) {
					parse = Random.Range(0,GameManager.numTeleports);
				}

				Transform dest = GameObject.Find("myTeleport_" + parse).transform;

				nextTeleport = Time.fixedTime + 5;
				
				rigidbody.velocity = rigidbody.velocity * 0.1f;
				transform.position = dest.position;
				transform.rotation = dest.rotation;
				GameManager.teleporting = true;
				GameManager.teleportingCam = true;
				
				if (GameManager.instance.can_sfx())
                                       StartCoroutine(playHangtime(teleportAudio));
			}
			
			// Only the first matching bonus kind applies, but the bonus sound plays for any name
			// containing "bonus", even one that matches no kind.
			if (collision.collider.name.IndexOf("bonus") > -1) {
				if (collision.collider.name.IndexOf("100p") > -1) {
					Instantiate(green_particles,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 100;
					GameManager.bon100 = GameManager.bon100 +1;
					GameManager.num_bonuses = GameManager.num_bonuses - 1;
				} else if (collision.collider.name.IndexOf("500p") > -1) {
					Instantiate(yellow_particles,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 500;
					GameManager.bon500 = GameManager.bon500 +1;
					GameManager.num_bonuses = GameManager.num_bonuses - 1;
				} else if (collision.collider.name.IndexOf("5000p") > -1) {
					Instantiate(pink_particles,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 5000;
					GameManager.bon5000 = GameManager.bon5000 +1;
					GameManager.num_bonuses = GameManager.num_bonuses - 1;
				} else if (collision.collider.name.IndexOf("nitro") > -1) {
					Instantiate(blue_particles,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.nitroEnabled = true;
					GameManager.nitroTime = 50;
					if (GameManager.firstNitro)
						GameManager.showNitro = true;
				} else if (collision.collider.name.IndexOf("teleport") > -1) {
					Instantiate(teleport_particle,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.teleportEnabled = true;
					gTimer.spawnTeleports();
					if (GameManager.firstTeleport)
						GameManager.showTeleport = true;
				} else if (collision.collider.name.IndexOf("mirror") > -1) {
					Instantiate(red_particles,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.mirrorEnabled = true;
					if (GameManager.firstMirror)
						GameManager.showMirror = true;
				}else if (collision.collider.name.IndexOf("jump") > -1) {
					Instantiate(yellow_particles,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.superjumpEnabled = true;
					if (GameManager.firstSuperjump)
						GameManager.showSuperjump = true;
				}else if (collision.collider.name.IndexOf("gravity") > -1) {
					Instantiate(pink_particles,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.gravityEnabled = true;
					if (GameManager.firstGravity)
						GameManager.showGravity = true;
				}else if (collision.collider.name.IndexOf("slider") > -1) {
					Instantiate(blue_particles,transform.position,transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.sliderEnabled = true;
					if (GameManager.firstSlider)
						GameManager.showSlider = true;
				}


				if (GameManager.instance.can_sfx())
                                       audioBonus.audio.Play();
			}

			// Anything touched is destroyed unless its name contains one of these substrings, so
			// bonus pickups vanish while teleports and bubbles remain.
			if (collision.collider.name.IndexOf("padd") == -1 && collision.collider.name.IndexOf("tunnel_t") == -1 && collision.collider.name.IndexOf("myTele") == -1 && collision.collider.name.IndexOf("Lever") == -1 && collision.collider.name.IndexOf("bubble") == -1 && collision.collider.name.IndexOf("pnch") == -1 && collision.collider.name.IndexOf("peg") == -1 && collision.collider.name.IndexOf("camera") == -1) {
				Destroy(collision.collider.gameObject);
			}

			//To make sure we only update once
			yield return new WaitForSeconds(0.5f);
			GameManager.last_trig = string.Empty;
		}
	}

	/// <summary>
	/// Touching an object whose root name contains "evel" marks contact; Update recomputes this on
	/// the next frame.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if (collision.collider.transform.root.name.IndexOf("evel") > -1)
			col_onGround = true;
	}

	/// <summary>
	/// Applies the resting center of mass, links each Wheel to this car and marks the driven pairs.
	/// Update and FixedUpdate read the wheel flags, so this has to run first.
	/// </summary>
	public void Main() {
	       //Yay I Finally got this to work!
	       rigidbody.centerOfMass = centerOfMass;

		scriptWheelFL = (Wheel) wheelFL.GetComponent(typeof(Wheel));
		scriptWheelFR = (Wheel) wheelFR.GetComponent(typeof(Wheel));
		scriptWheelBL = (Wheel) wheelBL.GetComponent(typeof(Wheel));
		scriptWheelBR = (Wheel) wheelBR.GetComponent(typeof(Wheel));
		scriptWheelFL.car = this;
		scriptWheelFR.car = this;
		scriptWheelBL.car = this;
		scriptWheelBR.car = this;			
		
		if (frontWheelDrive)
			scriptWheelFL.driven = scriptWheelFR.driven = true;
		if (rearWheelDrive)
			scriptWheelBL.driven = scriptWheelBR.driven = true;
	}
	
}
