using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;

using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.External
{
	/// <summary>
	/// Provides Windows GDI functionality.
	/// </summary>
	internal class Gdi32
	{
		/// <summary>
		/// SetBkMode values; BKMODE_LAST equals the highest defined mode, OPAQUE.
		/// </summary>
		public const int TRANSPARENT = 1;
		public const int OPAQUE = 2;
		public const int BKMODE_LAST = 2;

		/// <summary>
		/// Raster operation for BitBlt that fills the destination rectangle with black and ignores
		/// the source.
		/// </summary>
		public const uint BLACKNESS = 0x00000042;

		/// <summary>
		/// Alignment flags are ORed together: one horizontal, one vertical and one current-position
		/// choice, each zero by default. TA_CENTER (6) shares a bit with TA_RIGHT (2), and
		/// TA_BASELINE (24) shares one with TA_BOTTOM (8), so test alignment by masking with 6 or
		/// 24 rather than checking single bits.
		/// </summary>
		public const int TA_NOUPDATECP = 0;
		public const int TA_UPDATECP = 1;
		public const int TA_LEFT = 0;
		public const int TA_RIGHT = 2;
		public const int TA_CENTER = 6;
		public const int TA_TOP = 0;
		public const int TA_BOTTOM = 8;
		public const int TA_BASELINE = 24;

		// Structures defined in GDI32.dll
		// Add new structures here
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct KERNINGPAIR
		{
			internal ushort First;
			internal ushort Second;
			internal int KernAmount;

			// Returns this object to an array of bytes
			internal byte[] GetBytes()
			{
				ArrayList bytes = null;
				try
				{
					bytes = new ArrayList();
					bytes.AddRange(BitConverter.GetBytes(First));
					bytes.AddRange(BitConverter.GetBytes(Second));
					bytes.AddRange(BitConverter.GetBytes(KernAmount));
					return (byte[])bytes.ToArray(typeof(byte));
				}
				catch (Exception e) { Utilities.Utilities.CaptureException(e, "USBConnection::GetBytes()"); }
				return null;
			}
		}

		/// <summary>
		/// The face name takes one byte per character in 32 bytes, which is the ANSI LOGFONT layout
		/// that CreateFontIndirect resolves to under the default marshaling.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct LOGFONT
		{
			public int Height;//  Use device units to specify the height of the requested font.
			public int Width;
			public int Escapement;//  Specifies the angle, in tenths of degrees, between the escapement vector and the x-axis of the device. The escapement vector is parallel to the base line of a row of text.
			public int Orientation;//  Specifies the angle, in tenths of degrees, between each character's base line and the x-axis of the device.
			public int Weight;//  Specifies the weight of the font in the range 0 through 1000. For example, 400 is normal and 700 is bold. If this value is zero, a default weight is used.
			public byte Italic;//  Specifies an italic font if set to TRUE.
			public byte Underline;//  Specifies an underlined font if set to TRUE.
			public byte StrikeOut;//  Specifies a strikeout font if set to TRUE.
			public byte CharSet;//  Specifies the character set.
			public byte OutPrecision;//  Specifies the output precision. The output precision defines how closely the output must match the requested font's height, width, character orientation, escapement, pitch, and font type.
			public byte ClipPrecision;//  Specifies the clipping precision. The clipping precision defines how to clip characters that are partially outside the clipping region.
			public byte Quality;//  Specifies the output quality. The output quality defines how carefully the graphics device interface (GDI) must attempt to match the logical-font attributes to those of an actual physical font.
			public byte PitchAndFamily;//  Specifies the pitch and family of the font. The two low-order bits specify the pitch of the font.
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			private byte[] _FaceName;

			public string FaceName
			{
				get
				{
					// All 32 bytes are decoded, so the trailing NULs stay in the returned string.
					// Trim them before comparing names.
					return ASCIIEncoding.UTF8.GetString(_FaceName);
				}
				set
				{
					// Padding with NULs to 32 characters fills the fixed field, so a shorter name
					// ends in NUL. A null value throws.
					_FaceName = ASCIIEncoding.UTF8.GetBytes(value.PadRight(32, '\0'));
				}
			}
		}

		/// <summary>
		/// A and C may be negative when glyphs overhang, while B is never negative. The advance is
		/// A + B + C, so A = -1, B = 10, C = 2 gives 11.
		/// </summary>
		internal struct ABC
		{
			internal int A;
			internal uint B;
			internal int C;
		}

		public struct BITMAP
		{
			public int Type;
			public int Width;
			public int Height;
			public int Stride;
			public ushort Planes;
			public ushort BitsPerPixel;
			public int Bits;
		}

		/// <summary>
		/// Height is Ascent + Descent. The byte-sized character fields match the ANSI form that
		/// GetTextMetrics fills.
		/// </summary>
		public struct TEXTMETRIC
		{

			public int Height;
			public int Ascent;
			public int Descent;
			public int InternalLeading;
			public int ExternalLeading;
			public int AveCharWidth;
			public int MaxCharWidth;
			public int Weight;
			public int Overhang;
			public int DigitizedAspectX;
			public int DigitizedAspectY;
			public byte FirstChar;
			public byte LastChar;
			public byte DefaultChar;
			public byte BreakChar;
			public byte Italic;
			public byte Underlined;
			public byte StruckOut;
			public byte PitchAndFamily;
			public byte CharSet;
		}

		// Function definitions in GDI32.dll
		// Add new functions here
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern int GetObject(IntPtr hgdiobj, int cbBuffer, IntPtr lpvObject);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateBitmap(int nWidth, int nHeight, uint cPlanes, uint cBitsPerPel, IntPtr lpvBits);

		[DllImport("gdi32.dll")]
		public static extern int GetBitmapBits(IntPtr hbmp, int cbBuffer, IntPtr lpvBits);

		[DllImport("gdi32.dll")]
		public static extern int SetBkMode(IntPtr hdc, int iBkMode);

		[DllImport("gdi32.dll")]
		public static extern uint SetTextAlign(IntPtr hdc, uint fMode);

		[DllImport("gdi32.dll")]
		public static extern uint SetTextColor(IntPtr hdc, uint crColor);

		/// <summary>
		/// The string is marshaled as ANSI here and as UTF-16 in TextOutW. cbString counts
		/// characters in both.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool TextOut(IntPtr hdc, int nXStart, int nYStart, string lpString, int cbString);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern bool TextOutW(IntPtr hdc, int nXStart, int nYStart, string lpString, int cbString);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateFontIndirect(IntPtr lplf);

		[DllImport("gdi32.dll")]
		public static extern bool GetCharABCWidths(IntPtr hdc, UInt32 uFirstChar, UInt32 uLastChar, IntPtr lpabc);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern bool GetCharABCWidthsW(IntPtr hdc, UInt32 uFirstChar, UInt32 uLastChar, IntPtr lpabc);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern UInt32 GetGlyphIndicesW(IntPtr hdc, IntPtr ptrStr, int c, IntPtr pgi, UInt32 fl);

		/// <summary>
		/// Called with nNumPairs = 0 and a null buffer, it returns the pair count, so a buffer of 8
		/// bytes per pair can be sized first.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern UInt32 GetKerningPairs(IntPtr hdc, UInt32 nNumPairs, IntPtr lpkrnpair);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern UInt32 GetKerningPairsW(IntPtr hdc, UInt32 nNumPairs, IntPtr lpkrnpair);

		[DllImport("gdi32.dll")]
		public static extern bool GetTextExtentPoint32(IntPtr hdc, string lpString, int cbString, IntPtr lpSize);

		/// <summary>
		/// Takes glyph indices, such as those from GetGlyphIndicesW, rather than a string.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetTextExtentPointI")]
		public static extern bool GetTextExtentPointW(IntPtr hdc, IntPtr pgiIn, int cgi, IntPtr lpSize);

		[DllImport("gdi32.dll")]
		public static extern bool GetTextMetrics(IntPtr hdc, IntPtr lptm);

		// Custom functions
		// Add custom functions here
		public static uint RGB(byte r, byte g, byte b)
		{
			// Builds a COLORREF laid out as 0x00BBGGRR. r = 0x12, g = 0x34, b = 0x56 gives
			// 0x00563412.
			return (uint)((uint)r) | (((uint)g) << 8) | (((uint)b) << 16);
		}
	}
}
