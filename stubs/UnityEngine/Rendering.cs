// Stand-in for Unity's renderers, lights and art (sprites, materials, textures): they hold what is set; nothing is drawn.
namespace UnityEngine
{
	public class Sprite : Object
	{
		protected Sprite() { }
		public Texture texture { get; set; }
	}
	public class Texture : Object { protected Texture() { } }

	public class Material : Object
	{
		internal Material() { }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial { get; set; } = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public int positionCount { get { return positions.Length; } set { System.Array.Resize(ref positions, value); } }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TrailRenderer : Renderer
	{
		public Gradient colorGradient { get; set; }
		/// <summary>
		/// Does nothing here; Unity's Clear removes all points of the trail.
		/// </summary>
		public void Clear() { }
	}
}
