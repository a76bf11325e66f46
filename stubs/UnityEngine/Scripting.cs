// A stand-in for the Unity engine: the runtime helpers that UnityScript scripts compile against,
// the AddComponentMenu attribute, and the Standard Assets' MotionBlur image effect.
using System;
using System.Collections;
using UnityEngine;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName) { }
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		/// <summary>Calls the named method; an IEnumerator result on a MonoBehaviour is started as its coroutine.</summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = target.GetType().GetMethod(name).Invoke(target, args);
			if (result is IEnumerator routine && target is MonoBehaviour behaviour) return behaviour.StartCoroutine(routine);
			return result;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value); }
		public static int parseInt(float value) { return (int)value; }
	}
}

/// <summary>The Standard Assets' motion blur image effect.</summary>
public class MotionBlur : MonoBehaviour
{
	public float blurAmount = 0.8f;
}
