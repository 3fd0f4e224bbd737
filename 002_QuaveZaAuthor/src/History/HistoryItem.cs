using System;

namespace QuaveZa.Author.History
{
	/// <summary>
	/// A history item that contains before and after values for a property.
	/// </summary>
	internal class HistoryItem : IDisposable
	{
		/// <summary> Private: before value</summary>
		internal HistoryState m_hisBefore = null;
		/// <summary> Private: after value</summary>
		internal HistoryState m_hisAfter = null;

		#region Properties
		/// <summary> Get/Set: before value</summary>
		internal HistoryState Before
		{
			// The fields are internal as well, so this property is not the only way to reach the
			// value.
			get { return m_hisBefore; }
			set { m_hisBefore = value; }
		} // End Property Before
		/// <summary> Get/Set: after value</summary>
		internal HistoryState After
		{
			get { return m_hisAfter; }
			set { m_hisAfter = value; }
		} // End Property After
		#endregion

		#region Public
		//---------------------------------------------------------------------
		public void Dispose()
		{
			// Disposes both states; the item owns its snapshots, so the same state must not be
			// shared between two items.
			if (this.Before != null) this.Before.Dispose();
			if (this.After != null) this.After.Dispose();
		} // End Public Dispose()
		#endregion

	} // End Internal class HistoryItem
}
