/*
 * Pairs a Bitmap with an offset and a scale size, and owns that bitmap, which Dispose releases.
 * The constructor only stores its three arguments. Exceptions in either method go to
 * Debug.CaptureException rather than to the caller.
 */
using System;

using System.Drawing;

using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects.Graphics
{
    /***********************************/
    /*           GraphicLayer          */
    /***********************************/
    public class GraphicLayer : IDisposable
    {
        private Bitmap m_bmp;
        public Bitmap Image
        {
            get { return m_bmp; }
            // Assigning a new bitmap drops the old reference without disposing it, so the caller
            // must release the old one.
            set { m_bmp = value; }
        }

        private Point m_ptOffset = Point.Empty;
        public Point Offset
        {
            get { return m_ptOffset; }
            set { m_ptOffset = value; }
        }

        private Size m_szScale = Size.Empty;
        public Size Scale
        {
            get { return m_szScale; }
            set { m_szScale = value; }
        }

        public GraphicLayer(Bitmap bmp, Point ptOffset, Size szScale)
        {
            try
            {
                this.m_bmp = bmp;
                this.m_ptOffset = ptOffset;
                this.m_szScale = szScale;
            }
            catch (Exception e)
            {
                Debug.CaptureException(e);
            }
        }

        public void Dispose()
        {
            try
            {
                // The null check and the reset below make a second Dispose call do nothing.
                if (m_bmp != null)
                    m_bmp.Dispose();
                m_bmp = null;
            }
            catch (Exception e)
            {
                Debug.CaptureException(e);
            }
        }
    }
}
