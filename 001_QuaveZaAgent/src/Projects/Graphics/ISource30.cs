/*
 * Declares P/Invoke entry points into the native _ISource30.dll image library, and a 4-byte colour
 * struct used for palettes. The open call returns a uint, and that same type is what the close and
 * read calls take as their handle. Each read call is specific to one format and takes a
 * bits-per-pixel value and flags, and most also fill a caller-supplied palette array.
 * _IS3ReorderChannels instead works on raw pixel buffers given as pointers. The setup call is
 * private and reached only through Initialize, while _IS3Exit is public.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuaveZa.Agent.Projects.Graphics
{
	/// <summary>
	/// Directly imports iSource external library functions and structures
	/// </summary>
	internal class ISource30
	{
		/// <summary>
		/// Explicit offsets with Size=4 fix the byte order as blue, green, red, reserved, so arrays
		/// of the struct marshal as packed 4-byte entries.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size=4)]
			public struct RGBQUAD
		{
			[FieldOffset(0)] public byte							bytBlue;

			[FieldOffset(1)] public byte							bytGreen;

			[FieldOffset(2)] public byte							bytRed;

			[FieldOffset(3)] public byte							bytReserved;
		}
    
		/// <summary>
		/// LPStr sends the string as single-byte ANSI regardless of CharSet.Auto.
		/// </summary>
		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		private static extern void _IS3Initialize([MarshalAs(UnmanagedType.LPStr)] string strKey);
        
		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern void _IS3Exit();
        
		/// <summary>
		/// The file name is also sent as an ANSI string through LPStr.
		/// </summary>
		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3OpenFileSource([MarshalAs(UnmanagedType.LPStr)] string strFileName);

		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3CloseSource([MarshalAs(UnmanagedType.U4)] uint uiHandle);

		/// <summary>
		/// Buffers are passed as pointers; a zero uiDest reorders uiSource in place.
		/// </summary>
		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern bool _IS3ReorderChannels(IntPtr uiSource, 
            [MarshalAs(UnmanagedType.U4)] uint uiWidth, [MarshalAs(UnmanagedType.U4)] uint uiHeight, 
            [MarshalAs(UnmanagedType.U4)] uint uiBytesPerPixel, 
            [MarshalAs(UnmanagedType.U4)] uint uiSourceStride, 
            IntPtr uiDest, [MarshalAs(UnmanagedType.U4)] uint uiDestStride, 
            IntPtr uiOrder, [MarshalAs(UnmanagedType.U4)] uint uiOrderLength);

		/// <summary>
		/// Width and height are written by the library through the out parameters. The palette
		/// argument is an array of 256 entries, which receives the palette for formats that have one.
		/// </summary>
		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3ReadBMP([MarshalAs(UnmanagedType.U4)] uint uiHandle, 
            [MarshalAs(UnmanagedType.U4)] out uint uiWidth, [MarshalAs(UnmanagedType.U4)] out uint uiHeight, 
            [MarshalAs(UnmanagedType.U4)] uint uiBpp, 
            [Out] RGBQUAD[] rgbPalette, [MarshalAs(UnmanagedType.U4)] uint uiFlags);

		/// <summary>
		/// The JPEG reader takes no palette array.
		/// </summary>
		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3ReadJPG([MarshalAs(UnmanagedType.U4)] uint uiHandle, 
            [MarshalAs(UnmanagedType.U4)] out uint uiWidth, [MarshalAs(UnmanagedType.U4)] out uint uiHeight, 
            [MarshalAs(UnmanagedType.U4)] uint uiBpp, [MarshalAs(UnmanagedType.U4)] uint uiFlags);

		/// <summary>
		/// Besides the size, this reader reports a frame count, a loop value, a background value
		/// and a transparency value through out parameters.
		/// </summary>
		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3ReadMultiFrameGIFTo8BitEx([MarshalAs(UnmanagedType.U4)] uint uiHandle, 
            [MarshalAs(UnmanagedType.U4)] out uint uiFrameCount, [MarshalAs(UnmanagedType.U4)] out uint uiWidth, 
            [MarshalAs(UnmanagedType.U4)] out uint uiHeight, [MarshalAs(UnmanagedType.U4)] out uint uiLoop, 
            [MarshalAs(UnmanagedType.U4)] out uint uiBackground, 
            [MarshalAs(UnmanagedType.U4)] out uint uiTransparency, 
            [Out] RGBQUAD[] rgbPalette, [MarshalAs(UnmanagedType.U4)] uint uiFlags);

		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3ReadPCX([MarshalAs(UnmanagedType.U4)] uint uiHandle, 
            [MarshalAs(UnmanagedType.U4)] out uint uiWidth, [MarshalAs(UnmanagedType.U4)] out uint uiHeight, 
            [MarshalAs(UnmanagedType.U4)] uint uiBpp, 
            [Out] RGBQUAD[] rgbPalette, [MarshalAs(UnmanagedType.U4)] uint uiFlags);

		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3ReadPNG([MarshalAs(UnmanagedType.U4)] uint uiHandle, 
            [MarshalAs(UnmanagedType.U4)] out uint uiWidth, [MarshalAs(UnmanagedType.U4)] out uint uiHeight, 
            [MarshalAs(UnmanagedType.U4)] uint uiBpp, 
            [Out] RGBQUAD[] rgbPalette, [MarshalAs(UnmanagedType.U4)] uint uiFlags);

		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3ReadTGA([MarshalAs(UnmanagedType.U4)] uint uiHandle, 
            [MarshalAs(UnmanagedType.U4)] out uint uiWidth, [MarshalAs(UnmanagedType.U4)] out uint uiHeight, 
            [MarshalAs(UnmanagedType.U4)] uint uiBpp, 
            [Out] RGBQUAD[] rgbPalette, [MarshalAs(UnmanagedType.U4)] uint uiFlags);

		/// <summary>
		/// The TIFF reader takes an extra frame index argument before the flags.
		/// </summary>
		[DllImport("_ISource30.dll", CharSet = CharSet.Auto)]
		public static extern uint _IS3ReadTIFF([MarshalAs(UnmanagedType.U4)] uint uiHandle, 
            [MarshalAs(UnmanagedType.U4)] out uint uiWidth, [MarshalAs(UnmanagedType.U4)] out uint uiHeight, 
            [MarshalAs(UnmanagedType.U4)] uint uiBpp, 
            [Out] RGBQUAD[] rgbPalette, 
            [MarshalAs(UnmanagedType.U4)] uint uiFrameIndex, [MarshalAs(UnmanagedType.U4)] uint uiFlags);


		/// <summary>
		/// Passes the fixed key string to the private _IS3Initialize; this method is the only
		/// managed route to that call.
		/// </summary>
		internal static void Initialize()
		{
			ISource30._IS3Initialize("ISOURCE_LICENSE_KEY_PLACEHOLDER");
		}
	}
}
