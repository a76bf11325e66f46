/*
 * Moves and aims the camera it sits on, following the static target transforms in one of four
 * modes held in cam: a chase view (1), a high chase view (2), a copy of targetPOV's pose (3), and
 * a lerp toward targetLock while facing target (4). Start reads the mode from
 * GameManager.opt_def_camera, and Update switches it from input. Both apply each mode's distance,
 * height, damping, sphere-collider radius and rigidbody mass. LateUpdate places the camera after
 * everything else has moved. In modes 1 and 2 it also turns the collider into a trigger while
 * something named with "evel" blocks the view of targetCam.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour {
    /// <summary>
    /// Shared by every SmoothFollow; while it is null, Update and LateUpdate do nothing.
    /// </summary>
    public static Transform target;
    /// <summary>
    /// Point the chase modes circle and look at, and the far end of the obstruction linecast.
    /// </summary>
    public static Transform targetCam;
    public static Transform targetLock;
    public static Transform targetPOV;
    /// <summary>
    /// Modes 1 to 4 are handled; the joystick cycle wraps from 4 back to 1.
    /// </summary>
    public int cam;
	/// <summary>
	/// Set by input in Update and cleared once the chosen mode's settings are applied.
	/// </summary>
	private bool		cam_change = false;
	public float		targetHeight = .0f;
	public float		distance = 3.5f;
	public float		height = 1.4f;
	/// <summary>
	/// While true, mode 1 skips its per-frame reset of distance, height and damping in LateUpdate.
	/// </summary>
	public bool			cam_trigger = false;
	public float		heightDamping = 6.0f;
	public float		rotationDamping = 6.0f;
	public float		turnFromInput = 25.0f;
	/// <summary>
	/// Extra height added by collisions, which LateUpdate eases back toward zero.
	/// </summary>
	private float 		hDiff = 0f;
	private RaycastHit 	hit;
	public LayerMask	mask = -1;
	/// <summary>
	/// Stays false until GameManager.can_start is seen; until then LateUpdate keeps the collider
	/// solid.
	/// </summary>
	private bool starting = false;
	/// <summary>
	/// Stops a second makemeaCollider coroutine from starting while one is waiting.
	/// </summary>
	private bool checkingTrigger = false;
	private SphereCollider mySphereCollider;
	private MotionBlur myMotionBlur;

	/// <summary>
	/// Applies the default mode once. Modes 1 and 2 set mass 50 here, while switching in Update
	/// sets 10. Modes 3 and 4 only zero the collider radius and set a near-zero mass.
	/// </summary>
	void Start () {
		cam = GameManager.opt_def_camera;
		mySphereCollider = ((SphereCollider)gameObject.GetComponent(typeof(SphereCollider)));
		myMotionBlur = ((MotionBlur)gameObject.GetComponent(typeof(MotionBlur)));
		if (cam == 1) {
			targetHeight = 1f; distance = 4f; height = 1.5f; heightDamping = 10f; rotationDamping = 10f; turnFromInput = 25f; 
			mySphereCollider.radius = 1f;
			rigidbody.mass = 50;
		}
		if (cam == 2) {
			targetHeight = 1.5f; distance = 6f; height = 8f; heightDamping = 4f; rotationDamping = 4f; turnFromInput = 25f; 
			mySphereCollider.radius = 0.5f;
			rigidbody.mass = 50;
		}
		if (cam == 3) {
			mySphereCollider.radius = 0;
			rigidbody.mass = 0.001f;
		}
		if (cam == 4) {
			mySphereCollider.radius = 0;
			rigidbody.mass = 0.001f;
		}

	}
	
	void Update () {
		if(target) {

			// Cycles 1→2→3→4→1; the direct picks below are checked afterwards, so a direct pick in
			// the same frame wins.
			if (Input.GetKeyDown("joystick button 4")) {
				cam++;if (cam>4) cam = 1;cam_change = true;
			}

			if(Input.GetKeyUp("1") || Input.GetKeyUp(KeyCode.Keypad1) || Input.GetButtonUp("Camera Normal")) {cam = 1;cam_change = true;}
			if(Input.GetKeyUp("2") || Input.GetKeyUp(KeyCode.Keypad2) || Input.GetButtonUp("Camera Top Down")) {cam = 2;cam_change = true;}
			if(Input.GetKeyUp("3") || Input.GetKeyUp(KeyCode.Keypad3) || Input.GetButtonUp("Camera POV")) {cam = 3;cam_change = true;}
			if(Input.GetKeyUp("4") || Input.GetKeyUp(KeyCode.Keypad4) || Input.GetButtonUp("Camera Locked Behind")) {cam = 4;cam_change = true;}

			// If cam is outside 1 to 4, cam_change stays set and this block runs again every
			// frame.
			if (cam_change) {
				if (cam == 1) {
					targetHeight = 1f; distance = 4f; height = 1.5f; heightDamping = 10f; rotationDamping = 10f; turnFromInput = 25f; 
					mySphereCollider.radius = 1f;
					rigidbody.mass = 10;
					cam_change = false;
				} else if (cam == 2) {
					targetHeight = 1.5f; distance = 6f; height = 8f; heightDamping = 4f; rotationDamping = 4f; turnFromInput = 25f; 
					mySphereCollider.radius = 0.5f;
					rigidbody.mass = 10;
					cam_change = false;
				} else if (cam == 3) {
					mySphereCollider.radius = 0;
					rigidbody.mass = 0.001f;
					cam_change = false;
				} else if (cam == 4) {
					mySphereCollider.radius = 0;
					rigidbody.mass = 0.001f;
					cam_change = false;
				}
			}
		}
	}
	
	void LateUpdate () {
		// Until start, the collider is forced solid every frame; afterwards only the linecast
		// logic changes it.
		if(!starting) collider.isTrigger = false;
			
		if (GameManager.can_start & !starting) {
			starting = true;
		}
		
		float targetRotationAngle;
		
		if (target){
			
			//motionblur for specific cams
			if (GameManager.opt_motionblur & GameManager.opt_motionblurscale) {
				if (cam == 1 | cam == 3 | cam == 4) {
					// Speed 20 gives blur 0.4 and field of view 80; blur stays within 0.2–0.7 and
					// the field of view within 70–110.
					myMotionBlur.blurAmount = UnityEngine.Mathf.Clamp(target.rigidbody.velocity.magnitude * 0.02f, 0.2f, 0.7f);
					UnityEngine.Camera.main.fieldOfView = 70 + UnityEngine.Mathf.Clamp(target.rigidbody.velocity.magnitude * 0.5f, 0, 40);
				}
			}
			
			//smooth out the height
			if(hDiff > 0) hDiff = Mathf.Lerp(hDiff, 0, Time.deltaTime);

			
			//teleport 
			if (GameManager.teleporting && GameManager.teleportingCam) {
				// Snaps 3.5 back on world z and 1.4 up from the target, then clears both flags so
				// the snap happens once per teleport.
				transform.position = target.position;
				Vector3 teleportPos = transform.position;
				teleportPos.z = teleportPos.z - 3.5f;
				teleportPos.y = teleportPos.y + 1.4f;
				transform.position = teleportPos;
				GameManager.teleporting = false;
				GameManager.teleportingCam = false;
			}
		
			//check cam behind obstructions and change to trigger
			if (cam<3) {
				// A blocking hit on a name containing "evel" lets the camera pass through. Any
				// other hit starts the two-second restore, unless one is already pending.
				Debug.DrawLine (transform.position, targetCam.position, Color.red); 
				if (Physics.Linecast(transform.position, targetCam.position, out hit, mask)) {
					if(hit.transform.name.IndexOf("evel") > -1) { 
						collider.isTrigger = true;
					} else { 
						if (collider.isTrigger && !checkingTrigger) { StartCoroutine(makemeaCollider()); } 
					}
				}
			}
			
			/*  cam variations */
			if (cam == 1) {						
				if(!cam_trigger) {									
					//dampen camlag rotation based on rigidbody angular velocity
					if (GameManager.opt_camerarotdampening) rotationDamping = Mathf.Lerp(rotationDamping, Mathf.Abs(rigidbody.angularVelocity.magnitude), Time.deltaTime * 1);
					
					// Mode 1 re-sets distance and height each frame, with height carrying hDiff.
					distance = 4;
					
					height = 1.5f + hDiff; //see if there was a collision and smooth out
				}
			}
			else if (cam == 2) {
				distance = 6; height = 8;
			}
			
			
			// calculate and apply rotation+position
			if (cam < 3) {
				// The heading follows the target's velocity unless its rigidbody sleeps, plus
				// steering times turnFromInput; full right input adds 25 degrees.
				targetRotationAngle = 0;
				if(!target.rigidbody.IsSleeping()) targetRotationAngle = Quaternion.LookRotation(target.rigidbody.velocity).eulerAngles.y;
				targetRotationAngle += Input.GetAxisRaw ("Horizontal") * turnFromInput;
				
				float wantedHeight = target.position.y + height;   	// Calculate the current rotation angles
				float currentRotationAngle = transform.eulerAngles.y;
			    var currentHeight = transform.position.y;
				
				// The angle eases toward the heading by rotationDamping times deltaTime; camPAN
				// then adds up to 15 degrees with no damping.
				currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, targetRotationAngle, rotationDamping * Time.deltaTime);
				
				currentRotationAngle += Input.GetAxisRaw ("camPAN") * 15; //camPAN for pan controllers!
			    currentHeight = Mathf.Lerp (currentHeight, wantedHeight + hDiff, heightDamping * Time.deltaTime);
				
				var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
				var lookAt = targetCam.position;
				lookAt.y += targetHeight;
				var lookThis = lookAt;
				// The goal sits distance behind the raised look point along the eased heading. The
				// camera covers 6·deltaTime of the gap, then its y is replaced by the separately
				// damped height.
				lookAt -= currentRotation * Vector3.forward * distance;
				
				transform.position = Vector3.Lerp (transform.position, lookAt, Time.deltaTime * 6);
				Vector3 camPos = transform.position;
				camPos.y = currentHeight;
				transform.position = camPos;
				
				// Looks at the target point raised by targetHeight.
				transform.LookAt(lookThis);
			} else if(cam == 3) {
				// Mode 3 copies the POV pose with no smoothing.
				transform.position = targetPOV.position;
				transform.rotation = targetPOV.rotation;
			} else if(cam == 4) {
				// Mode 4 closes 12·deltaTime of the gap each frame and always faces target.
				transform.position = Vector3.Lerp (transform.position, targetLock.position, Time.deltaTime * 12);
				transform.LookAt(target);
			}
		}
	}
		
		
	/// <summary>
	/// Waits two seconds, then makes the collider solid again; checkingTrigger blocks overlapping
	/// runs.
	/// </summary>
	IEnumerator makemeaCollider() {
		checkingTrigger = true;
		yield return new WaitForSeconds (2);
		collider.isTrigger = false; 
		checkingTrigger = false;
	}
	
	/// <summary>
	/// Each contact with a name containing "evel" adds one unit, so repeated hits stack.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if(collision.collider.name.IndexOf("evel") > -1) {
			hDiff += 1;
		}
	}
}
