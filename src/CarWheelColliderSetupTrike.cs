/*
 * At Start, tells the physics engine to ignore contacts between this object's collider and each of
 * its three wheel colliders, two front and one middle.
 */
using System;
using UnityEngine;

[Serializable]
public class CarWheelColliderSetupTrike : MonoBehaviour
{
	public Collider w_FL;

	public Collider w_FR;

	public Collider w_M;

	public void Start()
	{
		Physics.IgnoreCollision(w_FL.collider, collider);
		Physics.IgnoreCollision(w_FR.collider, collider);
		Physics.IgnoreCollision(w_M.collider, collider);
	}

	public void Main()
	{
	}
}
