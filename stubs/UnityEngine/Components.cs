// Stand-in for Unity's physics, rendering, animation, audio and camera components: they keep what the scripts set.
namespace UnityEngine {
	public class Collider2D : Component {
	}

	/// <summary>
	/// Keeps the velocity set and the force added; nothing moves by them.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public Vector2 force;

		/// <summary>
		/// Forces only add up in this stub; unlike Unity, no physics step turns them into velocity
		/// or clears them.
		/// </summary>
		public void AddForce (Vector2 added) {
			force = new Vector2 (force.x + added.x, force.y + added.y);
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapCircle (Vector3 point, float radius, LayerMask layerMask) {
			foreach (GameObject g in Engine.objects) {
				Collider2D collider = g.GetComponent<Collider2D> ();
				Vector3 d = g.transform.position - point;
				if (collider != null && g.activeSelf && (layerMask.value & (1 << g.layer)) != 0 && d.x * d.x + d.y * d.y <= radius * radius) {
					return collider;
				}
			}
			return null;
		}
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class SpriteRenderer : Renderer {
		public bool flipX;
	}

	public class Sprite {
		public string name;
	}

	public class Animator : Component {
		readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bools [name] = value;
		}

		public bool GetBool (string name) {
			bool value;
			return bools.TryGetValue (name, out value) && value;
		}
	}

	public class AudioClip {
		public float length;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;

		/// <summary>
		/// Playing never ends in this stub: isPlaying stays true, while in Unity it turns false
		/// when the clip finishes.
		/// </summary>
		public void Play () {
			isPlaying = true;
		}
	}

	/// <summary>
	/// An orthographic camera: viewport (0.5, 0.5) at its position, 2 × orthographicSize high.
	/// </summary>
	public class Camera : Component {
		public float orthographicSize = 5f;
		const float aspect = 16f / 9f;

		public Vector3 WorldToViewportPoint (Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3 (d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 v) {
			return transform.position + new Vector3 ((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
		}
	}

	public class TextMesh : Component {
		public string text;
	}
}
