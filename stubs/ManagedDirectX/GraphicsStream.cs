// Stand-in for Microsoft's Managed DirectX, which no package registry serves and which cannot
// run on Linux. It draws and plays nothing, keeps what it is given, and only lets the program's
// code run.
using System;
using Microsoft.DirectX.Direct3D;

namespace Microsoft.DirectX
{
    /// <summary>Stream over a locked vertex buffer; writes go into the buffer.</summary>
    public class GraphicsStream : IDisposable
    {
        private readonly VertexBuffer m_vb;
        private int m_iPosition;
        private bool m_bDisposed;

        internal GraphicsStream(VertexBuffer vb, int iPosition)
        {
            m_vb = vb;
            m_iPosition = iPosition;
        }

        /// <summary>Copies the vertices into the buffer at the current position.</summary>
        public void Write(CustomVertex.TransformedColored[] data)
        {
            if (m_bDisposed) throw new ObjectDisposedException(nameof(GraphicsStream));
            if (data == null) throw new ArgumentNullException(nameof(data));
            Array.Copy(data, 0, m_vb.Vertices, m_iPosition, data.Length);
            m_iPosition += data.Length;
        }

        /// <summary>Closes the stream.</summary>
        public void Dispose()
        {
            m_bDisposed = true;
        }
    }
}
