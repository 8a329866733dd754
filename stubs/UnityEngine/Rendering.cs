// Stand-in for Unity's sprites, cameras, animators and sound (UnityEngine is an engine and is not
// rebuilt): they keep the state the scripts set and read; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public abstract class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public abstract Bounds bounds { get; }
	}

	public class SpriteRenderer : Renderer
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds
		{
			get
			{
				Vector3 l_scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * l_scale.x), Mathf.Abs(size.y * l_scale.y), 0));
			}
		}
	}

	/// <summary>An orthographic camera looking along z at its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect => Screen.width * rect.width / (Screen.height * rect.height);

		internal bool Sees(Bounds bounds)
		{
			Vector3 l_centre = transform.position;
			float l_halfWidth = orthographicSize * aspect;
			return bounds.max.x > l_centre.x - l_halfWidth && bounds.min.x < l_centre.x + l_halfWidth
				&& bounds.max.y > l_centre.y - orthographicSize && bounds.min.y < l_centre.y + orthographicSize;
		}
	}

	/// <summary>Keeps the parameters the scripts set.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		internal override void OnCloned() { m_parameters = new Dictionary<string, object>(m_parameters); }
		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public bool GetBool(string name) => m_parameters.TryGetValue(name, out object l_value) && (bool)l_value;
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		public int GetInteger(string name) => m_parameters.TryGetValue(name, out object l_value) ? (int)l_value : 0;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays its clip in time: a clip that does not loop stops after its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool m_playing;
		float m_startTime;
		public bool isPlaying => m_playing && clip != null && (loop || Time.time - m_startTime < clip.length);
		public void Play() { m_playing = true; m_startTime = Time.time; }
		public void Stop() { m_playing = false; }
	}
}
