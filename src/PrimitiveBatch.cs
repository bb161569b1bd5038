/*
 * Collects colored points between Begin and End and draws them in one DrawUserPrimitives call
 * through a BasicEffect that uses the vertex colors; Begin sets the type and empties the list, End
 * counts whole primitives and draws, keeping the list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LineDrawPuzzle
{
    /// <summary>
    /// Draws the vertices added since Begin as one primitive type, in the screen pixels of the
    /// 480x800 page.
    /// </summary>
    public class PrimitiveBatch : IDisposable
    {
        private readonly GraphicsDevice device;
        private readonly BasicEffect effect;
        private readonly List<VertexPositionColor> vertices = new List<VertexPositionColor>();
        private PrimitiveType primitiveType;

        public PrimitiveBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
            // Pixel (0,0) is the top-left corner, as for SpriteBatch.
            effect = new BasicEffect(graphicsDevice)
            {
                VertexColorEnabled = true,
                Projection = Matrix.CreateOrthographicOffCenter(0, 480, 800, 0, 0, 1)
            };
        }

        public void Begin(PrimitiveType primitiveType)
        {
            this.primitiveType = primitiveType;
            vertices.Clear();
        }

        public void AddVertex(Vector2 vertex, Color color)
        {
            vertices.Add(new VertexPositionColor(new Vector3(vertex, 0), color));
        }

        public void End()
        {
            int count = vertices.Count;
            // Vertices left over after the last whole primitive are not drawn: 5 vertices make 2
            // lines in a LineList, 4 in a LineStrip and 1 triangle in a TriangleList, and any
            // other type counts as a triangle strip, giving 3.
            int primitiveCount = primitiveType == PrimitiveType.LineList ? count / 2
                : primitiveType == PrimitiveType.LineStrip ? count - 1
                : primitiveType == PrimitiveType.TriangleList ? count / 3
                : count - 2;
            // Too few vertices for one primitive, none included, draw nothing.
            if (primitiveCount > 0)
            {
                effect.CurrentTechnique.Passes[0].Apply();
                device.DrawUserPrimitives(primitiveType, vertices.ToArray(), 0, primitiveCount);
            }
        }

        public void Dispose()
        {
            effect.Dispose();
        }
    }
}
