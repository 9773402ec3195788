// Stand-in for Unity's camera, textures, sprites, sound and particles. No renderer, audio device or
// particle simulation: these keep the values the scripts set and read. Not Unity's code.
namespace UnityEngine
{
	public class Texture : Object { }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { }

		// Nothing is rendered here.
		public bool Create() { return true; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		// There is no audio device to play on.
		public void Play() { }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public RenderTexture targetTexture;

		public static Camera main { get { return GameObject.Find("Main Camera")?.GetComponent<Camera>(); } }

		// Orthographic: the camera's position at the screen's centre, orthographicSize world units
		// to half the screen's height.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p_camera = transform.position;
			float p_scale = Screen.height / 2f / orthographicSize;
			return new Vector3(Screen.width / 2f + (position.x - p_camera.x) * p_scale, Screen.height / 2f + (position.y - p_camera.y) * p_scale, position.z - p_camera.z);
		}
	}
}
