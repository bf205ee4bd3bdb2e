// Stand-in for UnityEngine's cameras, renderers, materials, text, particles, animation and sound
// components, textures and the script attributes. Camera does its screen/world arithmetic; the others
// keep their state and draw, play or sound nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A camera placed by its transform (scale ignored). Screen points are pixels from the bottom-left
	/// corner of the screen; the camera sees pixelRect, by default the whole Screen.width x Screen.height.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		/// <summary>The part of the screen the camera draws to, in fractions of the screen (0..1).</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { var r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		/// <summary>The first active, enabled camera whose GameObject is tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (var g in Host.Objects())
				{
					if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
					var c = g.components.OfType<Camera>().FirstOrDefault(x => !x.destroyed && x.isEnabled);
					if (c != null) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

		/// <summary>The ray from the near plane through a screen point (its z is ignored).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			var r = pixelRect;
			float nx = r.width > 0f ? (position.x - r.x) / r.width * 2f - 1f : 0f;
			float ny = r.height > 0f ? (position.y - r.y) / r.height * 2f - 1f : 0f;
			var t = transform;
			var rot = t.rotation;
			if (orthographic)
			{
				var local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane);
				return new Ray(t.position + rot * local, rot * Vector3.forward);
			}
			var dir = new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1f);
			return new Ray(t.position + rot * (dir * nearClipPlane), rot * dir);
		}

		/// <summary>Screen pixels of a world point; z is its distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var r = pixelRect;
			var t = transform;
			var local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				nx = local.x / (local.z * TanHalf * aspect);
				ny = local.y / (local.z * TanHalf);
			}
			return new Vector3(r.x + (nx + 1f) / 2f * r.width, r.y + (ny + 1f) / 2f * r.height, local.z);
		}
	}

	public class Renderer : Component
	{
		bool on = true;
		Material current;
		public bool enabled { get { return on; } set { on = value; } }
		/// <summary>The material (not copied per renderer: the assigned one is given back).</summary>
		public Material material
		{
			get { return current ?? (current = new Material("Default-Material")); }
			set { current = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		// Unity's new LineRenderer has two positions.
		Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Shader : Object
	{
		internal Shader(string name) { objectName = name; }
	}

	/// <summary>A material keeps its shader and named colors; color is the "_Color" one.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;

		/// <summary>From shader source text or a plain shader name: the shader is named by the text.</summary>
		public Material(string contents)
		{
			shader = new Shader(contents ?? "");
			objectName = contents ?? "";
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out var c) ? c : Color.white; }
		public bool SetPass(int pass) { return true; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ParticleEmitter : Component
	{
		/// <summary>Particles emitted by Emit calls so far (none move or die).</summary>
		public int particleCount { get; private set; }
		public void Emit() { particleCount++; }
	}

	public enum WrapMode { Default = 0, Loop = 2 }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public int layer;
	}

	/// <summary>Clips by name, each with an AnimationState; playing only marks states as playing.</summary>
	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode;

		/// <summary>The state of a clip by name, or null for an unknown name.</summary>
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { return states.Any(s => s.enabled && (s.name == name || (s.clip != null && s.clip.name == name))); }

		/// <summary>Plays a clip and stops the others of its layer.</summary>
		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var o in states) o.enabled = o == s || (o.enabled && o.layer != s.layer);
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }

		public void Stop() { foreach (var s in states) s.enabled = false; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip;
		public float pitch = 1f;
		/// <summary>Set by Play, cleared by Stop (nothing sounds, nothing ends by itself).</summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
