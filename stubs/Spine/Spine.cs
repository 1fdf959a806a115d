// Stand-in for the Spine runtime (Esoteric Software spine-csharp 3.x, namespace Spine; not served by NuGet here):
// plain data classes holding what src/ reads and writes (SkeletonAnimationDressup builds a region attachment
// backed by a whole-texture atlas region; the close animations fade Skeleton.a). Nothing is drawn. The fields
// that spine-csharp keeps internal but src/ writes in lower case (RegionAttachment.offset/.y, Skeleton.a) are public.
using System;

namespace Spine
{
    public enum TextureWrap
    {
        ClampToEdge
    }

    public class AtlasPage
    {
        public string name;
        public object rendererObject;
        public int width, height;
        public TextureWrap uWrap, vWrap;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public int width, height;
        public int originalWidth, originalHeight;
        public bool rotate;
    }

    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "name cannot be null");
            }
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class RegionAttachment : Attachment
    {
        // Corner indices of the uvs/offset arrays, as spine-csharp.
        private const int BLX = 0, BLY = 1, ULX = 2, ULY = 3, URX = 4, URY = 5, BRX = 6, BRY = 7;

        internal float x, rotation, scaleX = 1, scaleY = 1, width, height;
        public float y;
        public float[] offset = new float[8];
        internal float[] uvs = new float[8];

        public RegionAttachment(string name)
            : base(name)
        {
        }

        public float X { get { return x; } set { x = value; } }
        public float Y { get { return y; } set { y = value; } }
        public float Rotation { get { return rotation; } set { rotation = value; } }
        public float ScaleX { get { return scaleX; } set { scaleX = value; } }
        public float ScaleY { get { return scaleY; } set { scaleY = value; } }
        public float Width { get { return width; } set { width = value; } }
        public float Height { get { return height; } set { height = value; } }
        public string Path { get; set; }
        public object RendererObject { get; set; }

        /// <summary>Stores the texture coordinates of the four corners (u,v = one corner, u2,v2 = the other).</summary>
        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            if (rotate)
            {
                uvs[URX] = u;
                uvs[URY] = v2;
                uvs[BRX] = u;
                uvs[BRY] = v;
                uvs[BLX] = u2;
                uvs[BLY] = v;
                uvs[ULX] = u2;
                uvs[ULY] = v2;
            }
            else
            {
                uvs[ULX] = u;
                uvs[ULY] = v2;
                uvs[URX] = u;
                uvs[URY] = v;
                uvs[BRX] = u2;
                uvs[BRY] = v;
                uvs[BLX] = u2;
                uvs[BLY] = v2;
            }
        }
    }

    public class Slot
    {
        /// <summary>The attachment shown in this slot (null = none).</summary>
        public Attachment Attachment { get; set; }
    }

    public class Skeleton
    {
        /// <summary>Tint alpha of the whole skeleton (1 = opaque), faded by the close animations.</summary>
        public float a = 1;
    }
}
