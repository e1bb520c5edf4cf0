// Plain stand-in for the Unity engine, which is not rebuilt here: the components and assets the
// game's scripts touch. They hold their values and leave a readable trace; nothing is rendered,
// projected or simulated. The camera looks straight down from its position as an orthographic
// camera; its rotation is ignored.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public class Projector : Behaviour {}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }

		public void Play() { isPlaying = true; }
		public void Emit(int count) { particleCount += count; }
	}

	public class Camera : Behaviour
	{
		/// <summary>Half the screen's height in world units.</summary>
		public float orthographicSize = 5;

		/// <summary>The scene's first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.scene)
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled && g.activeInScene) return c;
				}
				return null;
			}
		}

		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>A downward ray from the point above that screen point (x right, y up).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel, c.y,
				c.z + (position.y - Screen.height / 2f) * unitsPerPixel), -Vector3.up);
		}

		/// <summary>Screen pixels of a world point; z is its distance below the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - c.x) / unitsPerPixel,
				Screen.height / 2f + (position.z - c.z) / unitsPerPixel, c.y - position.y);
		}
	}

	public class Material : Object {}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
