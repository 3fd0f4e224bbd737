using System;
using System.Drawing;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using CT = QuaveZa.Author;
using CTA = QuaveZa.Agent;
using CTA_P = QuaveZa.Agent.Projects;
using CTA_PP = QuaveZa.Agent.Projects.Page;

namespace QuaveZa.Author.History
{
	/// <summary>
	/// Contains information about the state of a page's background so that the undo queue can
	/// undo its settings if necessar.
	/// </summary>
	internal class BackgroundState : HistoryState, IDisposable
	{
		/// <summary> Background style </summary>
		internal CTA_PP.BackgroundStyles BackgroundStyle;

		/// <summary> Solid background colour </summary>
		internal _Solid Solid;
		/// <summary> Gradiant background </summary>
		internal _Gradient Gradient;
		/// <summary>	Image background </summary>
		internal _Image Image;

		#region Private
		//---------------------------------------------------------------------
		internal struct _Gradient
		{
			/// <summary> Gradient top colour </summary>
			internal Color Color1;
			/// <summary> Gradient bottom colour </summary>
			internal Color Color2;

			/// <summary> Gradient angle (degrees) </summary>
			internal int Angle;
		} // End Private struct _Gradiant

		//---------------------------------------------------------------------
		internal struct _Image
		{
			/// <summary> Image object </summary>
			internal Bitmap Data;
		} // End Private struct _Image
	

		//---------------------------------------------------------------------
		internal struct _Solid
		{
			/// <summary> Solid colour </summary>
			internal Color Color;
		} // End Private struct _Solid
		#endregion

		#region Public
		//---------------------------------------------------------------------
		public override void Dispose()
		{
			// Only the image bitmap holds unmanaged resources; the solid and gradient data are
			// plain values and need no cleanup.
			if (this.Image.Data != null) this.Image.Data.Dispose();
		} // End Public Dispose()
		//---------------------------------------------------------------------
		public override int GetHashCode()
		{
			// Keeps the base reference hash, so two states that compare equal can hash
			// differently; do not use these states as dictionary or hash-set keys.
			return base.GetHashCode ();
		} // End Public GetHashCode()
		//---------------------------------------------------------------------
		public override bool Equals(object obj)
		{
			// Any other type, or null, never compares equal to a background state.
			if (!(obj is BackgroundState)) return false;
			BackgroundState fromThis = this;
			BackgroundState toThat = (BackgroundState)obj;
			// Only the fields of the active style are compared; values left in the other style
			// structs are ignored.
			if (fromThis.BackgroundStyle == toThat.BackgroundStyle)
			{
				if (fromThis.BackgroundStyle == CTA_PP.BackgroundStyles.Solid &&
				    fromThis.Solid.Color.Equals(toThat.Solid.Color) == true)
				    return true;
				if (fromThis.BackgroundStyle == CTA_PP.BackgroundStyles.Gradient &&
				    fromThis.Gradient.Color1.Equals(toThat.Gradient.Color1) == true &&
				    fromThis.Gradient.Color2.Equals(toThat.Gradient.Color2) == true &&
				    fromThis.Gradient.Angle == toThat.Gradient.Angle)
				    return true;
				// The bitmap is compared by Bitmap.Equals, which does not compare pixels, so two
				// separately loaded copies of the same picture count as different.
				if (fromThis.BackgroundStyle == CTA_PP.BackgroundStyles.Image &&
				    fromThis.Image.Data.Equals(toThat.Image.Data) == true)
				    return true;
			}
			// Also reached when the styles match but none of the three style branches matched,
			// such as for any other style value.
			return false;
		} // End Public Equals(obj)
		#endregion

	} // End Internal class BackgroundState
}
