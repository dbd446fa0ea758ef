// Stand-in for the Unity engine: sound, text, sprites, renderers, materials, lights, particles and animators, holding the state the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class Material : Object
	{
		Dictionary<string, object> p;
		public Color color = Color.white;
		T Get<T>(string n) { return p != null && p.TryGetValue(n, out object v) && v is T t ? t : default(T); }
		void Set(string n, object v) { (p ??= new Dictionary<string, object>())[n] = v; }
		public void SetFloat(string n, float v) { Set(n, v); }
		public float GetFloat(string n) { return Get<float>(n); }
		public void SetColor(string n, Color v) { if (n == "_Color") color = v; else Set(n, v); }
		public Color GetColor(string n) { return n == "_Color" ? color : Get<Color>(n); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, maxDistance = 500;
		public bool loop, ignoreListenerVolume;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop here, even for a clip that would have ended in Unity.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		/// <summary>
		/// Gives the same object as sharedMaterial here, where Unity copies the shared material on
		/// first access so that changes stay on this renderer.
		/// </summary>
		public Material material { get { return _material; } set { _material = value; } }
		public Material sharedMaterial { get { return _material; } set { _material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> p;
		public float speed = 1;
		T Get<T>(string n) { return p != null && p.TryGetValue(n, out object v) && v is T t ? t : default(T); }
		void Set(string n, object v) { (p ??= new Dictionary<string, object>())[n] = v; }
		public void SetInteger(string n, int v) { Set(n, v); }
		public int GetInteger(string n) { return Get<int>(n); }
		public void SetBool(string n, bool v) { Set(n, v); }
		public void SetTrigger(string n) { Set(n, true); }
	}
}
