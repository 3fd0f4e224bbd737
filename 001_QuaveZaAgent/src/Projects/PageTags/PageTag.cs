/*
 * Turns one line of tag text into a page tag and writes its parts back out. The text has the form
 * <NAME>{x,y,w,h}{...}{...}. GetTagType picks a subclass from the tag name. Parse builds that
 * subclass, whose constructor runs the base parser here. The parser reads the bounds, font number,
 * colours and alignments, and keeps every group it cannot use in m_strAdditionalParameters so it
 * is not lost. The protected ToQuaveZa* helpers and SplitAdditionalParameters rebuild the text for
 * subclass serializers. Each property setter tells the owning page its data changed, unless
 * m_bInternalChange is set during construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects.PageTags
{
	/// <summary>
	/// Base tag on a page. The fields keep the bounds, text format, lock state and identity, and
	/// the setters report each change to the page.
	/// </summary>
	public class PageTag : ICloneable
	{
		#region Enums
		/// <summary>
		/// Byte-backed. None is 0 and the other members count up in declaration order, ending with
		/// Flash at 17, so inserting a member in the middle renumbers all the members after it.
		/// </summary>
		public enum EffectTypes : byte
		{
			None = 0,
			EnterRight_ExitLeft,
			EnterLeft_ExitRight,
			EnterBottom_ExitTop,
			EnterTop_ExitBottom,
			EnterBottom_ExitLeft,
			EnterTop_ExitLeft,
			EnterBottom_ExitRight,
			EnterTop_ExitRight,
			EnterRight_ExitTop,
			EnterLeft_ExitTop,
			EnterRight_ExitBottom,
			EnterLeft_ExitBottom,
			EnterLeft_ExitLeft,
			EnterRight_ExitRight,
			TypeOn,
			Dissolve,
			Flash
		};
		#endregion

		// Constants ////////////////////////////
		private const string PARAMKEY_FONTTYPE = "F";
		/// <summary>
		/// The trailing space is part of the key. The parser matches "C " with StartsWith, and
		/// ToQuaveZaTextFormat writes "{C " from this same constant, so the two stay in step.
		/// </summary>
		private const string PARAMKEY_FONTCOLOR = "C ";
		private const string PARAMKEY_HORIZONTALALIGN = "J";
		private const string PARAMKEY_VERTICALALIGN = "V";

		// Public Variables ////////////////////////////

		// Protected Variables ////////////////////////////
		protected Page m_pg;
		/// <summary>
		/// The raw text the tag was built from, kept unchanged for OriginalRawTag. The parser works
		/// on a local copy that it cuts down as it goes.
		/// </summary>
		protected string m_strFullTag;
		protected string m_strTagName;
		/// <summary>
		/// Collects every "{...}" group the parser could not apply, plus any text after the last
		/// group. The braces are kept, so SplitAdditionalParameters can split it again.
		/// </summary>
		protected string m_strAdditionalParameters = "";
		/// <summary>
		/// While true, setters do not call MarkDataChanged, so loading or copying a tag does not
		/// mark the page as edited.
		/// </summary>
		protected bool m_bInternalChange;
		/// <summary>
		/// Set by the parser on the first brace mismatch and never cleared. Once set, the rest of
		/// the text goes into m_strAdditionalParameters without being parsed.
		/// </summary>
		protected bool m_bTagMalformed;
		/// <summary>
		/// A new value for every instance, except that Clone copies it, so a clone has the same ID
		/// as its source.
		/// </summary>
		protected Guid m_guid = Guid.NewGuid();
		protected bool m_bRender = true;

		/// <summary>
		/// Font number read from an "{Fn}" group. It stays 1 when the tag has none.
		/// </summary>
		protected int m_iFontNum = 1;
		protected Font m_fnt = new Font();
		protected Color m_clrFontFace = Color.White;
		protected Color m_clrFontEffect = Color.Black;
		/// <summary>
		/// Used as is when the tag text has no "{" at all, since the parser then reads no bounds.
		/// </summary>
		protected RectangleF m_rctBounds = new RectangleF(0, 0, 100, 100);
		protected HorizontalAlignments.Values mHorizontalAlignment;
		protected VerticalAlignments.Values mVerticalAlignment;
		protected bool m_bLocked;	// Means that it cannot be edited/changed or moved.
		protected bool m_bTreatAsUnknownTag;

		// Private Variables ////////////////////////////
		protected bool m_bUsesFontData;
		/// <summary>
		/// These two flags are set by the parser or by the font and colour setters. With bOnlyUsed,
		/// ToQuaveZaTextFormat writes a font or colour group only when its flag is set.
		/// </summary>
		protected bool m_bUsesColorData;

		// Public Properties ////////////////////////////
		public float BoundsHeight
		{
			get { return (m_rctBounds.Height); }
			set
			{
				// Only the Bounds* setters check the lock. Font, colour and alignment can still
				// change on a locked tag.
				if (m_bLocked)
					return;
				m_rctBounds.Height = value;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public RectangleF BoundsRectangle
		{
			get { return (m_rctBounds); }
			set
			{
				if (m_bLocked)
					return;
				m_rctBounds = value;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public float BoundsWidth
		{
			get { return (m_rctBounds.Width); }
			set
			{
				if (m_bLocked)
					return;
				m_rctBounds.Width = value;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public float BoundsX
		{
			get { return (m_rctBounds.X); }
			set
			{
				if (m_bLocked)
					return;
				m_rctBounds.X = value;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public float BoundsY
		{
			get { return (m_rctBounds.Y); }
			set
			{
				if (m_bLocked)
					return;
				m_rctBounds.Y = value;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public string OriginalRawTag { get { return (m_strFullTag); } }

		public Font Font
		{
			get
			{
				return (m_fnt);
			}
			set
			{
				// Also marks the font data as used, so later serialization writes the "{Fn}" group
				// even when bOnlyUsed is true.
				m_fnt = value;
				m_bUsesFontData = true;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public Color FontEffectColor
		{
			get
			{
				return (m_clrFontEffect);
			}
			set
			{
				m_clrFontEffect = value;
				// The colour group holds RGB only, so the alpha is copied onto the font object
				// here.
				m_fnt.EffectAlpha = value.A;
				m_bUsesColorData = true;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public Color FontFaceColor
		{
			get
			{
				return (m_clrFontFace);
			}
			set
			{
				m_clrFontFace = value;
				// Same as for the effect colour: the alpha goes onto the font, the RGB stays in
				// m_clrFontFace.
				m_fnt.FaceAlpha = value.A;
				m_bUsesColorData = true;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public int FontNumber
		{
		    get {
					return (m_iFontNum); 
				}
			set 
			{
				m_iFontNum = value;
				m_bUsesFontData = true;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public HorizontalAlignments.Values HorizontalAlignment
		{
			get { return (mHorizontalAlignment); }
			set
			{
				mHorizontalAlignment = value;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		public VerticalAlignments.Values VerticalAlignment
		{
			get { return (mVerticalAlignment); }
			set
			{
				mVerticalAlignment = value;
				if (!m_bInternalChange)
					m_pg.MarkDataChanged();
			}
		}

		protected string AdditionalParameters
		{
			get { return (m_strAdditionalParameters); }
		}

		public bool Locked
		{
			get { return (m_bLocked); }
			// Locked itself can always be changed. It only stops the Bounds* setters.
			set {
					m_bLocked = value;
					if (!m_bInternalChange)
						m_pg.MarkDataChanged();
			    }
		}

		public Guid ID
		{
			get { return (m_guid); }
		}

		// Used only for unknown tags.
		public bool TreatAsUnknownTag
		{
			get { return (m_bTreatAsUnknownTag); }
			set { m_bTreatAsUnknownTag = value; }
		}

		public Page SourcePage
		{
			get { return (m_pg); }
		}

		public virtual string TagName
		{
			get { return (m_strTagName); }
			// The setter does nothing here. A subclass must override TagName for assignment to
			// have any effect.
			set { }
		}
		
		public virtual Color SolidColor { get { return (Color.White); } }
		
		public bool CanRender { get { return (m_bRender); } }
		
		public bool IsMalformed { get { return (m_bTagMalformed); } }

		// Public Methods ////////////////////////////
		public PageTag(Page pg)
		{
			// Holds m_bInternalChange during setup and clears it in finally, so the tag starts out
			// reporting changes normally.
			try
			{
				m_bInternalChange = true;
				m_pg = pg;
				m_strFullTag = "";
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::PageTag()");
			}
			finally
			{
				m_bInternalChange = false;
			}
		}

		/// <summary>
		/// Parses a PageTag from a QuaveZa-formatted text string.
		/// </summary>
		/// <param name="pg">Reference to parent page</param>
		/// <param name="strFullTag">Page tag in QuaveZa-format text.</param>
		public PageTag(Page pg, string strFullTag)
		{
			// Each *Found flag makes only the first matching group count. A second "{F2}" or
			// colour group is not a match, falls through to the final else, and is kept in the
			// additional parameters.
			bool alignmentVFound = false, alignmentHFound = false;
			bool clrFound = false, fontFound = false;
			bool skipPosFound = false;
			int iIndexOne = 0, iIndexTwo = 0;
			string strTmp = "";
			string[] strBoundsData = null;
			try
			{
				m_bInternalChange = true;
				m_pg = pg;
				m_strFullTag = strFullTag;
				// Obtain tag name.
				iIndexOne = strFullTag.IndexOf("<");
				// The name is the text between the first "<" and the first ">", uppercased and
				// trimmed. For "<clock >{0,0,10,10}" the name is CLOCK and parsing goes on after
				// the ">".
				iIndexTwo = strFullTag.IndexOf(">");
				if (iIndexOne == -1 || iIndexTwo == -1)
					throw(new SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax."));
				m_strTagName = strFullTag.Substring(iIndexOne + 1, iIndexTwo - (iIndexOne + 1)).ToUpper().Trim();
				strFullTag = strFullTag.Substring(iIndexTwo + 1);

				// Obtain position/size.
				iIndexOne = strFullTag.IndexOf("{");
				// The first brace pair holds the bounds, e.g. "{10,20,300,40}" gives X=10, Y=20,
				// Width=300, Height=40. If neither brace exists, both indexes are -1, and the
				// bounds and all later groups are skipped. Any exception here goes to the outer
				// catch, which logs it and reads no further groups.
				iIndexTwo = strFullTag.IndexOf("}");
				if (iIndexOne != iIndexTwo)
				{
					strTmp = strFullTag.Substring(iIndexOne + 1, iIndexTwo - (iIndexOne + 1));
					strBoundsData = strTmp.Split(',');
					// Parsed as whole ints into a Rectangle, which converts implicitly to
					// RectangleF. ToQuaveZaBounds truncates back to ints, so bounds read and
					// written round-trip.
					m_rctBounds = new Rectangle(int.Parse(strBoundsData[0]), int.Parse(strBoundsData[1]), int.Parse(strBoundsData[2]), int.Parse(strBoundsData[3]));
				}
				else
					skipPosFound = true;

				// Obtain other parameters (all other {..} pairs).
				if (!skipPosFound)
				{
					strFullTag = strFullTag.Substring(iIndexTwo + 1);
					// Each pass uses the first "{...}" group of the remaining text and then
					// removes it. The loop ends when the text is empty or only whitespace.
					while (strFullTag.Trim().Length > 0)
					{
						bool tmpBool = false;
						int iIndexNewTmp = -1;
						string sTmp = null, sTmpTmp = null, sTmpTmpTmp = null, sResult = null;
						try
						{
							iIndexOne = strFullTag.IndexOf("{");
							iIndexTwo = strFullTag.IndexOf("}");
							// The tag is malformed when exactly one kind of brace is missing, or
							// the first "}" comes before the first "{". Example: "}x{" gives
							// one=2, two=0.
							if ((iIndexOne == (-1) ^ iIndexTwo == (-1)) || iIndexOne > iIndexTwo)
								m_bTagMalformed = true;
							// A usable group is classified, then cut out with Remove, so the next
							// pass finds the following group. With no braces left, both indexes
							// are -1 and the else branch keeps the rest as trailing text.
							if (iIndexOne != iIndexTwo && !m_bTagMalformed)
							{
								sResult = strFullTag.Substring(iIndexOne + 1, iIndexTwo - (iIndexOne + 1)).Trim();
								// Check for font data in format {Fn}	[For compatibility and ease]
								if (sResult.StartsWith(PARAMKEY_FONTTYPE) && sResult.Length > 1 && sResult[1] <= '9' && sResult[1] >= '0' && !fontFound)
								{
									try
									{
										// Reached only when an "F" is directly followed by a
										// digit, so "{F3}" gives font 3 while "{Foo}" goes to the
										// other checks and, failing them, is kept.
										sTmpTmpTmp = sResult.Substring(PARAMKEY_FONTTYPE.Length);
										int tmpInt = 0;
										bool parsed = Int32.TryParse(sTmpTmpTmp.Trim(), out tmpInt);
										if (parsed)
										{
											m_iFontNum = tmpInt;
											m_bUsesFontData = true;
											fontFound = true;
										}
									}
									catch (Exception exc)
									{
										Utilities.Utilities.CaptureException(exc, "PageTag::PageTag()-1");
										m_iFontNum = 1;
										tmpBool = true;
									}
								}
								// Check for color data in format {C tRRGGBB,rrggbb}
								else if (sResult.StartsWith(PARAMKEY_FONTCOLOR) && !clrFound)
								{
									try
									{
										// Expects six hex digits for the face, then an optional
										// comma and six for the effect. "{C FF8000,000000}" gives
										// a face of (255,128,0) and a black effect. The
										// three-argument FromArgb makes both colours opaque.
										sTmpTmp = sResult.Substring(PARAMKEY_FONTCOLOR.Length).Trim();
										m_clrFontFace = Color.FromArgb(int.Parse(sTmpTmp.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
											int.Parse(sTmpTmp.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
											int.Parse(sTmpTmp.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));
										m_bUsesColorData = true;
										if ((iIndexNewTmp = sTmpTmp.IndexOf(",")) > -1)
										{
											sTmp = sTmpTmp.Substring(iIndexNewTmp + 1).Trim();
											m_clrFontEffect = Color.FromArgb(int.Parse(sTmp.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
												int.Parse(sTmp.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
												int.Parse(sTmp.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));
										}
										clrFound = true;
									}
									catch (Exception exc)
									{
										Utilities.Utilities.CaptureException(exc, "PageTag::PageTag()-2");
										// On a bad colour the face falls back to black and the
										// group is kept unchanged in the additional parameters.
										// clrFound stays false, so a later colour group can still
										// apply.
										m_clrFontFace = Color.Black;
										tmpBool = true;
									}
								}
								else if (sResult.StartsWith(PARAMKEY_HORIZONTALALIGN) && !alignmentHFound)
								{
									// Deciding whether the group's text names each alignment is
									// left to HorizontalAlignments. Anything it does not match is
									// kept as an extra group.
									if (HorizontalAlignments.IsHorizontalAlignment(HorizontalAlignments.Values.Left, sResult))
									{
										mHorizontalAlignment = HorizontalAlignments.Values.Left;
										alignmentHFound = true;
									}
									else if (HorizontalAlignments.IsHorizontalAlignment(HorizontalAlignments.Values.Center, sResult))
									{
										mHorizontalAlignment = HorizontalAlignments.Values.Center;
										alignmentHFound = true;
									}
									else if (HorizontalAlignments.IsHorizontalAlignment(HorizontalAlignments.Values.Right, sResult))
									{
										mHorizontalAlignment = HorizontalAlignments.Values.Right;
										alignmentHFound = true;
									}
									else
									{
										tmpBool = true;
									}
								}
								else if (sResult.StartsWith(PARAMKEY_VERTICALALIGN) && !alignmentVFound)
								{
									if (VerticalAlignments.IsVerticalAlignment(VerticalAlignments.Values.Top, sResult))
									{
										mVerticalAlignment = VerticalAlignments.Values.Top;
										alignmentVFound = true;
									}
									else if (VerticalAlignments.IsVerticalAlignment(VerticalAlignments.Values.Middle, sResult))
									{
										mVerticalAlignment = VerticalAlignments.Values.Middle;
										alignmentVFound = true;
									}
									else if (VerticalAlignments.IsVerticalAlignment(VerticalAlignments.Values.Bottom, sResult))
									{
										mVerticalAlignment = VerticalAlignments.Values.Bottom;
										alignmentVFound = true;
									}
									else
									{
										tmpBool = true;
									}
								}
								else
								{
									tmpBool = true;
								}

								// If we couldn't add this parameter for some reason, we write it to the storage string.
								// This string gets output when doing a ToQuaveZaString()
								if (tmpBool)
									m_strAdditionalParameters += "{" + sResult + "}";

								// Remove parameter from parsed tag... we no longer need it.
								strFullTag = strFullTag.Remove(iIndexOne, iIndexTwo - iIndexOne + 1);
							}
							else
							{
								// Reached for trailing text with no braces, or once the tag is
								// malformed. In both cases the rest is kept verbatim and the loop
								// ends.
								m_strAdditionalParameters += strFullTag;
								strFullTag = "";
							}
						}
						catch(Exception ex){Utilities.Utilities.CaptureException(ex, "PageTag::PageTag()-3");}
						finally
						{
							sTmp = null; sTmpTmp = null; sTmpTmpTmp = null; sResult = null;
						}
					}
				}
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::PageTag()-4");
			}
			finally
			{
				// Cleared here even if parsing threw, so later edits still mark the page as
				// changed.
				m_bInternalChange = false;
				strTmp = "";
				strBoundsData = null;
			}
		}

		/// <summary>
		/// Copies the fields into a plain PageTag. A subclass that needs its own type or fields
		/// copied must override this. Returns null if copying throws.
		/// </summary>
		public virtual object Clone()
		{
			PageTag pt = null;
			try
			{
				pt = new PageTag(m_pg);
				pt.m_pg = m_pg;
				pt.m_strFullTag = m_strFullTag;
				pt.m_strTagName = m_strTagName;
				pt.m_strAdditionalParameters = m_strAdditionalParameters;
				// Copied after the constructor has cleared the flag, so the clone has the same
				// internal-change state as its source.
				pt.m_bInternalChange = m_bInternalChange;
				pt.m_bTagMalformed = m_bTagMalformed;
				pt.m_bRender = m_bRender;

				pt.m_iFontNum = m_iFontNum;
				pt.m_fnt = m_fnt;
				pt.m_clrFontFace = m_clrFontFace;
				pt.m_clrFontEffect = m_clrFontEffect;
				pt.m_rctBounds = m_rctBounds;
				pt.mHorizontalAlignment = mHorizontalAlignment;
				pt.mVerticalAlignment = mVerticalAlignment;
				pt.m_bLocked = m_bLocked;
				// The clone keeps the source's ID, so the two compare equal wherever tags are
				// matched by ID.
				pt.m_guid = m_guid;
				return pt;
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::Clone()");
				return (null);
			}
		}



		/// <summary>
		/// Obtains Tag Type from a QuaveZa-formatted text string.
		/// </summary>
		/// <param name="strFullTag">Page tag in QuaveZa-format text.</param>
		public static Type GetTagType(string strFullTag)
		{
			int iIndexOne = -1, iIndexTwo = -1;
			string strTagName = null;
			try
			{
				// Obtain tag name.
				iIndexOne = strFullTag.IndexOf("<");
				iIndexTwo = strFullTag.IndexOf(">");
				// The name is found as in the parser. Text without "<" or ">" throws here, and the
				// catch turns that into UnknownTag. A null string is handled the same way.
				if (iIndexOne == -1 || iIndexTwo == -1)
					throw (new SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax."));
				strTagName = strFullTag.Substring(iIndexOne + 1, iIndexTwo - (iIndexOne + 1)).ToUpper().Trim();

				// The first StartsWith match wins, so order matters wherever one BaseName is a
				// prefix of another. A name matching none of them is an UnknownTag.
				if (strTagName.StartsWith(VideoTag.BaseName))
					return (typeof(VideoTag));
				else if (strTagName.StartsWith(VideoClipTag.BaseName))
					return (typeof(VideoClipTag));
				else if (strTagName.StartsWith(ActiveDataTag.BaseName))
					return (typeof(ActiveDataTag));
				else if (strTagName.StartsWith(CrawlTag.BaseName))
					return (typeof(CrawlTag));
				else if (strTagName.StartsWith(TextEffectTag.BaseName))
					return (typeof(TextEffectTag));
				else if (strTagName.StartsWith(ClockTag.BaseName))
					return (typeof(ClockTag));
				else if (strTagName.StartsWith(ClipTag.BaseName))
					return (typeof(ClipTag));
				else if (strTagName.StartsWith(AudioTag.BaseName))
					return (typeof(AudioTag));
				else if (strTagName.StartsWith(RS232Tag.BaseName))
					return (typeof(RS232Tag));
				else if (strTagName.StartsWith(GPIOTag.BaseName))
					return (typeof(GPIOTag));
				else if (strTagName.StartsWith(ButtonTag.BaseName))
					return (typeof(ButtonTag));
				else if (strTagName.StartsWith(BTTag.baseName))
					return (typeof(BTTag));
				else if (strTagName.StartsWith(MenuTagAgent.BaseName))
					return (typeof(MenuTagAgent));
				else
					return (typeof(UnknownTag));
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::GetTagType()");
				return (typeof(UnknownTag));
			}
			finally
			{
				strTagName = null;
			}
		}

		/// <summary>
		/// Parses a PageTag from a QuaveZa-formatted text string.
		/// </summary>
		/// <param name="pg">Reference to parent page</param>
		/// <param name="strFullTag">Page tag in QuaveZa-format text.</param>
		public static PageTag Parse(Page pg, string strFullTag)
		{
			// Maps the type from GetTagType to the matching constructor. Each branch tests exact
			// equality, so the order of branches does not matter here.
			PageTag pt = null;
			Type t = null;
			try
			{
				t = GetTagType(strFullTag);
				if (t.Equals(typeof(VideoTag)))
					pt = new VideoTag(pg, strFullTag);
				else if (t.Equals(typeof(VideoClipTag)))
					pt = new VideoClipTag(pg, strFullTag);
				else if (t.Equals(typeof(CrawlTag)))
					pt = new CrawlTag(pg, strFullTag);
				else if (t.Equals(typeof(ActiveDataTag)))
					pt = new ActiveDataTag(pg, strFullTag);
				else if (t.Equals(typeof(TextEffectTag)))
					pt = new TextEffectTag(pg, strFullTag);
				else if (t.Equals(typeof(ClockTag)))
					pt = new ClockTag(pg, strFullTag);
				else if (t.Equals(typeof(AudioTag)))
					pt = new AudioTag(pg, strFullTag);
				else if (t.Equals(typeof(ClipTag)))
					pt = new ClipTag(pg, strFullTag);
				else if (t.Equals(typeof(RS232Tag)))
					pt = new RS232Tag(pg, strFullTag);
				else if (t.Equals(typeof(GPIOTag)))
					pt = new GPIOTag(pg, strFullTag);
				else if (t.Equals(typeof(ButtonTag)))
					pt = new ButtonTag(pg, strFullTag);
				else if (t.Equals(typeof(BTTag)))
					pt = new BTTag(pg, strFullTag);
				else if (t.Equals(typeof(MenuTagAgent)))
					pt = new MenuTagAgent(pg, strFullTag);
				else
					pt = new UnknownTag(pg, strFullTag);
				return (pt);
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::Parse()");
				// If a constructor throws, the caller still gets a tag: an UnknownTag built from
				// the same text.
				return (new UnknownTag(pg, strFullTag));
			}
			finally
			{
				pt = null;
				t = null;
			}
		}

		/// <summary>
		/// Outputs string that can be stored into QuaveZaConfig.cxg for this object.
		/// </summary>
		public virtual string ToQuaveZaString()
		{
			try
			{
				// The base class writes nothing. Each tag type builds its own line, using the
				// protected helpers below.
				return ("");
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::ToQuaveZaString()");
				return ("");
			}
		}

		public void BringForward()
		{
			try
			{
				// Each z-order method passes this tag to the page, which owns the tag order.
				// Errors are logged, not thrown.
				m_pg.BringTagForward(this);
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::BringForward()");
			}
		}

		public void BringToFront()
		{
			try
			{
				m_pg.BringTagToFront(this);
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::BringToFront()");
			}
		}

		public void SendBackward()
		{
			try
			{
				m_pg.SendTagBackward(this);
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::SendBackward()");
			}
		}

		public void SendToBack()
		{
			try
			{
				m_pg.SendTagToBack(this);
			}
			catch (Exception exc)
			{
				Utilities.Utilities.CaptureException(exc, "PageTag::SendToBack()");
			}
		}

		// Protected Methods	 ////////////////////////////////
		/// <summary>
		/// Marks the page changed unless a load or internal change is in progress.
		/// </summary>
		protected void MarkChanged()
		{
			// Same guard as in every property setter, for use by subclass setters.
			if (!m_bInternalChange)
				m_pg.MarkDataChanged();
		}

		/// <summary>
		/// The "{x,y,w,h}" bounds group, truncated to whole pixels.
		/// </summary>
		protected string ToQuaveZaBounds()
		{
			// The (int) casts truncate toward zero: X=10.7 writes 10 and X=-2.5 writes -2. Left
			// and Top are the rectangle's X and Y.
			return "{" + (int)m_rctBounds.Left + "," + (int)m_rctBounds.Top + "," + (int)m_rctBounds.Width + "," + (int)m_rctBounds.Height + "}";
		}

		/// <summary>
		/// The "{Fn}{C RRGGBB,RRGGBB}" groups and the alignment groups. With bOnlyUsed the font and
		/// colour groups are written only when the tag uses them.
		/// </summary>
		protected string ToQuaveZaTextFormat(bool bOnlyUsed)
		{
			// Each colour byte is written as two uppercase hex digits. Font 2, a red face and a
			// black effect give "{F2}{C FF0000,000000}", followed by whatever the alignment
			// helpers write for the current values.
			return ((!bOnlyUsed || m_bUsesFontData) ? "{" + PARAMKEY_FONTTYPE + m_iFontNum + "}" : "") +
				((!bOnlyUsed || m_bUsesColorData) ? "{" + PARAMKEY_FONTCOLOR + m_clrFontFace.R.ToString("X2") + m_clrFontFace.G.ToString("X2") + m_clrFontFace.B.ToString("X2") + "," +
					m_clrFontEffect.R.ToString("X2") + m_clrFontEffect.G.ToString("X2") + m_clrFontEffect.B.ToString("X2") + "}" : "") +
				HorizontalAlignments.ToQuaveZaRawDataString(mHorizontalAlignment) + VerticalAlignments.ToQuaveZaRawDataString(mVerticalAlignment);
		}

		/// <summary>
		/// The "{...}" groups of the additional parameters (trimmed, without braces), and the text
		/// after the last group.
		/// </summary>
		protected List<string> SplitAdditionalParameters(out string strTrailing)
		{
			List<string> arrGroups = new List<string>();
			string strRest = m_strAdditionalParameters;
			int iStart, iEnd;
			// Stops when no "{" remains or the first "}" is not after it. "{A}{ B }end" gives
			// ["A","B"] with trailing "end", and "}{A}" gives no groups with trailing "}{A}".
			while ((iStart = strRest.IndexOf("{")) > -1 && (iEnd = strRest.IndexOf("}")) > iStart)
			{
				arrGroups.Add(strRest.Substring(iStart + 1, iEnd - iStart - 1).Trim());
				strRest = strRest.Substring(iEnd + 1);
			}
			// Whatever follows the last complete group, trimmed. It is empty when the stored
			// string ends in a group.
			strTrailing = strRest.Trim();
			return arrGroups;
		}
	} // end class PageTag
} // end namespace QuaveZa.Agent.Projects.PageTags
