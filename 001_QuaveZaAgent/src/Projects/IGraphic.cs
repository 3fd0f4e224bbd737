using System;
using System.Drawing;

namespace QuaveZa.Agent.Projects
{
    /// <summary>
    /// Represents an object capable of storing or using graphical or pictorial information within 
    /// a project
    /// </summary>
    public interface IGraphic : ICloneable, IDisposable
    {
        /// <summary>
        /// Defines the graphical or pictorial content of this project item
        /// </summary>
        Bitmap Image
        {
            get;
            set;
        }

        /// <summary>
        /// The height, in pixels of this graphical object
        /// </summary>
        int Height
        {
            get;            
        }

        /// <summary>
        /// Gets the height and width, in pixels, of this graphic
        /// </summary>
        Size Size
        {
            get;
        }

        /// <summary>
        /// The width, in pixels, of this graphical object
        /// </summary>
        int Width
        {
            get;            
        }

        /// <summary>
        /// The filename to be used when saving this file (and to look up it's 
        /// extension type).  This filename is also updated after each Load request (to match up
        /// which files are loaded).
        /// </summary>
        String FileName
        {
            // Updated on every load, so it names the file last loaded, not necessarily the last
            // save target.
            get;            
        }

        /// <summary>
        /// Defines the file types and extensions loadable by this object
        /// </summary>
        string[] SupportedLoadFileExtensions
        {
            get;
        }

        /// <summary>
        /// Defines the file types and extensions savable by this object
        /// </summary>
        string[] SupportedSaveFileExtensions
        {
            get;
        }

        /// <summary>
        /// Saves this image to it's current filename
        /// </summary>
        /// <returns>Returns one of:
        ///                 0 = Succeeded
        ///                 1 = No filename was specified
        ///                 2 = Unsupported file type</returns>
        int Save();

        /// <summary>
        /// Saves this image to a given filename
        /// </summary>
        /// <param name="strFileName"> Targeted name file to save to </param>
        /// <returns> Returns one of:
        ///                 0 = Succeeded
        ///                 1 = No filename was specified
        ///                 2 = Unsupported file type</returns>
        int Save(String strFileName);

        /// <summary>
        /// Figures out the bounding rectangle witihn which "smallest possible rectangle" that
        /// would retain hold all visibly non-transparent pixels
        /// </summary>
        /// <returns> a rectangle </returns>
        Rectangle CalculateSmartCropBounds();

        /// <summary>
        /// Crops the image to a given rectangle
        /// </summary>
        /// <param name="rctSource"> Bounding rectangle </param>
        void Crop(Rectangle rctSource);

        /// <summary>
        /// Crops the image so the "smallest possible rectangle" is preserved that would retain hold 
        /// all visibly non-transparent pixels
        /// </summary>
        void SmartCrop();

        /// <summary>
        /// Resizes the image
        /// </summary>
        /// <param name="iNewWidth"> Width to resize to </param>
        /// <param name="iNewHeight"> Height to resize to </param>
        /// <param name="eInterpolationMode"> Image interpolation to preserve when resizing </param>
        void Resize(int iNewWidth, int iNewHeight, 
                    System.Drawing.Drawing2D.InterpolationMode eInterpolationMode);

        /// <summary>
        /// Rotates the image 90 degrees clockwise
        /// </summary>
        void Rotate90();
    }
}
