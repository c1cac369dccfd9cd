/*
 * Mirrors the horizontal placement of each glyph quad within its line of a Text while keeping each
 * glyph's own shape, so left-to-right layout reads right to left. ModifyMesh reads line starts
 * from the text generator and a triangle-list copy of the mesh. It then computes each character's
 * mirrored x and writes it back through ChangeVertex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec
{
    public class RightToLeftTextEffect : BaseMeshEffect
    {
        private Text _text;
        private List<UILineInfo> _lineCache = new List<UILineInfo>();
        private List<UIVertex> _vertexCache = new List<UIVertex>();

        public Text Text { get { return _text ?? (_text = GetComponent<Text>()); } }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!isActiveAndEnabled)
                return;

            if (Text == null)
                return;

            var generator = Text.cachedTextGenerator;
            generator.GetLines(_lineCache);
            vh.GetUIVertexStream(_vertexCache);

            // One less than the generator's count; zero or less means there are no glyphs to move.
            var charsPerChunk = generator.characterCount - 1;

            if (charsPerChunk <= 0)
                return;

            // The number of copies of the glyph quads in the stream: for example, 10 characters
            // and 120 vertices give 2.
            var trueVertPerChar = _vertexCache.Count / 6 / charsPerChunk;

            for (int i = 0; i < trueVertPerChar; i++)
            {
                var charOffset = charsPerChunk * i;

                for (int l = 0; l < generator.lineCount; l++)
                {
                    var theLine = _lineCache[l];
                    var firstCharIdx = theLine.startCharIdx + charOffset;
                    // This end index is exclusive. A line runs to one before the next line's
                    // start, and the last line runs to the chunk end.
                    var lastCharIdx = (l == generator.lineCount - 1 ? charsPerChunk : _lineCache[l + 1].startCharIdx - 1) + charOffset;

                    if (firstCharIdx * 6 >= _vertexCache.Count)
                        continue;

                    var left = _vertexCache[firstCharIdx * 6].position.x;
                    // Vertex 1 of the last included character, (lastCharIdx - 1) * 6 + 1, which is
                    // that character's right edge.
                    var right = _vertexCache[lastCharIdx * 6 - 5].position.x;

                    for (int c = firstCharIdx; c < lastCharIdx; c++)
                    {
                        var charLeft = _vertexCache[c * 6].position.x;
                        var charDistLeft = charLeft - left;
                        var charWidth = _vertexCache[c * 6 + 1].position.x - _vertexCache[c * 6].position.x;

                        // Equal counts mean the helper stores a flattened triangle list with six
                        // vertices per character, laid out like the stream.
                        if (vh.currentIndexCount == vh.currentVertCount)
                            for (int v = 0; v < 6; v++)
                                ChangeVertex(vh, c, v, v, charDistLeft, charWidth, left, right, 6);
                        else
                        {
                            // Otherwise the helper holds four shared vertices per quad. The stream
                            // repeats them as 0,1,2,2,3,0, so stream entry 4 is quad vertex 3.
                            ChangeVertex(vh, c, 0, 0, charDistLeft, charWidth, left, right, 4);
                            ChangeVertex(vh, c, 1, 1, charDistLeft, charWidth, left, right, 4);
                            ChangeVertex(vh, c, 2, 2, charDistLeft, charWidth, left, right, 4);
                            ChangeVertex(vh, c, 3, 4, charDistLeft, charWidth, left, right, 4);
                        }
                    }
                }
            }
        }

        private void ChangeVertex(VertexHelper vh, int charIdx, int vertOffset, int indOffset, float charDistLeft, float charWidth, float left, float right, int vertsPerChar)
        {
            var vert = _vertexCache[charIdx * 6 + indOffset];
            var reltiveVertPos = vert.position.x - left;
            // Worked example: with left 0 and right 100, a glyph 20 wide spanning 10 to 30 gets
            // new vertices at 70 and 90.
            var newVertPos = right - charDistLeft - charWidth + reltiveVertPos - charDistLeft;
            vert.position = new Vector3(newVertPos, vert.position.y, vert.position.z);
            vh.SetUIVertex(vert, charIdx * vertsPerChar + vertOffset);
        }
    }
}
