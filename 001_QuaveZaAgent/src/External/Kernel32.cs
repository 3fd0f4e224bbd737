using System.Runtime.InteropServices;

namespace QuaveZa.Agent.External
{
	/// <summary>
	/// Provides Windows Kernel32 functionality.
	/// </summary>
	internal class Kernel32
	{
		/// <summary>
		/// Rounds the result and uses a 64-bit intermediate; returns -1 on overflow or a zero
		/// denominator.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern int MulDiv(int nNumber, int nNumerator, int nDenominator);
	}
}
