/*
 * Stops the physics engine from reporting collisions between this object's collider and each of
 * its four wheel colliders, set once at Start.
 */
using System;
using UnityEngine;

[Serializable]
public class CarWheelColliderSetup : MonoBehaviour
{
	public Collider w_FL;

	public Collider w_FR;

	public Collider w_BL;

	public Collider w_BR;

	public void Start()
	{
		Physics.IgnoreCollision(w_FL.collider, collider);
		Physics.IgnoreCollision(w_FR.collider, collider);
		Physics.IgnoreCollision(w_BL.collider, collider);
		Physics.IgnoreCollision(w_BR.collider, collider);
	}

	public void Main()
	{
	}
}
