// Stand-in for UnityEngine built-in components and assets (Unity engine): colliders, SpriteRenderer, Animator, Camera, AudioSource, Sprite, Font, AudioClip.
namespace UnityEngine
{
	public class BoxCollider : Component { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Animator : Behaviour { }

	public class Camera : Behaviour { }

	// No sound device: a source holds what it was told to play.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class Font : Object { }
}
