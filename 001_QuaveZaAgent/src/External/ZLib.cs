using System.Runtime.InteropServices;

namespace QuaveZa.Agent.External
{
	internal class ZLib
	{
		/// <summary>
		/// An easy-to-use compress method that compresses an unsigned integer pointer to a destination pointer
		/// </summary>
		[DllImport("zlib1.dll")]
		public static extern int compress(
			[MarshalAs(UnmanagedType.U4)] uint uiDest, 
			[MarshalAs(UnmanagedType.U4)] uint uiDestLength, 
			[MarshalAs(UnmanagedType.U4)] uint uiSource,
			[MarshalAs(UnmanagedType.U4)] uint uiSourceLength);
		/// <summary>
		/// An easy-to-use uncompress method that uncompresses an unsigned integer pointer to a destination pointer
		/// </summary>
		[DllImport("zlib1.dll")]
		public static extern int uncompress(
			[MarshalAs(UnmanagedType.U4)] uint uiDest, 
			[MarshalAs(UnmanagedType.U4)] uint uiDestLength, 
			[MarshalAs(UnmanagedType.U4)] uint uiSource,
			[MarshalAs(UnmanagedType.U4)] uint uiSourceLength);
	}
}
