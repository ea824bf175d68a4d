// Stand-in for the Unity engine: renderers, sprites and textures keep what they are given for the start program to show.
using System.Collections.Generic;

namespace UnityEngine
{
    // Only handed on: pixels are never read.
    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are dropped, so the texture has no size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// The pivot is ignored, unlike Unity, which keeps it in Sprite.pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool enabled { get; set; } = true;
    }

    public class LineRenderer : Component
    {
        readonly List<Vector3> positions = new List<Vector3>();
        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }

        public int positionCount
        {
            get => positions.Count;
            set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); }
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }
}
