/*
 * Holds one image as a thumbnail; the parameterless constructor leaves it null, and the logo and
 * page thumbnail subclasses fill it from a file or a generated image.
 */
namespace QuaveZa.Agent.Projects.Thumbnails
{
	public class ContentThumbnail
	{
		#region Attributes

		private System.Drawing.Image mThumbnail;
		#endregion

		#region Properties

		public System.Drawing.Image Thumbnail
		{
			get { return mThumbnail; }
			set { mThumbnail = value; }
		}
		#endregion

		#region Constructors and Destructors

		public ContentThumbnail()
		{
		}

		public ContentThumbnail(System.Drawing.Image thumbnail)
		{
			Thumbnail = thumbnail;
		}
		#endregion
	}
}
