// A stand-in for the Unity engine: sound, lights, renderers, particles and the camera, kept as
// plain data that the host can read and set.
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; the host sets it.</summary>
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		float playingUntil = -1;

		/// <summary>True from Play until the clip's length has passed, or Stop.</summary>
		public bool isPlaying { get { return clip && Time.time < playingUntil; } }
		public void Play() { playingUntil = clip ? Time.time + clip.length : -1; }
		public void Stop() { playingUntil = -1; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public enum LightShadows { None, Hard, Soft }
	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public LightRenderMode renderMode;
		public float intensity = 1;
		public float range = 10;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public readonly System.Collections.Generic.Dictionary<string, Texture> textures = new System.Collections.Generic.Dictionary<string, Texture>();

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		public bool castShadows = true;
		public bool receiveShadows = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }

		internal override void ResetClone() { base.ResetClone(); materials = materials.Select(m => new Material { color = m.color, shader = m.shader }).ToArray(); }
	}

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize, maxSize;
		public Vector3 localVelocity;
		/// <summary>The host sets it, as the particles it would have.</summary>
		public int particleCount;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The Camera of the active object named "Main Camera".</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.Find("Main Camera");
				return go ? go.GetComponent<Camera>() : null;
			}
		}
	}
}
