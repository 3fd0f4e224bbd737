using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;

namespace QuaveZa.Author.Util
{
	internal class Imaging
	{
		#region Public methods

		/// <summary>
		/// Replace a single color with another color in a bitmap image.
		/// </summary>
		/// <param name="bmp">Bitmap to apply changes to.</param>
		/// <param name="clrOld">Color to replace.</param>
		/// <param name="clrNew">Color to replace with.</param>
		/// <returns>Replaced bitmap.</returns>
		internal static Bitmap ColorReplace(Bitmap bmp, Color clrOld, Color clrNew)
		{
			Bitmap            bmpNew      = null;      // New Bitmap
			ColorMap[]        remapTable  = new ColorMap[1]; // Color to replace
			Graphics          bmpGfx      = null;      // Graphics object for drawing
			ImageAttributes   imgAttrib   = null;      // Image attributes with replaced color

			try
			{
				// Setup replacement color
				remapTable = new ColorMap[1];
				remapTable[0] = new ColorMap();
				remapTable[0].OldColor = clrOld;
				remapTable[0].NewColor = clrNew;

				// Setup attributes
				imgAttrib = new ImageAttributes();
				// Only pixels exactly matching clrOld are swapped; all others are copied
				// unchanged.
				imgAttrib.SetRemapTable(remapTable);

				// Setup Bitmap
				bmpNew = new Bitmap(bmp.Width,bmp.Height);
				// Same size as the source, so the draw below copies pixel for pixel without
				// scaling.
				bmpGfx = Graphics.FromImage(bmpNew);

				// Draw image with new attributes
				bmpGfx.DrawImage(
					bmp,
					new Rectangle(Point.Empty,bmp.Size),
					0,0,bmpNew.Width,bmpNew.Height,
					GraphicsUnit.Pixel,
					imgAttrib
					);

				// Return replaced bitmap
				return (Bitmap)bmpNew.Clone();
			}
			catch(Exception ex)
			{
				QuaveZa.Agent.Utilities.Debug.CaptureException(ex);
				// Any failure, including a null bmp, yields null, so callers must check the
				// result.
				return null;
			}
			finally
			{
				// Cleanup
				remapTable = null;

				// The caller gets the clone and owns it; this working copy is always disposed.
				if (bmpNew != null)
				{
					bmpNew.Dispose();
					bmpNew = null;
				}

				if (bmpGfx != null)
				{
					bmpGfx.Dispose();
					bmpGfx = null;
				}

				if (imgAttrib != null)
				{
					imgAttrib.Dispose();
					imgAttrib = null;
				}
			}
		}
		#endregion
	}
}
