// Stand-in for Microsoft's Managed DirectX, which no package registry serves and which cannot
// run on Linux. It draws and plays nothing, keeps what it is given, and only lets the program's
// code run.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>Kind of device.</summary>
    public enum DeviceType { Hardware = 1, Reference = 2 }

    /// <summary>How the device processes vertices.</summary>
    public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }

    /// <summary>How the back buffer is swapped.</summary>
    public enum SwapEffect { Discard = 1 }

    /// <summary>Pixel format.</summary>
    public enum Format { Unknown = 0, A8R8G8B8 = 21 }

    /// <summary>Buffers cleared by <see cref="Device.Clear"/>.</summary>
    [Flags]
    public enum ClearFlags { Target = 1 }

    /// <summary>Resource usage.</summary>
    public enum Usage { None = 0 }

    /// <summary>Memory pool of a resource.</summary>
    public enum Pool { Default = 0, Managed = 1 }

    /// <summary>Vertex buffer lock options.</summary>
    [Flags]
    public enum LockFlags { None = 0 }

    /// <summary>Kind of primitive drawn.</summary>
    public enum PrimitiveType { LineList = 2 }

    /// <summary>Sprite drawing options.</summary>
    [Flags]
    public enum SpriteFlags { None = 0, AlphaBlend = 16 }

    /// <summary>Vertex components.</summary>
    [Flags]
    public enum VertexFormats { Transformed = 4, Diffuse = 64 }

    /// <summary>Settings of a device's presentation.</summary>
    public class PresentParameters
    {
        /// <summary>Whether the device renders into a window.</summary>
        public bool Windowed { get; set; }
        /// <summary>How the back buffer is swapped.</summary>
        public SwapEffect SwapEffect { get; set; }
        /// <summary>Back buffer width in pixels.</summary>
        public int BackBufferWidth { get; set; }
        /// <summary>Back buffer height in pixels.</summary>
        public int BackBufferHeight { get; set; }
        /// <summary>Back buffer pixel format.</summary>
        public Format BackBufferFormat { get; set; }
        /// <summary>Whether a depth buffer is created.</summary>
        public bool EnableAutoDepthStencil { get; set; }
    }

    /// <summary>Device capabilities.</summary>
    public struct Caps
    {
        /// <summary>Largest texture width.</summary>
        public int MaxTextureWidth { get; internal set; }
        /// <summary>Largest texture height.</summary>
        public int MaxTextureHeight { get; internal set; }
    }

    /// <summary>Graphics device; draws nothing.</summary>
    public class Device : IDisposable
    {
        private const int MAX_TEXTURE_SIZE = 4096;
        private bool m_bDisposed;

        /// <summary>Raised by <see cref="Reset"/> before the reset.</summary>
        public event EventHandler DeviceLost;
        /// <summary>Raised by <see cref="Reset"/> after the reset.</summary>
        public event EventHandler DeviceReset;

        /// <summary>Creates a device for a window.</summary>
        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags,
            params PresentParameters[] presentationParameters)
        {
        }

        /// <summary>Capabilities; a fixed maximum texture size of 4096.</summary>
        public Caps DeviceCaps => new Caps { MaxTextureWidth = MAX_TEXTURE_SIZE, MaxTextureHeight = MAX_TEXTURE_SIZE };

        /// <summary>Vertex format of the next draw.</summary>
        public VertexFormats VertexFormat { get; set; }

        /// <summary>Whether the device was disposed.</summary>
        public bool Disposed => m_bDisposed;

        /// <summary>Does nothing.</summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil, params Rectangle[] regions) { }

        /// <summary>Does nothing.</summary>
        public void BeginScene() { }

        /// <summary>Does nothing.</summary>
        public void EndScene() { }

        /// <summary>Does nothing.</summary>
        public void Present() { }

        /// <summary>Does nothing.</summary>
        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { }

        /// <summary>Does nothing.</summary>
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }

        /// <summary>Raises <see cref="DeviceLost"/> then <see cref="DeviceReset"/>.</summary>
        public void Reset(params PresentParameters[] presentationParameters)
        {
            if (m_bDisposed) throw new ObjectDisposedException(nameof(Device));
            DeviceLost?.Invoke(this, EventArgs.Empty);
            DeviceReset?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Marks the device disposed.</summary>
        public void Dispose()
        {
            m_bDisposed = true;
        }
    }

    /// <summary>Texture; keeps the size of its bitmap and its device.</summary>
    public class Texture : IDisposable
    {
        private readonly Device m_dev;
        private readonly int m_iWidth;
        private readonly int m_iHeight;
        private bool m_bDisposed;

        private Texture(Device dev, int iWidth, int iHeight)
        {
            m_dev = dev;
            m_iWidth = iWidth;
            m_iHeight = iHeight;
        }

        /// <summary>Creates a texture the size of the bitmap.</summary>
        public static Texture FromBitmap(Device device, Bitmap image, Usage usage, Pool pool)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (image == null) throw new ArgumentNullException(nameof(image));
            if (device.Disposed) throw new ObjectDisposedException(nameof(Device));
            return new Texture(device, image.Width, image.Height);
        }

        /// <summary>The device the texture was made on.</summary>
        public Device Device => m_dev;

        /// <summary>Width of the source bitmap.</summary>
        public int Width => m_iWidth;

        /// <summary>Height of the source bitmap.</summary>
        public int Height => m_iHeight;

        /// <summary>Whether the texture was disposed.</summary>
        public bool Disposed => m_bDisposed;

        /// <summary>Marks the texture disposed.</summary>
        public void Dispose()
        {
            m_bDisposed = true;
        }
    }

    /// <summary>Vertex types.</summary>
    public sealed class CustomVertex
    {
        private CustomVertex() { }

        /// <summary>Screen-space vertex with a colour.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TransformedColored
        {
            /// <summary>Vertex format of this type.</summary>
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse;

            /// <summary>Position, depth, reciprocal homogeneous w, ARGB colour.</summary>
            public float X, Y, Z, Rhw;
            /// <summary>ARGB colour.</summary>
            public int Color;

            /// <summary>Creates a vertex.</summary>
            public TransformedColored(float xvalue, float yvalue, float zvalue, float rhwvalue, int c)
            {
                X = xvalue;
                Y = yvalue;
                Z = zvalue;
                Rhw = rhwvalue;
                Color = c;
            }
        }
    }

    /// <summary>Vertex buffer; keeps the vertices written through <see cref="Lock"/>.</summary>
    public class VertexBuffer : IDisposable
    {
        private readonly Type m_typeVertex;
        private readonly CustomVertex.TransformedColored[] m_arrVertices;
        private bool m_bDisposed;

        /// <summary>Creates a buffer for <paramref name="numVerts"/> vertices.</summary>
        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
        {
            m_typeVertex = typeVertexType ?? throw new ArgumentNullException(nameof(typeVertexType));
            m_arrVertices = new CustomVertex.TransformedColored[numVerts];
        }

        /// <summary>The vertices written so far.</summary>
        public CustomVertex.TransformedColored[] Vertices => m_arrVertices;

        /// <summary>Whether the buffer was disposed.</summary>
        public bool Disposed => m_bDisposed;

        /// <summary>Returns a stream that writes from byte <paramref name="offsetToLock"/>.</summary>
        public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
        {
            if (m_bDisposed) throw new ObjectDisposedException(nameof(VertexBuffer));
            return new GraphicsStream(this, offsetToLock / Marshal.SizeOf(m_typeVertex));
        }

        /// <summary>Does nothing.</summary>
        public void Unlock() { }

        /// <summary>Marks the buffer disposed.</summary>
        public void Dispose()
        {
            m_bDisposed = true;
        }
    }

    /// <summary>Sprite batch; draws nothing.</summary>
    public class Sprite : IDisposable
    {
        private bool m_bDisposed;

        /// <summary>Creates a sprite on a device.</summary>
        public Sprite(Device device) { }

        /// <summary>Whether the sprite was disposed.</summary>
        public bool Disposed => m_bDisposed;

        /// <summary>Does nothing.</summary>
        public void Begin(SpriteFlags flags) { }

        /// <summary>Does nothing.</summary>
        public void Draw2D(Texture srcTexture, Rectangle srcRectangle, SizeF destinationSize, PointF position, Color color) { }

        /// <summary>Does nothing.</summary>
        public void Draw2D(Texture srcTexture, Rectangle srcRectangle, SizeF destinationSize, PointF position, int color) { }

        /// <summary>Does nothing.</summary>
        public void End() { }

        /// <summary>Marks the sprite disposed.</summary>
        public void Dispose()
        {
            m_bDisposed = true;
        }
    }

    /// <summary>Text font; draws nothing.</summary>
    public class Font : IDisposable
    {
        private bool m_bDisposed;

        /// <summary>Creates a font from a GDI+ font.</summary>
        public Font(Device device, System.Drawing.Font font)
        {
            if (font == null) throw new ArgumentNullException(nameof(font));
        }

        /// <summary>Whether the font was disposed.</summary>
        public bool Disposed => m_bDisposed;

        /// <summary>Does nothing.</summary>
        public void DrawText(Sprite sprite, string text, Point pos, Color color) { }

        /// <summary>Marks the font disposed.</summary>
        public void Dispose()
        {
            m_bDisposed = true;
        }
    }
}
