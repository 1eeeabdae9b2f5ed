// Stand-in for the engine's components that have no behaviour of their own here (no rendering, no sound):
// Camera, AudioListener, AudioSource, AudioClip, Animator, Renderer, Material, TextMesh, GUIText. They keep
// what is set on them, for the scripts and the host to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>The enabled cameras on active objects.</summary>
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
	}

	public class AudioListener : Behaviour { }

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A blank clip of that many samples.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, maxDistance = 500, spatialBlend;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		Dictionary<Transform, Quaternion> pose;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetTrigger(string name) { bools[name] = true; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetLayerWeight(int layer, float weight) { weights[layer] = weight; }
		public float GetLayerWeight(int layer) { return weights.TryGetValue(layer, out float v) ? v : 0; }

		/// <summary>As a clip does each frame before LateUpdate, the bones go back to the pose they first had.</summary>
		internal void Pose()
		{
			if (pose == null)
				pose = GetComponentsInChildren<Transform>().Where(t => t != transform).ToDictionary(t => t, t => t.localRotation);
			foreach (var bone in pose)
				bone.Key.localRotation = bone.Value;
		}
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material instance;
		public bool enabled = true;
		public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}
}
