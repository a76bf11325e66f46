/*
 * Simulates one trike wheel with a downward raycast. Each physics step, when the ray hits
 * something outside the vehicle's own hierarchy, it applies spring, damping, forward and sideways
 * friction forces to the root rigidbody at the contact point, then moves the child "Graphic" onto
 * the surface. It only runs while GameManager is neither pausing nor waiting to start, and relies
 * on parent, graphic and wheelCircumference being set by Main. Driven wheels pass their forward
 * force to CarTrike.AddForceOnMotor, while free wheels track ground speed in speed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WheelTrike : MonoBehaviour {
	public LayerMask mask = 196608;
		
	public float mass = 1.0f;
	public float wheelRadius = 0;
	public float suspensionRange = 0;
	public float suspensionForce = 0;
	public float suspensionDamp = 0;
	public float compressionFrictionFactor = 0;
	public float sidewaysFriction = 0;
	public float sidewaysDamp = 0;
	public float sidewaysSlipVelocity = 0;
	public float sidewaysSlipForce = 0;
	public float sidewaysSlipFriction = 0;
	public float sidewaysStiffnessFactor = 0;
	public float forwardFriction = 0;
	public float forwardSlipVelocity = 0;
	public float forwardSlipForce = 0;
	public float forwardSlipFriction = 0;
	public float forwardStiffnessFactor = 0;
	public float frictionSmoothing = 1.0f;
							
	private RaycastHit hit;
	private Rigidbody parent;
	private Transform graphic;
	
	private float wheelCircumference = 0;
	
	private float usedSideFriction = 0;
	private float usedForwardFriction = 0;
	
	private float sideSlip = 0;
	private float forwardSlip = 0;
	

	public bool wheeloff = false;
	public CarTrike car;
	public bool driven = false;
	public float speed = 0;
	public bool brake = false;
	public bool skidbrake = false;
	private int oldWheelie = 0;
		
	public void FixedUpdate() {
		if (!GameManager.pausing && GameManager.can_start) {
			Vector3 suspensionDir = transform.TransformDirection(Vector3.down);
			// The ray is suspensionRange + wheelRadius long, and hits on colliders under this
			// wheel's own root are ignored.
			if (Physics.Raycast(transform.position, suspensionDir, out hit, suspensionRange + wheelRadius, mask.value)
					&& !(hit.collider.transform.root == transform.root)) {
				// Touching any object whose name contains "Level" clears the jumping, resetting
				// and mirroring flags.
				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.jumping)
					GameManager.jumping = false;
				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.resetting)	
					GameManager.resetting = false;
				if(hit.transform.name.IndexOf("Level") > -1 && GameManager.mirroring)	
					GameManager.mirroring = false;
				
				Vector3 pointVelocity = parent.GetPointVelocity(hit.point);
				
				wheeloff = false;
				
				// Flipped next line so that 1 means fully compressed and 0 means the ray's end;
				// e.g. range 0.5, radius 0.5, hit at 0.25 gives 0.25, then 0.75, i.e. 75% of
				// suspensionForce pushes along the wheel's up.
				float distanceFraction = hit.distance / (suspensionRange + wheelRadius); //how close it is
				distanceFraction = distanceFraction * -1 + 1;
				Vector3 suspensionHitForce = (-suspensionDir) * distanceFraction * suspensionForce; //the force from hit
				
				Vector3 localVelocity = transform.InverseTransformDirection(pointVelocity);
				// Keeping only local y velocity makes this damping resist suspension travel alone.
				localVelocity.z = localVelocity.x = 0;
				Vector3 suspensionDampingForce = transform.TransformDirection(localVelocity) * (suspensionDamp * -1); //modified to be local rather than global 
				
				//now the forward, motor wheels
				float forwardSpeedDifference = transform.InverseTransformDirection(pointVelocity).z - speed;
				
				// Mathf.Lerp clamps its t, so once forwardSlip squared reaches 1 the friction is
				// all forwardSlipFriction.
				float usedForwardFriction = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip); //calculate actual friction from slip...
				// compressionFrictionFactor 0 ignores compression; 1 scales friction fully by
				// distanceFraction.
				usedForwardFriction = Mathf.Lerp(usedForwardFriction, usedForwardFriction * distanceFraction * 1, compressionFrictionFactor); //...and then compression
				
				// The local shadows the field, hence "this.". Each step moves
				// deltaTime/frictionSmoothing of the way, e.g. 0.02/0.1 = 20%; smoothing at or
				// below deltaTime jumps straight there.
				if(frictionSmoothing > 0)
					this.usedForwardFriction = Mathf.Lerp(this.usedForwardFriction, usedForwardFriction, Time.deltaTime / frictionSmoothing);
				else
					this.usedForwardFriction = usedForwardFriction;
				
				Vector3 forwardFrictionForcePre = transform.TransformDirection(new Vector3(0, 0, forwardSpeedDifference * -1)) * this.usedForwardFriction;
				// Slip blends a force ratio and a speed ratio by forwardStiffnessFactor. It can go
				// negative, but only its square is used on the next step.
				forwardSlip = Mathf.Lerp(forwardFrictionForcePre.magnitude / forwardSlipForce, forwardSpeedDifference / forwardSlipVelocity, forwardStiffnessFactor); //calculate resulting slip
				
				// Nitro scales only the applied force; the slip above was taken from the unscaled
				// force.
				Vector3 forwardFrictionForce = forwardFrictionForcePre * GameManager.nitro; //jus for the fun of it
				
				
				//now the sideways friction
				float sideVelocity = transform.InverseTransformDirection(pointVelocity).x;
				float usedSidewaysFriction = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip);
				usedSidewaysFriction = Mathf.Lerp(usedSidewaysFriction, usedSidewaysFriction * distanceFraction * 1, compressionFrictionFactor);
				
				if(frictionSmoothing > 0)	
					this.usedSideFriction = Mathf.Lerp(usedSideFriction, usedSidewaysFriction, Time.deltaTime / frictionSmoothing);
				else
					this.usedSideFriction = usedSidewaysFriction;
				
				Vector3 sidewaysFrictionForce = transform.TransformDirection(new Vector3(sideVelocity * -1, 0, 0)) * usedSideFriction;
				sideSlip = Mathf.Lerp(sidewaysFrictionForce.magnitude / sidewaysSlipForce, sideVelocity / sidewaysSlipVelocity, sidewaysStiffnessFactor);
			
				Vector3 localVelocity2 = transform.InverseTransformDirection(pointVelocity);
				// Keeping only local x velocity makes this damping act sideways only.
				localVelocity2.z = localVelocity2.y = 0;
				Vector3 sidewaysDampingForce = transform.TransformDirection(localVelocity2) * (sidewaysDamp * -1); //modified to be local rather than global 
				
				
//				all this is for the car!
				parent.AddForceAtPosition(suspensionHitForce + suspensionDampingForce + forwardFrictionForce + sidewaysFrictionForce + sidewaysDampingForce, hit.point);
				
				// A free wheel's speed becomes the contact point's forward speed in one step, e.g.
				// speed 3, ground 5, difference 2, speed 5.
				if(driven)
					car.AddForceOnMotor(forwardSpeedDifference * this.usedForwardFriction * Time.deltaTime);
				else
					speed += forwardSpeedDifference;
				
				// Puts the graphic's centre wheelRadius above the hit, so the wheel sits on the
				// surface.
				graphic.position = transform.position + suspensionDir * (hit.distance - wheelRadius);

				
			} else {
				// Airborne, the graphic hangs at full suspension reach.
				graphic.position = transform.position + suspensionDir * suspensionRange;
				wheeloff = true;
			}
			
//			rotate graphic

			graphic.transform.Rotate(360 * (speed / wheelCircumference) * Time.deltaTime, 0, 0);
			
			//wheelie timers
			if (oldWheelie < GameManager.Wheelie)
			{
				// Jumping straight to the new count means several Wheelie increments between steps
				// give one burst.
				oldWheelie = GameManager.Wheelie;
				StartCoroutine_Auto(wheelieParticles());
			}
			
		}
	}
	
	public IEnumerator wheelieParticles() {
		// Emission turns on only with opt_carfx, yet is always switched off after 0.4 s.
		if(GameManager.opt_carfx)
			graphic.Find("CarPartiles_Wheels").particleEmitter.emit = true;
		yield return new WaitForSeconds(0.4f);
		graphic.Find("CarPartiles_Wheels").particleEmitter.emit = false;
	}
	
	public void Main () {
		parent = transform.root.rigidbody;
		graphic = transform.FindChild("Graphic");
		// E.g. radius 0.5 gives about 3.14, so speed 3.14 spins the graphic 360 degrees a second.
		wheelCircumference = wheelRadius * Mathf.PI * 2;
	}
}
