using System;
using System.Runtime.InteropServices;

namespace QuaveZa.Agent.External
{
	/// <summary>
	/// Both return zlib's status: 0 on success, or a negative code such as a buffer error when
	/// bytDest is too small, or a data error when uncompress meets a corrupt stream.
	/// </summary>
	internal class ZLib
	{
		/// <summary>
		/// zlib's compress(): bytDest receives the zlib stream of bytSource; uiDestLength (zlib's
		/// uLong, pointer-sized on Linux) goes in as the room in bytDest and comes back as the length written.
		/// </summary>
		[DllImport("zlib1.dll")]
		public static extern int compress(
			byte[] bytDest, 
			ref UIntPtr uiDestLength, 
			byte[] bytSource,
			UIntPtr uiSourceLength);
		/// <summary>
		/// zlib's uncompress(): bytDest receives the data of the zlib stream bytSource; uiDestLength
		/// goes in as the room in bytDest and comes back as the length written.
		/// </summary>
		[DllImport("zlib1.dll")]
		public static extern int uncompress(
			byte[] bytDest, 
			ref UIntPtr uiDestLength, 
			byte[] bytSource,
			UIntPtr uiSourceLength);
	}
}
