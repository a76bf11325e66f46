/*
 * Simulates one wheel of a rigidbody car with a downward raycast each physics step. If the ray
 * hits something outside the car's own hierarchy within suspensionRange plus wheelRadius, the
 * wheel computes suspension spring and damping, plus sideways and forward friction. That friction
 * blends toward slip values as slip grows. The sum is applied at the hit point on the root
 * rigidbody, and driven wheels also report forward friction to car. The Graphic child is placed at
 * the contact point or at full extension, and spun from speed. A rise in GameManager.Wheelie
 * triggers a short particle burst.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Wheel : MonoBehaviour {
	public LayerMask	mask = 196608;

	public bool		doWheelie = true;
	public bool		frontWheel = false;
	public string   hitname = string.Empty;
	public float 	mass = 1;
	public float 	wheelRadius = 0;
	public float 	suspensionRange = 0;
	public float 	suspensionForce = 0;
	public float 	suspensionDamp = 0;
	public float 	compressionFrictionFactor = 0;
	public float 	sidewaysFriction = 0;
	public float 	sidewaysDamp = 0;
	public float 	sidewaysSlipVelocity = 0;
	public float 	sidewaysSlipForce = 0;
	public float 	sidewaysSlipFriction = 0;
	public float 	sidewaysStiffnessFactor = 0;
	public float 	forwardFriction = 0;
	public float 	forwardSlipVelocity = 0;
	public float 	forwardSlipForce = 0;
	public float 	forwardSlipFriction = 0;
	public float 	forwardStiffnessFactor = 0;
    /// <summary>
    /// Each step, the used friction moves deltaTime/frictionSmoothing of the way to its target.
    /// </summary>
    public float    frictionSmoothing = 1;

    private RaycastHit  hit;
	private Rigidbody 	parent;
	private Transform 	graphic;
	private float 		wheelCircumference = 0;

	private float 	 	usedSideFriction = 0;
	private float 		usedForwardFriction = 0;
	/// <summary>
	/// Slip from the previous step feeds the next step's stiffness blend.
	/// </summary>
	private float 		sideSlip = 0;
	private float 		forwardSlip = 0;

	/// <summary>
	/// True while the ray finds no ground.
	/// </summary>
	public bool 		wheeloff = false;

	//car controller
	public Car 			car;
	public bool 		driven = false;
	/// <summary>
	/// Wheel surface speed, subtracted from the contact's forward velocity and used to spin the
	/// graphic.
	/// </summary>
	public float 		speed = 0;

	//wheelies
	private int			oldWheelie = 0;
	
	/// <summary>
	/// Caches the root rigidbody, the Graphic child and the circumference; FixedUpdate uses all
	/// three, so this must run first.
	/// </summary>
	public void Main () {
		parent = transform.root.rigidbody;
		graphic = transform.FindChild("Graphic");
		wheelCircumference = wheelRadius * Mathf.PI * 2;
	}
	
	public void Start () {
		//do nothing
	}
	
	public void FixedUpdate () {
		if (!GameManager.pausing && GameManager.can_start) {
			Vector3 fwd = transform.TransformDirection(Vector3.down);
	        Vector3 pos = transform.position, bPos = pos;
	        Debug.DrawRay(transform.position, fwd * (suspensionRange + wheelRadius), Color.green);

	        // Hits on the car's own colliders are ignored, so the ray never rests on the car
	        // itself.
	        if (Physics.Raycast(transform.position, fwd, out hit, suspensionRange + wheelRadius, mask.value) && hit.collider.transform.root != transform.root) {

				// Touching an object named with "Level" clears these GameManager flags.
				if (hit.transform.name.IndexOf ("Level") > -1 && GameManager.jumping) GameManager.jumping = false;
				if (hit.transform.name.IndexOf ("Level") > -1 && GameManager.resetting) GameManager.resetting = false;
				if (hit.transform.name.IndexOf ("Level") > -1 && GameManager.mirroring) GameManager.mirroring = false;
				wheeloff = false;
	            Vector3 velocity = parent.GetPointVelocity(hit.point);
	            // Smoothing fraction for this step, used by the used-friction lerps below.
	            float lerpValue = Time.deltaTime / frictionSmoothing;

                
	            // Suspension force
	            float displacement = (hit.distance / (suspensionRange + wheelRadius)) * -1 + 1;
	            // Displacement is 1 at zero hit distance and 0 at full reach; a hit at 0.3 of a
	            // 0.6 reach gives 0.5, half of suspensionForce pushing back up the ray.
	            Vector3 suspensionVector = (-fwd) * (displacement * suspensionForce);

                
	            // Suspension damping
	            Vector3 localVelocity = transform.InverseTransformDirection(velocity);
	            // Only local y velocity, along the suspension axis, is kept for damping.
	            Vector3 localVelocityPlanar = new Vector3(0, localVelocity.y, 0);
	            Vector3 worldVelocityPlanar = transform.TransformDirection(localVelocityPlanar);
	            Vector3 dampingVector = worldVelocityPlanar * (suspensionDamp * -1);

                
	            // Sideways friction (and slip)
	            float slideVelocity = localVelocity.x;

	            // Stiffness moves from grip toward slip friction by the square of last step's
	            // slip, then toward compression-scaled stiffness by compressionFrictionFactor.
	            float tempSideStiff = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip);
	            tempSideStiff = Mathf.Lerp(tempSideStiff, tempSideStiff * (displacement * 1), compressionFrictionFactor);
	            usedSideFriction = Mathf.Lerp(usedSideFriction, tempSideStiff, lerpValue);
                Vector3 slideFrictionVector = transform.TransformDirection(new Vector3(slideVelocity * -1, 0, 0)) * usedSideFriction;

	            // Blends a force-based and a velocity-based slip measure by
	            // sidewaysStiffnessFactor.
	            sideSlip = Mathf.Lerp(slideFrictionVector.magnitude / sidewaysSlipForce, slideVelocity / sidewaysSlipVelocity, sidewaysStiffnessFactor);

                
	            // Forward friction (and slip)
	            float driveVelocity = localVelocity.z - speed; // Different to sideways friction since wheels rotate under (controlled by the car's engine script)

	            float tempForwardStiff = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip);
	            tempForwardStiff = Mathf.Lerp(tempForwardStiff, tempForwardStiff * (displacement * 1), compressionFrictionFactor);
	            
	            usedForwardFriction = Mathf.Lerp(usedForwardFriction, tempForwardStiff, lerpValue);

	            // Only this drive friction is scaled by GameManager.nitro when the forces are
	            // summed and applied.
	            Vector3 driveFrictionVector = (transform.TransformDirection(new Vector3(0, 0, driveVelocity * -1)) * usedForwardFriction);
	            
	            forwardSlip = Mathf.Lerp(driveFrictionVector.magnitude / forwardSlipForce, driveVelocity / forwardSlipVelocity, forwardStiffnessFactor);

                
	            // Side (anti-slip) damping
	            Vector3 sideDampingVector = worldVelocityPlanar * (sidewaysDamp * -1);

                
	            // Apply forces caused by the wheel
	            parent.AddForceAtPosition(suspensionVector + dampingVector + (driveFrictionVector * GameManager.nitro) + slideFrictionVector + sideDampingVector, hit.point);
	            // Driven wheels pass the engine the forward friction term, scaled by deltaTime.
	            if (driven) car.AddForceOnMotor(driveVelocity * usedForwardFriction * Time.deltaTime);
	            
	            // The graphic sits one wheel radius short of the hit point along the ray.
	            graphic.position = bPos + fwd * (hit.distance - wheelRadius);
	        }
	        else {
	            // Without ground, the wheel hangs at full suspension extension.
	            graphic.position = bPos + fwd * suspensionRange;
				wheeloff = true;
	        }

			// speed over circumference is revolutions per second, and times 360 gives degrees;
			// speed 2π at radius 1 turns 360 degrees per second.
			graphic.transform.Rotate((360 * (speed / wheelCircumference)) * Time.deltaTime, 0,0);

			if (GameManager.Wheelie > oldWheelie && doWheelie) {
				oldWheelie = GameManager.Wheelie;
				StartCoroutine(wheelieParticles ());
			}
		}
	}
			
	
	
	
	//coroutines
	IEnumerator wheelieParticles() {
		// Emits for 0.4 seconds when car effects are on; otherwise it ends at once.
		if (GameManager.opt_carfx) {
			graphic.Find ("CarPartiles_Wheels").particleEmitter.emit = true;
			yield return new WaitForSeconds (0.4f);
			graphic.Find ("CarPartiles_Wheels").particleEmitter.emit = false;
		}
	}
	
}
