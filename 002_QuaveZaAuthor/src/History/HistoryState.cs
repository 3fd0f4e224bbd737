using System;

namespace QuaveZa.Author.History
{
	/// <summary>
	/// Used for maintaining state information. Serves as a base class.
	/// </summary>
	internal class HistoryState : IDisposable
	{
		#region Public
		//---------------------------------------------------------------------
		public virtual void Dispose()
		{
		} // End Public Dispose()
		#endregion

	} // End Internal class HistoryState
}
