using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Stops each wheel collider from colliding with the car body's own collider, so the wheels can
/// overlap the body without physics contacts between them.
/// </summary>
[Serializable]
public class CarWheelColliderSetup : MonoBehaviour
{
	public Collider w_FL;

	public Collider w_FR;

	public Collider w_BL;

	public Collider w_BR;

	public void Start()
	{
		// IgnoreCollision needs all four wheel fields assigned; an unset one throws here and the
		// remaining pairs are never ignored.
		Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(w_FL.collider, typeof(Collider)), (Collider)RuntimeServices.Coerce(collider, typeof(Collider)));
		Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(w_FR.collider, typeof(Collider)), (Collider)RuntimeServices.Coerce(collider, typeof(Collider)));
		Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(w_BL.collider, typeof(Collider)), (Collider)RuntimeServices.Coerce(collider, typeof(Collider)));
		Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(w_BR.collider, typeof(Collider)), (Collider)RuntimeServices.Coerce(collider, typeof(Collider)));
	}

	public void Main()
	{
	}
}
