/*
 * Widens the gaps between characters of a UI Text. The text is split on newlines, and each line is
 * mapped to a range of the six-vertices-per-character stream. Every character after the first in a
 * line moves right by _textSpacing times its place in that line. Moved vertices are written back
 * into the VertexHelper's four-corners-per-quad layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1.0f;

    public override void ModifyMesh(VertexHelper vh)
    {
        
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        Text txtGameObject = GetComponent<Text>();
        if (txtGameObject == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        //将字符串拆分成一段一段，为了统一计算
        var lineText = txtGameObject.text.Split('\n');
        Line[] lines = new Line[lineText.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            if (i == 0)
            {
                lines[i] = new Line(0, lineText[i].Length + 1);
            }
            else if (i > 0 && i < lines.Length - 1)
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, lineText[i].Length + 1);
            }
            else
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, lineText[i].Length);
            }
        }
        for (int i = 0; i < lines.Length; i++)
        {
            //x坐标偏移，分为两种
            for (int sI = lines[i].StartVertexIndex + 6; sI <= lines[i].EndVertexIndex; sI+=1)
            {
                    if (sI >= 0 && sI < verts.Count)
                    { 
                        //排除溢出情况
                        var vertex = verts[sI];
                        vertex.position += new Vector3(_textSpacing * ((sI - lines[i].StartVertexIndex) / 6), 0, 0);
                        verts[sI] = vertex;
                        // Stream slots 0–2 and 4 of each character map to quad corners 0–2 and 3
                        // at index sI / 6 × 4 plus the corner; slots 3 and 5 repeat corners
                        // already written.
                        if(sI % 6 <= 2)
                        {
                            vh.SetUIVertex(vertex, (sI / 6 * 4 + sI % 6));
                        }
                        if (sI % 6 == 4)
                        {
                            vh.SetUIVertex(vertex, (sI / 6 * 4 + sI % 6 - 1));
                        }
                    }
            }
        }
    }
}
/// <summary>
/// Inclusive vertex range of one text line, six vertices per character: start 18 with length 2 ends
/// at 29.
/// </summary>
public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;
    public int StartVertexIndex
    {
        get { return _startVertexIndex; }
    }
    public int EndVertexIndex
    {
        get { return _endVertexIndex; }
    }
    public int VertexCount
    {
        get { return _vertexCount; }
    }
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }
}
