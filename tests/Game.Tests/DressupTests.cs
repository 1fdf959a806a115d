/*
 * SkeletonAnimationDressup.CreateRegionAttachmentByTexture, a public call that no screen uses: the
 * texture goes onto the slot in place of its region attachment, keeping its size and place.
 */
using UnityEngine;
using Xunit;

public class DressupTests
{
    [Fact]
    public void TextureReplacesTheSlotsRegionKeepingSizeAndPlace()
    {
        Spine.RegionAttachment old = new Spine.RegionAttachment("hat") { Width = 20, Height = 10, X = 3, Y = 4, Rotation = 90 };
        Spine.Slot slot = new Spine.Slot { Attachment = old };
        Texture2D texture = new Texture2D(64, 32);

        Material material = SkeletonAnimationDressup.CreateRegionAttachmentByTexture(slot, texture);

        Spine.RegionAttachment now = (Spine.RegionAttachment)slot.Attachment;
        Assert.NotSame(old, now);
        Assert.Equal(new[] { "hat", "20", "10", "3", "4", "90" }, new[] { now.Name, now.Width + "", now.Height + "", now.X + "", now.Y + "", now.Rotation + "" });
        Spine.AtlasRegion region = (Spine.AtlasRegion)now.RendererObject;
        Assert.Equal(64, region.width);
        Assert.Same(material, region.page.rendererObject);
        Assert.Same(texture, material.mainTexture);
        Assert.Null(SkeletonAnimationDressup.CreateRegionAttachmentByTexture(new Spine.Slot(), texture));
    }
}
