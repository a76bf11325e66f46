using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Trike variant of the wheel setup: two front wheels and one middle wheel, each ignored against
/// the body collider.
/// </summary>
[Serializable]
public class CarWheelColliderSetupTrike : MonoBehaviour
{
	public Collider w_FL;

	public Collider w_FR;

	public Collider w_M;

	public void Start()
	{
		// Each wheel field must be assigned; an unset one throws and skips the pairs after it.
		Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(w_FL.collider, typeof(Collider)), (Collider)RuntimeServices.Coerce(collider, typeof(Collider)));
		Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(w_FR.collider, typeof(Collider)), (Collider)RuntimeServices.Coerce(collider, typeof(Collider)));
		Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(w_M.collider, typeof(Collider)), (Collider)RuntimeServices.Coerce(collider, typeof(Collider)));
	}

	public void Main()
	{
	}
}
