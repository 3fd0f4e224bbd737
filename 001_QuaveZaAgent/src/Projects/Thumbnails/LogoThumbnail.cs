using System;
using System.Linq;
using QuaveZa.Agent.Util.Graphical;

namespace QuaveZa.Agent.Projects.Thumbnails
{
	/// <summary>
	/// Logo preview cached as a PNG placed beside the content file.
	/// </summary>
	public class LogoThumbnail : ContentThumbnail
	{
		private const int				THUMBNAILSIZE_WIDTH = 200;
		private const int				THUMBNAILSIZE_HEIGHT = 150;

		public LogoThumbnail()
			: base()
		{
		}

		public LogoThumbnail(ProjectFileInfo info)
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

			// Attempt to find an already-existing thumbnail
			if (fiThumb.Exists == true)
			{
				try
				{
					// Image.FromFile keeps the file locked while the image is alive.
					imgTemp = System.Drawing.Image.FromFile(fiThumb.FullName);
					return imgTemp;
				}
				catch
				{
					return new System.Drawing.Bitmap(1, 1);
				}
			}

			// No luck so far, attempt to open the bitmap for this file
			using (Graphics.Logo imgLogo = new Graphics.Logo())
			{
				if (Graphics.Logo.Load_Results.Success == imgLogo.Load(info.FullName))
				{
					// Create the thumbnail and store it for later use
					imgTemp = Util.Graphical.Imaging.CreateThumbnail((System.Drawing.Image)imgLogo.Image, THUMBNAILSIZE_WIDTH, THUMBNAILSIZE_HEIGHT, System.Drawing.Color.Transparent, true);
					// Save writes the cache; an exception here is not caught.
					imgTemp.Save(fiThumb.FullName);
					return imgTemp;
				}
			}

			// Fall back to default image
			return new System.Drawing.Bitmap(1, 1);
		}
	}
}
