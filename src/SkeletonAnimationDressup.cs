/*
 * Swaps a texture onto a Spine slot. It builds a new region attachment that copies the old one's
 * name, size, offset, path, position, rotation and scale. The new attachment is backed by an atlas
 * region covering the whole texture, whose page gets a new Sprites/Default material using that
 * texture.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SkeletonAnimationDressup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 通过挂接点创建Attachment
    /// </summary>
    /// <param name="slot">Slot</param>
    /// <param name="texture">Texture</param>
    public static Material CreateRegionAttachmentByTexture(Spine.Slot slot, Texture2D texture)
    {
        // Returns null and leaves the slot untouched when the slot is missing, its current
        // attachment is not a region attachment, or the texture is null.
        if (slot == null) return null;
        Spine.RegionAttachment oldAttachment = slot.Attachment as Spine.RegionAttachment;
        if (oldAttachment == null || texture == null) return null;
        Spine.RegionAttachment newAttachment = new Spine.RegionAttachment(oldAttachment.Name);
        newAttachment.RendererObject = CreateRegion(texture);
        newAttachment.Width = oldAttachment.Width;
        newAttachment.Height = oldAttachment.Height;
        newAttachment.offset = oldAttachment.offset;
        newAttachment.Path = oldAttachment.Path;
        newAttachment.X = oldAttachment.X;
        newAttachment.y = oldAttachment.Y;
        newAttachment.Rotation = oldAttachment.Rotation;
        newAttachment.ScaleX = oldAttachment.ScaleX;
        newAttachment.ScaleY = oldAttachment.ScaleY;
        // UVs 0,1,1,0 span the whole texture, matching the full-size region that CreateRegion
        // builds.
        newAttachment.SetUVs(0, 1, 1, 0, false);

        // Each call creates a new material and returns it to the caller.
        Material mat = new Material(Shader.Find("Sprites/Default"));
        mat.mainTexture = texture;
        (newAttachment.RendererObject as Spine.AtlasRegion).page.rendererObject = mat;

        slot.Attachment = newAttachment;

        return mat;
    }

    /// <summary>
    /// The region covers the full texture with no rotation, and its page clamps to the edge in both
    /// directions.
    /// </summary>
    static Spine.AtlasRegion CreateRegion(Texture2D texture)
    {
        Spine.AtlasRegion region = new Spine.AtlasRegion();
        region.width = texture.width;
        region.height = texture.height;
        region.originalWidth = texture.width;
        region.originalHeight = texture.height;
        region.rotate = false;
        region.page = new Spine.AtlasPage();
        region.page.name = texture.name;
        region.page.width = texture.width;
        region.page.height = texture.height;
        region.page.uWrap = Spine.TextureWrap.ClampToEdge;
        region.page.vWrap = Spine.TextureWrap.ClampToEdge;
        return region;
    }
}
