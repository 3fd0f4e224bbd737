using System;

using CT = QuaveZa.Author;
using CTA = QuaveZa.Agent;
using CTA_P = QuaveZa.Agent.Projects;

namespace QuaveZa.Author.History
{
	/// <summary>
	/// Contains information about a tag that was deleted. This allows the undo queue to restore
	/// it in the event an undo is called for. This is a helper class not intended for consumer
	/// usage.
	/// </summary>
	internal class TagDeletionState : HistoryState
	{
		/// <summary> Tag ID </summary>
		internal Guid TagID;

		#region Public
		//---------------------------------------------------------------------
		public override int GetHashCode()
		{
			// Hashes by reference, not by TagID, so equal states may hash differently.
			return base.GetHashCode ();
		} // End Public GetHashCode()
		//---------------------------------------------------------------------
		public override bool Equals(object obj)
		{
			// Null or a different state type is never equal.
			if (!(obj is TagDeletionState)) return false;
			TagDeletionState fromThis = this;
			TagDeletionState toThat = (TagDeletionState)obj;
			// Equality depends only on the tag ID; two deletions of the same tag compare equal.
			if (fromThis.TagID.Equals(toThat.TagID) == true)
				return true;

			return false;
		} // End Public Equals(obj)
		#endregion

	} // End Internal class TagDeletionState
}
