/*
 * Recolours a UI Text's mesh vertically. It reads every vertex and finds the highest and lowest y.
 * Each vertex then gets a colour between bottomColor and topColor according to its height
 * fraction. center places the even blend of the two colours, so the ramp is two straight pieces
 * meeting at that height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextGradient")]
[RequireComponent(typeof(Text))]
public class UICustomTextGradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;

    [Range(0.0f, 1.0f)]
    public float center = 0.5f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (IsActive() == false)
        {
            return;
        }

        int count = vh.currentVertCount;

        if(count == 0)
        {
            return;
        }

        List<UIVertex> vertexs = new List<UIVertex>();

        for(int i=0; i< count; i++)
        {
            UIVertex uiVertex = new UIVertex();
            vh.PopulateUIVertex(ref uiVertex, i);
            vertexs.Add(uiVertex);
        }
        float topY = vertexs[0].position.y;
        float buttomY = vertexs[0].position.y;

        // Vertex 0 seeds both extremes; else-if suffices because a y above the top cannot also be
        // below the bottom.
        for(int i=1; i<count; i++)
        {
            float y = vertexs[i].position.y;
            if(y > topY)
            {
                topY = y;
            }
            else if(y < buttomY)
            {
                buttomY = y;
            }
        }

        float height = topY - buttomY;

        for(int i=0; i<count; i++)
        {
            UIVertex uiVertex = vertexs[i];
            // The fraction is 0 at the lowest vertex and 1 at the highest.
            Color32 color32 = CenterColor(bottomColor, topColor, (uiVertex.position.y - buttomY) / height);
            uiVertex.color = color32;
            vh.SetUIVertex(uiVertex, i);
        }

    }

    Color32 CenterColor(Color32 bc, Color32 tc, float time)
    {
        // A center of exactly 0 or 1 paints the whole text in one flat colour.
        if(center == 0f)
        {
            return bc;
        }
        if(center == 1f)
        {
            return tc;
        }
        Color32 cc = Color32.Lerp(bottomColor, topColor, 0.5f);
        Color32 retColor = tc;
        // With center 0.25, fraction 0.125 lands halfway from bottomColor to the midpoint, and
        // 0.625 lands halfway from the midpoint to topColor.
        if (time < center)
        {
            retColor = Color32.Lerp(bottomColor, cc, time / center);
        }
        else
        {
            retColor = Color32.Lerp(cc, topColor, (time - center) / (1 - center));
        }
        return retColor;
    }
}
