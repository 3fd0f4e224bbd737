using System;
using System.Linq;
using QuaveZa.Agent.Util.Graphical;

namespace QuaveZa.Agent.Projects.Thumbnails
{
	/// <summary>
	/// Page preview, looked up in this order: cached PNG, a BMP with the base name, then the
	/// rendered page background.
	/// </summary>
	public class PageThumbnail : ContentThumbnail
	{
		private const int				THUMBNAILSIZE_WIDTH = 200;
		private const int				THUMBNAILSIZE_HEIGHT = 150;

		public PageThumbnail()
			: base()
		{
		}

		public PageThumbnail(ProjectFileInfo info)
		{
			// First, attempt to load the thumbnail from a pre-existing image file paired with the file
			// that represents the actual contents of the display item.  Expect the file to have the
			// name of the display item with an extension of PNG.  If no such file is found, open the
			// whole content and create a thumbnail to return
			Thumbnail = LoadFromFile(info);
		}

		public System.Drawing.Image LoadFromFile(ProjectFileInfo info)
		{
			// Variable declaration
			System.Drawing.Image				imgTemp = null;
			System.IO.FileInfo					fiThumb = new System.IO.FileInfo(String.Format("{0}.png", info.FullName));
			System.IO.FileInfo					fiBMP;

			// Attempt to find an already-existing thumbnail
			if (fiThumb.Exists == true)
			{
				try
				{
					imgTemp = System.Drawing.Image.FromFile(fiThumb.FullName);
					return imgTemp;
				}
				catch
				{
					return new System.Drawing.Bitmap(1, 1);
				}
			}
			// The BMP beside the page has the page's base name.
			fiBMP = new System.IO.FileInfo(System.IO.Path.ChangeExtension(info.FullName, ".bmp"));
			if (fiBMP.Exists == true)
			{
				try
				{
					imgTemp = System.Drawing.Image.FromFile(fiBMP.FullName);
					return imgTemp;
				}
				catch
				{
					return new System.Drawing.Bitmap(1, 1);
				}
			}

			// No luck so far, attempt to open the bitmap for this file
			using (Projects.Page pgContent = new Page())
			{
				// Only a successful load produces and caches a thumbnail; otherwise the 1x1
				// fallback is returned.
				if (Graphics.Graphic.Return.Success == pgContent.Load(info.FullName, null))
				{
					imgTemp = Util.Graphical.Imaging.CreateThumbnail((System.Drawing.Image)pgContent.BackgroundImage, THUMBNAILSIZE_WIDTH, THUMBNAILSIZE_HEIGHT, System.Drawing.Color.Transparent, true);
					imgTemp.Save(fiThumb.FullName);
					return imgTemp;
				}
			}

			// Fall back to default image
			return new System.Drawing.Bitmap(1, 1);
		}
	}
}
