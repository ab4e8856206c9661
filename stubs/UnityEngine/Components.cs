// Stand-in for the Unity engine's built-in components and services that the game's scripts
// use: physics (sphere triggers, raycasts, layers), the camera and screen, audio, particles,
// animation, renderers and materials, resources, the application and the debug log. Components
// here keep the state that the game reads back or the host shows; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal virtual float worldRadius => 0f;
		internal Vector3 center => transform.position;

		/// <summary>The Rigidbody on this object or its nearest ancestor that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class Rigidbody : Component { }

	public static class Physics
	{
		/// <summary>Hits the nearest collider on the ray within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Host.Active<Collider>())
			{
				Vector3 toCenter = c.center - ray.origin;
				float along = Vector3.Dot(toCenter, ray.direction);
				float off2 = Vector3.Dot(toCenter, toCenter) - along * along;
				float r = c.worldRadius;
				if (off2 > r * r) continue;
				float d = along - (float)Math.Sqrt(r * r - off2);
				if (d < 0) d = along + (float)Math.Sqrt(r * r - off2);
				if (d < 0 || d > maxDistance || d >= hit.distance) continue;
				hit.collider = c;
				hit.distance = d;
			}
			return hit.collider != null;
		}
	}

	public static class LayerMask
	{
		public static string LayerToName(int layer) => layer == 0 ? "Default" : Host.layers[layer] ?? "";
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 540;
	}

	/// <summary>An orthographic camera: 1920 world units across the screen's width, looking along +z.</summary>
	public class Camera : Behaviour
	{
		public static Camera main => Host.Active<Camera>().FirstOrDefault();

		public Ray ScreenPointToRay(Vector3 screen)
		{
			float k = 1920f / Screen.width;
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (screen.x - Screen.width / 2f) * k, p.y + (screen.y - Screen.height / 2f) * k, p.z), Vector3.forward);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip shot, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate, startLifetime, startSpeed;
		public int emitted { get; private set; }
		public bool isPlaying { get; private set; }
		public void Emit(int count) => emitted += count;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors;
		readonly Dictionary<string, Vector2> offsets;

		public Material()
		{
			colors = new Dictionary<string, Color>();
			offsets = new Dictionary<string, Vector2>();
		}

		public Material(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			name = source.name;
		}

		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : default;
		public void SetColor(string property, Color color) => colors[property] = color;
		public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
	}

	public static class Resources
	{
		/// <summary>A file of the Resources folder beside the build, by path without extension; null when missing.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = Path.GetTempPath();

		/// <summary>The language of the machine's UI culture, by its English name.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && culture.Parent != CultureInfo.InvariantCulture) culture = culture.Parent;
				return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void Quit() => Host.QuitRequested = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>The Java bridge exists only on Android; elsewhere it throws on construction.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className) => throw new Exception("AndroidJavaObject " + className + ": not running on Android");
		public T Call<T>(string method, params object[] args) => throw new NotSupportedException();
		public T CallStatic<T>(string method, params object[] args) => throw new NotSupportedException();
		public T GetStatic<T>(string field) => throw new NotSupportedException();
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>Stand-in for a sign-in service that cannot be had here: it only says so.</summary>
	public static class Social
	{
		public static void ShowAchievementsUI() => Console.Error.WriteLine("Social: achievements need a sign-in service, not available here");
	}
}
