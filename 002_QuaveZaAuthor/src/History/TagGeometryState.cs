using System;
using System.Drawing;

using WF = System.Windows.Forms;

using CT = QuaveZa.Author;
using CTA = QuaveZa.Agent;
using CTA_P = QuaveZa.Agent.Projects;

namespace QuaveZa.Author.History
{
	/// <summary>
	/// Contains information about a tag's location/size so that the undo queue can
	/// undo its settings if necessar.
	/// </summary>
	internal class TagGeometryState : HistoryState
	{
		/// <summary> Tag ID </summary>
		internal Guid TagID;

		/// <summary> Location </summary>
		internal PointF Location;

		/// <summary> Size </summary>
		internal SizeF Size;

		#region Public
		//---------------------------------------------------------------------
		public override int GetHashCode()
		{
			// Hashes by reference, not by the compared fields, so equal states may hash
			// differently.
			return base.GetHashCode ();
		} // End Public GetHashCode()
		//---------------------------------------------------------------------
		public override bool Equals(object obj)
		{
			if (!(obj is TagGeometryState)) return false;
			TagGeometryState fromThis = this;
			TagGeometryState toThat = (TagGeometryState)obj;
			// Location and Size are compared exactly as floats; a move of even a fraction of a
			// unit makes the states unequal.
			if (fromThis.TagID.Equals(toThat.TagID) == true &&
			    fromThis.Location.Equals(toThat.Location) == true &&
			    fromThis.Size.Equals(toThat.Size) == true)
				return true;

			return false;
		} // End Public Equals(obj)
		#endregion

	} // End Internal class TagGeometryState
}
