// Test helpers: a small track as a scene would hold it, with a car on raycast wheels.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Derived tests call BuildTrack with a car and a wheel component type, then work through car,
/// body, cam and status.
/// </summary>
public abstract class Track : Game
{
	protected MonoBehaviour car;
	protected SmoothFollow cam;
	protected GameObject status;

	/// <summary>
	/// Read through car on every access, so it is usable only after BuildTrack has run.
	/// </summary>
	protected Rigidbody body { get { return car.rigidbody; } }

	/// <summary>A ground box on layer 16, the banners, GameStatus with its teleport pads, the camera and a car.</summary>
	protected void BuildTrack<TCar, TWheel>(params string[] wheels) where TCar : MonoBehaviour where TWheel : MonoBehaviour
	{
		StartGame();
		Host.Build(() =>
		{
			// A box 1 high centred at y -0.5 puts the ground's top at y 0, just under the car's
			// start at 0.6.
			GameObject ground = new GameObject("Level_ground") { layer = 16 };
			ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
			ground.transform.position = new Vector3(0, -0.5f, 0);
			// The banners are created disabled.
			foreach (string banner in new[] { "superspinout", "trickmaster", "collectedError" }) Add<GUITexture>(banner).enabled = false;
			status = Add<gameTimer>("GameStatus").gameObject;
			for (int i = 0; i < 2; i++)
			{
				// The pads sit at x 50 and x 100, parented under GameStatus and left inactive.
				GameObject pad = Trigger("myTeleport_" + i, new Vector3(50 * (i + 1), 0.8f, 0));
				pad.transform.parent = status.transform;
				pad.active = false;
			}
			GameObject camera = new GameObject("Main Camera");
			camera.transform.position = new Vector3(0, 2, -5);
			camera.AddComponent<Camera>();
			camera.AddComponent<SphereCollider>();
			// A kinematic rigidbody keeps physics from moving the camera's collider.
			camera.AddComponent<Rigidbody>().isKinematic = true;
			camera.AddComponent<MotionBlur>();
			cam = camera.AddComponent<SmoothFollow>();
			car = BuildCar<TCar, TWheel>(wheels);
		});
	}

	/// <summary>A trigger box named name, as pickups and pads are.</summary>
	protected static GameObject Trigger(string name, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	static Transform Child(GameObject parent, string name, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go.transform;
	}

	/// <summary>
	/// Only public instance fields are found; a name TCar lacks makes GetField return null, and
	/// SetValue then throws.
	/// </summary>
	static void Set(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }

	static TCar BuildCar<TCar, TWheel>(string[] wheels) where TCar : MonoBehaviour where TWheel : MonoBehaviour
	{
		var root = new GameObject("Car");
		root.transform.position = new Vector3(0, 0.6f, 0);
		root.AddComponent<Rigidbody>().mass = 10;
		root.AddComponent<BoxCollider>().size = new Vector3(1.6f, 0.5f, 3);
		TCar script = root.AddComponent<TCar>();
		Child(root, "Mirror", Vector3.zero);
		var particles = new GameObject("particles").AddComponent<ParticleEmitter>();
		// Public fields are filled by type. All emitters share one particles object, lights and
		// trails get their own children, and clips are one second long. Transforms other than
		// wheel* become children with a sounding AudioSource. Wheel fields are set later from the
		// wheels list.
		foreach (FieldInfo field in typeof(TCar).GetFields())
		{
			if (field.FieldType == typeof(ParticleEmitter)) field.SetValue(script, particles);
			else if (field.FieldType == typeof(Light)) field.SetValue(script, Child(root, field.Name, Vector3.zero).gameObject.AddComponent<Light>());
			else if (field.FieldType == typeof(TrailRenderer)) field.SetValue(script, Child(root, field.Name, Vector3.zero).gameObject.AddComponent<TrailRenderer>());
			else if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip { name = field.Name, length = 1 });
			else if (field.FieldType == typeof(Transform) && !field.Name.StartsWith("wheel"))
			{
				// com_wheelie sits 0.2 below and 1 behind the car's centre; every other child
				// starts at the root.
				Transform child = Child(root, field.Name, field.Name == "com_wheelie" ? new Vector3(0, -0.2f, -1) : Vector3.zero);
				child.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = field.Name, length = 1 };
				field.SetValue(script, child);
			}
		}
		Set(script, "arrow", Child(root, "arrow", Vector3.up).gameObject);
		Set(script, "centerOfMass", new Vector3(0, -0.2f, 0));
		// Every name here must exist as a public field of TCar, or Set throws.
		foreach (var (name, value) in new (string, object)[] {
			("frontWheelSteering", true), ("frontWheelDrive", true), ("rearWheelDrive", true), ("minSteeringAngle", 10f), ("maxSteeringAngle", 30f),
			("highSpeed", 20f), ("motorMass", 1f), ("motorDrag", 1f), ("maxAcceleration", 20f), ("maxMotorSpeed", 20f), ("minTorque", 60f), ("maxTorque", 300f) })
			Set(script, name, value);
		foreach (string wheel in wheels)
		{
			// L is tested before R and F decides front: "RL" gives x -0.8, z -1.2, "FR" gives x
			// 0.8, z 1.2. A name with neither L nor R is centred at x 0.
			float x = wheel.Contains("L") ? -0.8f : wheel.Contains("R") ? 0.8f : 0, z = wheel.Contains("F") ? 1.2f : -1.2f;
			Transform t = Child(root, wheel, new Vector3(x, 0, z));
			// Each wheel gets a Graphic/CarPartiles_Wheels child whose emitter starts off.
			Child(Child(t.gameObject, "Graphic", Vector3.zero).gameObject, "CarPartiles_Wheels", Vector3.zero).gameObject.AddComponent<ParticleEmitter>().emit = false;
			TWheel w = t.gameObject.AddComponent<TWheel>();
			foreach (var (name, value) in new (string, float)[] {
				("wheelRadius", 0.4f), ("suspensionRange", 0.3f), ("suspensionForce", 60), ("suspensionDamp", 20), ("sidewaysFriction", 10), ("sidewaysDamp", 1),
				("sidewaysSlipVelocity", 10), ("sidewaysSlipForce", 100), ("sidewaysSlipFriction", 5), ("sidewaysStiffnessFactor", 0.5f), ("forwardFriction", 10),
				("forwardSlipVelocity", 10), ("forwardSlipForce", 100), ("forwardSlipFriction", 5), ("forwardStiffnessFactor", 0.5f) })
				Set(w, name, value);
			// The wheel is stored in the field named "wheel" plus its name, e.g. wheelFL.
			Set(script, "wheel" + wheel, t);
		}
		return script;
	}
}
