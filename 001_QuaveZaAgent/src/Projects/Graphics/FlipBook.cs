#region Usings


using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;


using QuaveZa.Agent;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.External;
using QuaveZa.Agent.Util.Data;
using QuaveZa.Agent.Util.Graphical;
using QuaveZa.Agent.Utilities;


#endregion


namespace QuaveZa.Agent.Projects.Graphics
{
	/// <summary>
	/// The complete animation containing all frames.
	/// </summary>
	[Serializable]
	public class FlipBook : IGraphic, ICloneable, IDisposable, IEnumerable
	{
		//
		#region Constructors
		//

		/// <summary>
		/// Constructor.
		/// </summary>
		public FlipBook()
		{
			try
			{
				// Starts with an empty frame list and a 1x1 stored size, so the AddFrame(byte[])
				// overload has a valid size before any load.
				this.m_arrFrames = new ArrayList();

				this.m_iWidth = 1;
				this.m_iHeight = 1;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::FlipBook()");
			}
		} // end FlipBook

		/// <summary>
		/// Overloaded Constructor.
		/// </summary>
		/// <param name="iWidth"></param>
		/// <param name="iHeight"></param>
		public FlipBook(int iWidth, int iHeight)
			: this()
		{
			try
			{
				// Sizes below 1 are clamped to 1, keeping the width times height buffer arithmetic
				// positive.
				if (iWidth < 1)
				{
					iWidth = 1;
				}

				if (iHeight < 1)
				{
					iHeight = 1;
				}

				this.m_iWidth = iWidth;
				this.m_iHeight = iHeight;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::FlipBook()-1");
			}
		} // end FlipBook

		/// <summary>
		/// Overloaded Constructor.
		/// </summary>
		/// <param name="strFileName"></param>
		public FlipBook(string strFileName)
			: this()
		{
			try
			{
				// A failed load is only logged, leaving the frame list empty.
				this.LoadAnimation(strFileName);
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::FlipBook()-2");
			}
		} // end FlipBook

		//
		#endregion


		//
		#region Destructors
		//

		/// <summary>
		/// IDisposable override.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// Disposes each frame's data but leaves the frames in the list, so the object must
				// not be used after Dispose.
				foreach (Frame objFrame in this.m_arrFrames)
				{
					objFrame.Data.Dispose();
				}
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::Dispose()");
			}
		} //end Dispose

		//
		#endregion


		//
		#region Methods
		//

		/// <summary>
		/// Cancels the loading of a new animation.
		/// </summary>
		public void CancelLoad()
		{
			try
			{
				// Only the writes (here and as each load starts) are locked. The load loops read
				// m_bCancelLoad without the lock.
				lock (this.m_objLoadLock)
				{
					this.m_bCancelLoad = true;
				}
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::CancelLoad()");
			}
		} // end CancelLoad


		#region LoadAnimation


		/// <summary>
		/// Constructs a new <c>FlipBook</c> by loading an animation from a source.
		/// </summary>
		/// <param name="ctf">Will be returned as the newly loaded <c>FlipBook</c>.</param>
		/// <param name="strFileName">The complete file name and path to be opened.</param>
		/// <returns></returns>
		public static Load_Results LoadAnimation(out FlipBook ctf, string strFileName)
		{
			ctf = null;

			try
			{
				ctf = new FlipBook();

				// On any failure result ctf still refers to the partly loaded instance, not null.
				return ctf.LoadAnimation(strFileName);
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::LoadAnimation()");

				return Load_Results.Failure_UnknownError;
			}

		} //end LoadAnimation

		/// <summary>
		/// Loads an animation from a source.
		/// </summary>
		/// <param name="strFileName">The complete file name and path to be opened.</param>
		/// <returns>A <c>Load_Results</c> value.</returns>
		public Load_Results LoadAnimation(string strFileName)
		{
			FileInfo objFile = null;

			GCHandle gch;
			gch = new GCHandle();

			Load_Results eResult = Load_Results.Success;

			byte[] bytCope = { 2, 1, 0, 3 };

			int iHeight = 0;
			int iWidth = 0;

			string strFileExt = "";

			try
			{
				lock (this.m_objLoadLock)
				{
					this.m_bCancelLoad = false;
				}

				try
				{
					objFile = new FileInfo(strFileName);
					strFileExt = objFile.Extension.ToLower();

					if (objFile.Exists == false)
					{
						eResult = Load_Results.Failure_FileNotFound;

						return eResult;
					}
				}

				catch (Exception objException)
				{
					Utilities.Utilities.CaptureException(objException, "FlipBook::LoadAnimation()-1");

					eResult = Load_Results.Failure_SourceFileIO;

					return eResult;
				}

				// A load replaces the frames held, so a second load, or one after a failed load,
				// does not add to them.
				for (int iFrame = (this.m_arrFrames == null ? 0 : this.FrameCount); iFrame > 0; iFrame--)
				{
					this.RemoveFrame(iFrame);
				}

				// bytCope is pinned for the duration of the load, and the finally block releases
				// it.
				gch = GCHandle.Alloc(bytCope, GCHandleType.Pinned);
				this.Loop = true;

				#region -- .CTF File --


				if (strFileExt.Equals(".ctf"))
				{

					BinaryReader Read = null;

					GCHandle gch2;
					gch2 = new GCHandle();

					StreamReader Stream = null;

					int iFlags;
					int iIdenCode;
					int iTickCount;
					int iCompressSize;
					int iFrameCount;

					int iTest;

					int[] arrOffset = null;

					uint uiByteSize = 4;
					uint uiLineSize = 0;

					int iMem;

					try
					{
						if (this.FileLoad_Started != null)
						{
							this.FileLoad_Started.Invoke(this, strFileName);
						}

						Stream = new StreamReader(objFile.FullName);
						Read = new BinaryReader(Stream.BaseStream);

						#region Header


						if (this.FileHeaderLoad_Started != null)
						{
							this.FileHeaderLoad_Started.Invoke(this);
						}

						iIdenCode = Read.ReadInt32();
						iWidth = Read.ReadInt32();

						if (this.FileHeaderLoad_FieldExtracted != null)
						{
							this.FileHeaderLoad_FieldExtracted.Invoke(this, "width", iWidth);
						}

						iHeight = Read.ReadInt32();

						if (this.FileHeaderLoad_FieldExtracted != null)
						{
							this.FileHeaderLoad_FieldExtracted.Invoke(this, "height", iHeight);
						}

						iFrameCount = Read.ReadInt32();

						if (this.FileHeaderLoad_FieldExtracted != null)
						{
							this.FileHeaderLoad_FieldExtracted.Invoke(this, "frameCount", iFrameCount);
						}

						iTest = Read.ReadInt32();
						iFlags = Read.ReadInt32();
						iTickCount = Read.ReadInt32();

						if (this.FileHeaderLoad_Finished != null)
						{
							this.FileHeaderLoad_Finished.Invoke(this);
						}

						// Cancellation is checked after the header and before each frame.
						if (m_bCancelLoad)
						{
							return Load_Results.Failure_Cancelled;
						}

						// Skips the 256-byte reserved block that Save writes after the seven
						// header ints.
						Read.ReadBytes(256);

						//
						#endregion


						if ((iWidth < 1) || (iHeight < 1) || ((long)iWidth * (long)iHeight * (long)uiByteSize > int.MaxValue))
						{
							eResult = Load_Results.Failure_FileFormat;

							return eResult;
						}

						if ((iFrameCount < 0) || ((long)iFrameCount * 4L > Read.BaseStream.Length - Read.BaseStream.Position))
						{
							eResult = Load_Results.Failure_FileFormat;

							return eResult;
						}

						uiLineSize = (UInt32)iWidth * uiByteSize;
						iMem = (int)uiLineSize * iHeight;

						arrOffset = new int[iFrameCount];

						// The offsets are read only to advance past the table. Frames are then
						// read one after another, in order, without seeking to these offsets.
						for (int iCountOff = 0; iCountOff < iFrameCount; iCountOff++)
						{
							arrOffset[iCountOff] = Read.ReadInt32();
						}

						for (int iCount = 0; iCount < iFrameCount; iCount++)
						{
							Bitmap bmpDisplay = null;
							BitmapData objData = null;

							Frame objFrame = null;

							GCHandle gch3;
							gch3 = new GCHandle();

							GCHandle gch4;
							gch4 = new GCHandle();

							MemoryStream Mem = null;

							byte[] arrCompressedBytes = null;
							byte[] bytConverted = null;
							byte[] bytUncompressedBytes = null;

							try
							{
								if (m_bCancelLoad)
								{
									eResult = Load_Results.Failure_Cancelled;

									return eResult;
								}

								#region Frame Header


								if (this.FrameHeaderLoad_Started != null)
								{
									this.FrameHeaderLoad_Started.Invoke(this);
								}

								iCompressSize = Read.ReadInt32();
								// The file stores delays in units of 10 ms. A stored 5 becomes 50
								// ms.
								iTickCount = (int)Read.ReadInt32() * 10;

								if ((iCompressSize < 0) || ((long)iCompressSize > Read.BaseStream.Length - Read.BaseStream.Position))
								{
									eResult = Load_Results.Failure_FileFormat;

									return eResult;
								}

								if (this.FrameHeaderLoad_FieldExtracted != null)
								{
									this.FrameHeaderLoad_FieldExtracted.Invoke(this, iCount, "tickCount", iTickCount);
								}

								if (this.FrameHeaderLoad_Finished != null)
								{
									this.FrameHeaderLoad_Finished.Invoke(this);
								}

								//
								#endregion


								arrCompressedBytes = Read.ReadBytes(iCompressSize);
								bytUncompressedBytes = new byte[iMem];

								gch3 = GCHandle.Alloc(arrCompressedBytes, GCHandleType.Pinned);
								gch4 = GCHandle.Alloc(bytUncompressedBytes, GCHandleType.Pinned);

								UIntPtr uiMem = new UIntPtr((uint)iMem);
								ZLib.uncompress(bytUncompressedBytes, ref uiMem, arrCompressedBytes, new UIntPtr((uint)arrCompressedBytes.Length));

								// Width times height times 4 equals iMem, which the size check
								// above limits to int.MaxValue.
								bytConverted = new byte[iWidth * iHeight * 4];
								Marshal.Copy(gch4.AddrOfPinnedObject(), bytConverted, 0, bytConverted.Length);

								// Reorders the channels of the stored bytes into the
								// Format32bppArgb memory layout before the copy into the bitmap.
								QuaveZa.Agent.Util.Graphical.Color.ChannelReorder(ref bytConverted, bytCope);

								bmpDisplay = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
								objData = bmpDisplay.LockBits(new Rectangle(0, 0, iWidth, iHeight), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
								Marshal.Copy(bytConverted, 0, objData.Scan0, bytConverted.Length);
								bmpDisplay.UnlockBits(objData);

								objFrame = this.AddFrame(bmpDisplay, iTickCount);

								if (this.FileLoad_FrameExtracted != null)
								{
									this.FileLoad_FrameExtracted.Invoke(this, bmpDisplay, iCount, iFrameCount);
								}
							}

							catch (Exception objException)
							{
								Utilities.Utilities.CaptureException(objException, "FlipBook::LoadAnimation()-2");

								// Rethrowing here sends the error to the outer catch. That catch
								// reports Failure_FileFormat, and frames already added stay in the
								// collection.
								throw objException;
							}

							finally
							{
								objFrame = null;
								objData = null;
								bmpDisplay = null;
								bytUncompressedBytes = null;
								arrCompressedBytes = null;
								bytConverted = null;

								if (gch4.IsAllocated)
								{
									gch4.Free();
								}

								if (gch3.IsAllocated)
								{
									gch3.Free();
								}

								if (Mem != null)
								{
									Mem.Close();
									Mem.Dispose();
									Mem = null;
								}
							}
						}
					}

					catch (Exception objException)
					{
						Utilities.Utilities.CaptureException(objException, "FlipBook::LoadAnimation()-3");

						eResult = Load_Results.Failure_FileFormat;

						return eResult;
					}

					finally
					{
						arrOffset = null;

						if (gch2.IsAllocated)
						{
							gch2.Free();
						}

						if (Read != null)
						{
							Read.Close();
							Read = null;
						}

						if (Stream != null)
						{
							Stream.Close();
							Stream.Dispose();
							Stream = null;
						}
					}

				} //end if


				//
				#endregion


				#region -- .GIF File --


				else if (strFileExt.Equals(".gif"))
				{

					FrameDimension objDimension = null;
					System.Drawing.Image imgTest = null;

					int iFrameCount;
					int iFrameDelay;

					try
					{
						if (this.FileLoad_Started != null)
						{
							this.FileLoad_Started.Invoke(this, strFileName);
						}

						imgTest = System.Drawing.Image.FromFile(strFileName);

						#region Header


						if (this.FileHeaderLoad_Started != null)
						{
							this.FileHeaderLoad_Started.Invoke(this);
						}

						objDimension = new FrameDimension(imgTest.FrameDimensionsList[0]);

						iWidth = imgTest.Width;

						if (this.FileHeaderLoad_FieldExtracted != null)
						{
							this.FileHeaderLoad_FieldExtracted.Invoke(this, "width", iWidth);
						}

						iHeight = imgTest.Height;

						if (this.FileHeaderLoad_FieldExtracted != null)
						{
							this.FileHeaderLoad_FieldExtracted.Invoke(this, "height", iHeight);
						}

						iFrameCount = imgTest.GetFrameCount(objDimension);

						if (this.FileHeaderLoad_FieldExtracted != null)
						{
							this.FileHeaderLoad_FieldExtracted.Invoke(this, "frameCount", iFrameCount);
						}

						if (this.FileHeaderLoad_Finished != null)
						{
							this.FileHeaderLoad_Finished.Invoke(this);
						}

						//
						#endregion


						for (int iCount = 0; iCount < iFrameCount; iCount++)
						{
							Bitmap bmpFrame = null;

							PropertyItem objItem = null;

							System.Drawing.Graphics gfx = null;

							try
							{
								if (m_bCancelLoad)
								{
									eResult = Load_Results.Failure_Cancelled;

									return eResult;
								}

								imgTest.SelectActiveFrame(objDimension, iCount);

								// Each frame is drawn onto a fresh bitmap, so the frame does not
								// share its data with imgTest, which is disposed in the finally
								// block.
								bmpFrame = new Bitmap(imgTest.Width, imgTest.Height);
								gfx = System.Drawing.Graphics.FromImage(bmpFrame);
								gfx.DrawImage(imgTest, Point.Empty);

								#region Frame Header


								if (this.FrameHeaderLoad_Started != null)
								{
									this.FrameHeaderLoad_Started.Invoke(this);
								}

								objItem = imgTest.GetPropertyItem(20736);
								// Property 20736 holds one 4-byte entry per frame (GDI+), or only the
								// active frame's entry (libgdiplus). The low two bytes are a
								// little-endian delay in hundredths of a second. For example, bytes
								// 10,0 give 10 × 10 = 100 ms.
								int iAt = (objItem.Value.Length >= (iCount + 1) * 4) ? iCount * 4 : 0;
								iFrameDelay = (objItem.Value[iAt] + (objItem.Value[iAt + 1] * 256)) * 10;

								if (this.FrameHeaderLoad_FieldExtracted != null)
								{
									this.FrameHeaderLoad_FieldExtracted.Invoke(this, iCount, "tickCount", iFrameDelay);
								}

								if (this.FrameHeaderLoad_Finished != null)
								{
									this.FrameHeaderLoad_Finished.Invoke(this);
								}

								//
								#endregion


								this.AddFrame(bmpFrame, iFrameDelay);

								if (this.FileLoad_FrameExtracted != null)
								{
									this.FileLoad_FrameExtracted.Invoke(this, bmpFrame, iCount, iFrameCount);
								}
							}

							catch (Exception objException)
							{
								Utilities.Utilities.CaptureException(objException, "FlipBook::LoadAnimation()-4");

								throw objException;
							}

							finally
							{
								bmpFrame = null;
								objItem = null;

								if (gfx != null)
								{
									gfx.Dispose();
									gfx = null;
								}
							}
						}
					}

					catch (Exception objException)
					{
						Utilities.Utilities.CaptureException(objException, "FlipBook::LoadAnimation()-5");

						eResult = Load_Results.Failure_FileFormat;

						return eResult;
					}

					finally
					{
						objDimension = null;

						if (imgTest != null)
						{
							imgTest.Dispose();
							imgTest = null;
						}
					}

				} //end if


				//
				#endregion


				else
				{
					eResult = Load_Results.Failure_FileTypeNotSupported;

					return eResult;
				}


				// Size and file name are committed only after every frame has loaded. A failed or
				// cancelled load leaves the old name and size, but the frames already added
				// remain.
				this.m_strFileName = strFileName;
				this.m_iWidth = iWidth;
				this.m_iHeight = iHeight;

				if (this.FileLoad_Finished != null)
				{
					this.FileLoad_Finished.Invoke(this);
				}

				return Load_Results.Success;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::LoadAnimation()-6");

				eResult = Load_Results.Failure_UnknownError;

				return eResult;
			}

			finally
			{
				// FileLoad_Failed fires for every non-success result, including file not found and
				// unsupported type.
				if (eResult != Load_Results.Success)
				{
					if (this.FileLoad_Failed != null)
					{
						this.FileLoad_Failed.Invoke(this, eResult);
					}
				}

				bytCope = null;

				strFileExt = null;

				objFile = null;

				if (gch.IsAllocated)
				{
					gch.Free();
				}
			}

		} //end LoadAnimation


		/// <summary>
		/// Constructs a new <c>FlipBook</c> by loading a collection of images from a source.
		/// </summary>
		/// <param name="ctf">Will be returned as the newly loaded <c>FlipBook</c>.</param>
		/// <param name="strStartFileName">The complete file name (and path) of the first file in the collection of individually numbered images.</param>
		/// <returns></returns>
		public static Load_Results LoadImageSequence(out FlipBook ctf, string strStartFileName)
		{
			ctf = null;

			try
			{
				ctf = new FlipBook();
				return ctf.LoadImageSequence(strStartFileName);
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::LoadImageSequence()");

				return Load_Results.Failure_UnknownError;
			}

		} //end LoadAnimation

		/// <summary>
		/// Loads a collection of images from a source.
		/// </summary>
		/// <param name="strStartFileName">The complete file name (and path) of the first file in the collection of individually numbered images.</param>
		/// <returns>A <c>Load_Results</c> value.</returns>
		public Load_Results LoadImageSequence(string strStartFileName)
		{
			bool bEof = false;

			DirectoryInfo objDirectory = null;

			FileInfo objFileCur = null;
			FileInfo objFileStart = null;

			Load_Results eResult = Load_Results.Success;

			int iHeight = 0;
			int iIndex;
			int iIndexNumberLength;
			int iUtfTablePosition;
			int iWidth = 0;

			string strBaseName = null;
			string strNumberString = null;
			string strNumberStringAsFourDigits = null;

			try
			{
				lock (this.m_objLoadLock)
				{
					this.m_bCancelLoad = false;
				}

				try
				{
					objFileStart = new FileInfo(strStartFileName);
					objDirectory = objFileStart.Directory;

					if (objFileStart.Exists == false)
					{
						eResult = Load_Results.Failure_FileNotFound;

						return eResult;
					}

					strBaseName = FileSystem.GetBaseFileName(objFileStart.Name);
					// Splits "name0042" into the base "name" and the number "0042". The format
					// "{0:0000}" then rebuilds names with the same zero padding, so "name0043" is
					// looked up next.
					iUtfTablePosition = 1 + QuaveZa.Agent.Util.Data.String.LastIndexofNonNumeric(strBaseName);
					strNumberString = strBaseName.Substring(iUtfTablePosition);
					// A start file with no trailing digits makes Parse throw, which is reported as
					// Failure_SourceFileIO.
					iIndex = Int32.Parse(strNumberString);

					iIndexNumberLength = strNumberString.Length;
					strBaseName = strBaseName.Substring(0, (strBaseName.Length - iIndexNumberLength));

					strNumberStringAsFourDigits = "";
					for (iUtfTablePosition = 0; iUtfTablePosition < iIndexNumberLength; iUtfTablePosition++)
					{
						strNumberStringAsFourDigits += "0";
					}
					strNumberStringAsFourDigits = "{0:" + strNumberStringAsFourDigits + "}";
				}

				catch (Exception objException)
				{
					Utilities.Utilities.CaptureException(objException, "FlipBook::LoadImageSequence()-1");

					eResult = Load_Results.Failure_SourceFileIO;

					return eResult;
				}

				#region File


				this.Loop = true;

				if (this.FileLoad_Started != null)
				{
					this.FileLoad_Started.Invoke(this, strBaseName + objFileStart.Extension);
				}

				#region Header


				if (this.FileHeaderLoad_Started != null)
				{
					this.FileHeaderLoad_Started.Invoke(this);
				}

				//
				#endregion


				do
				{
					Logo objFrameTemp = null;

					try
					{
						if (m_bCancelLoad)
						{
							eResult = Load_Results.Failure_Cancelled;

							return eResult;
						}

						// The sequence ends at the first missing number or at the first file that
						// fails to load. Gaps in the numbering end the load silently.
						objFileCur = new FileInfo(objDirectory.FullName + Path.DirectorySeparatorChar + strBaseName + string.Format(strNumberStringAsFourDigits, iIndex) + objFileStart.Extension);

						if (objFileCur.Exists)
						{
							objFrameTemp = new Logo(objFileCur.FullName);

							if (iWidth == 0)
							{
								iWidth = objFrameTemp.Width;

								if (this.FileHeaderLoad_FieldExtracted != null)
								{
									this.FileHeaderLoad_FieldExtracted.Invoke(this, "width", iWidth);
								}
							}
							if (iHeight == 0)
							{
								iHeight = objFrameTemp.Height;

								if (this.FileHeaderLoad_FieldExtracted != null)
								{
									this.FileHeaderLoad_FieldExtracted.Invoke(this, "height", iHeight);
								}
							}

							if ((iWidth != 0) && (iHeight != 0))
							{
								if (this.FileHeaderLoad_Finished != null)
								{
									this.FileHeaderLoad_Finished.Invoke(this);
								}
							}

							#region Frame Header


							if (this.FrameHeaderLoad_Started != null)
							{
								this.FrameHeaderLoad_Started.Invoke(this);
							}

							if (this.FrameHeaderLoad_FieldExtracted != null)
							{
								// Image sequences carry no timing. A delay of 0 is passed, and
								// AddFrame turns it into the 16 ms default.
								this.FrameHeaderLoad_FieldExtracted.Invoke(this, iIndex, "tickCount", (int)0);
							}

							if (this.FrameHeaderLoad_Finished != null)
							{
								this.FrameHeaderLoad_Finished.Invoke(this);
							}

							//
							#endregion


							this.AddFrame(objFrameTemp.Image, 0);

							if (this.FileLoad_FrameExtracted != null)
							{
								// Here the frame index is passed as both the index and the total,
								// because the total is not known before the sequence ends.
								this.FileLoad_FrameExtracted.Invoke(this, objFrameTemp.Image, iIndex, iIndex);
							}

							iIndex++;
						}

						else
						{
							bEof = true;
						}
					}

					catch (Exception objException)
					{
						Utilities.Utilities.CaptureException(objException, "FlipBook::LoadImageSequence()-2");

						bEof = true;
					}

					finally
					{
						objFrameTemp = null;
					}

				} while (!bEof);

				// The stored file name is the base name without a number. A later parameterless
				// Save uses this name with the source extension, so it succeeds only for .ctf.
				this.m_strFileName = objDirectory.FullName + Path.DirectorySeparatorChar + strBaseName + objFileStart.Extension;
				this.m_iWidth = iWidth;
				this.m_iHeight = iHeight;

				if (this.FileLoad_Finished != null)
				{
					this.FileLoad_Finished.Invoke(this);
				}

				return Load_Results.Success;


				//
				#endregion
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::LoadImageSequence()-3");

				eResult = Load_Results.Failure_UnknownError;

				return eResult;
			}

			finally
			{
				if (eResult != Load_Results.Success)
				{
					if (this.FileLoad_Failed != null)
					{
						this.FileLoad_Failed.Invoke(this, eResult);
					}
				}

				objDirectory = null;
				objFileCur = null;
				objFileStart = null;
				strBaseName = null;
				strNumberString = null;
				strNumberStringAsFourDigits = null;
			}

		} //end LoadAnimation

		//
		#endregion


		#region Save


		/// <summary>
		/// Saves the current <see cref="FlipBook"/> to the current <see cref="FileName"/>.
		/// </summary>
		/// <returns>A <c>Save_Results</c> value.</returns>
		public int Save()
		{
			try
			{
				if ((this.m_strFileName == null) || (this.m_strFileName.Length == 0))
				{
					return (int)(Save_Results.Failure_FileNameNotSupplied);
				}

				return (this.Save(this.m_strFileName));
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::Save()");

				return (int)(Save_Results.Failure_UnknownError);
			}
		} //end Save

		/// <summary>
		/// Saves the current <see cref="FlipBook"/> to the specified location.
		/// </summary>
		/// <param name="strFileName">The complete file name and path to which the <see cref="FlipBook"/> is to be saved.</param>
		/// <returns>A <c>Save_Results</c> value.</returns>
		public int Save(string strFileName)
		{
			BinaryWriter Write = null;

			FileInfo objFile = null;

			StreamWriter Stream = null;

			long iMemLocationA = 0;
			long iMemLocationB = 0;
			long iMemLocationC = 0;
			long iResult;

			string strFileExt = null;

			#region -- .CTF File --

			try
			{
				objFile = new FileInfo(strFileName);
				strFileExt = objFile.Extension.ToLower();

				if (!strFileExt.Equals(".ctf"))
				{
					return (int)Save_Results.Failure_FileTypeNotSupported;
				}

				Stream = new StreamWriter(strFileName);
				Write = new BinaryWriter(Stream.BaseStream);

				// The header layout must mirror what LoadAnimation reads: seven ints, then 256
				// padding bytes, then one int offset per frame. Changing the order here breaks
				// loading.
				Write.Write((int)1);
				Write.Write((int)this.Width);
				Write.Write((int)this.Height);
				Write.Write((int)this.FrameCount);
				Write.Write((int)0);
				Write.Write((int)0);
				Write.Write((int)0);

				Write.Write(new byte[256]);
				// Remembers where the offset table starts so each frame's start position can be
				// patched in once that frame has been written. One zero is reserved for each
				// frame.
				iMemLocationC = Write.Seek(0, SeekOrigin.Current);
				for (int iCount = 0; iCount < this.FrameCount; iCount++)
				{
					Write.Write(0);
				}

				for (int iCount = 0; iCount < this.FrameCount; iCount++)
				{
					GCHandle gch;
					gch = new GCHandle();

					GCHandle gch2;
					gch2 = new GCHandle();

					GCHandle gch3;
					gch3 = new GCHandle();

					byte[] bytCompressedBytes = null;
					byte[] bytRawBytes = null;

					BitmapData objData = null;

					int iUncompressMem;

					try
					{
						// Buffer sizes come from the current frame's image, but each frame's bits
						// are locked with that same size. This assumes every frame has the same
						// dimensions as the current frame.
						iUncompressMem = (this.Image.Width * this.Image.Height * 4);

						// The compressed output buffer has zlib's compressBound room, for data
						// that does not shrink under compression.
						bytCompressedBytes = new byte[iUncompressMem + (iUncompressMem >> 12) + (iUncompressMem >> 14) + (iUncompressMem >> 25) + 13];
						bytRawBytes = new byte[iUncompressMem];

						objData = this[iCount].Data.Image.LockBits(new Rectangle(Point.Empty, this.Image.Size), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
						Marshal.Copy(objData.Scan0, bytRawBytes, 0, bytRawBytes.Length);
						this[iCount].Data.Image.UnlockBits(objData);

						QuaveZa.Agent.Util.Graphical.Color.SwapBGRA_RB(ref bytRawBytes);

						// zlib writes the compressed length back into uiLength. After this line
						// iUncompressMem holds the compressed length, not the raw length.
						UIntPtr uiLength = new UIntPtr((uint)bytCompressedBytes.Length);
						if (ZLib.compress(bytCompressedBytes, ref uiLength, bytRawBytes, new UIntPtr((uint)bytRawBytes.Length)) != 0)
						{
							return (int)Save_Results.Failure_UnknownError;
						}

						iUncompressMem = (int)uiLength.ToUInt32();

						iMemLocationA = Write.Seek(0, SeekOrigin.Current);
						Write.Write(iUncompressMem);
						// Delays are kept in milliseconds in memory but stored in the file in
						// units of 10 ms. For example, 125 ms is written as 12, and the loader
						// reads that back as 120 ms.
						Write.Write(this[iCount].Delay / 10);
						Write.Write(bytCompressedBytes, 0, iUncompressMem);

						iMemLocationB = Write.Seek(0, SeekOrigin.Current);
						// Seeks back into the offset table to record where this frame begins, then
						// returns to the end so the next frame is appended. The offset is
						// truncated to an int, which limits files to 2 GB.
						iResult = Write.Seek((int)iMemLocationC + (iCount * 4), SeekOrigin.Begin);
						Write.Write((int)iMemLocationA);
						iResult = Write.Seek((int)iMemLocationB, SeekOrigin.Begin);
					}

					catch (Exception objException)
					{
						Utilities.Utilities.CaptureException(objException, "FlipBook::Save()-1");

						throw objException;
					}

					finally
					{
						bytCompressedBytes = null;
						bytRawBytes = null;

						objData = null;

						if (gch.IsAllocated)
						{
							gch.Free();
						}

						if (gch2.IsAllocated)
						{
							gch2.Free();
						}

						if (gch3.IsAllocated)
						{
							gch3.Free();
						}
					}
				}

				this.m_strFileName = strFileName;

				return (int)Save_Results.Success;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::Save()-2");

				return (int)Save_Results.Failure_UnknownError;
			}

			finally
			{
				objFile = null;

				strFileExt = null;

				// The StreamWriter and the BinaryWriter share the same underlying stream, so
				// closing either one closes the file. The second Close is made on a stream that is
				// already closed.
				if (Stream != null)
				{
					Stream.Close();
					Stream.Dispose();
					Stream = null;
				}

				if (Write != null)
				{
					Write.Close();
					Write = null;
				}
			}

			#endregion
		} //end Save


		#endregion


		#region RemoveFrame


		/// <summary>
		/// Removes (deletes) the specified frame from the animation.
		/// </summary>
		/// <param name="iFrame">The frame number to be removed.</param>
		/// <returns>A <c>Frame_Delete_Results</c> value.</returns>
		public RemoveFrame_Results RemoveFrame(int iFrame)
		{
			try
			{
				//fail if out of range
				if (iFrame < 1 || iFrame > this.FrameCount)
				{
					return RemoveFrame_Results.Failure_OutOfBounds;
				}

				//adjust the total animation time
				m_lAnimationTime -= this[iFrame - 1].Delay;

				//free resources
				((Frame)m_arrFrames[iFrame - 1]).Data.Dispose();

				//remove frame
				m_arrFrames.RemoveAt(iFrame - 1);

				return RemoveFrame_Results.Success;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::RemoveFrame()");

				return RemoveFrame_Results.Failure_UnknownError;
			}
		} //end RemoveFrame

		#endregion


		#region Events


		//
		//Custom Events
		//

		/// <summary>
		/// Delegate responsible for the event generated just after the extraction of a particular animation frame.
		/// </summary>
		public delegate void FileLoad_FrameExtracted_Delegate(FlipBook ctf, Bitmap bmpFrame, int iFrameIndex, int iTotalFrames);
		/// <summary>
		/// Event generated just after the extraction of a particular animation frame.
		/// </summary>
		public event FileLoad_FrameExtracted_Delegate FileLoad_FrameExtracted;

		/// <summary>
		/// Delegate responsible for the event generated just prior to the extraction of the animation file's header.
		/// </summary>
		public delegate void FileHeaderLoad_Started_Delegate(FlipBook ctf);
		/// <summary>
		/// Event generated just prior to the extraction of the animation file's header.
		/// </summary>
		public event FileHeaderLoad_Started_Delegate FileHeaderLoad_Started;

		/// <summary>
		/// Delegate responsible for the event generated just after the extraction of the animation file's header.
		/// </summary>
		public delegate void FileHeaderLoad_Finished_Delegate(FlipBook ctf);
		/// <summary>
		/// Event generated just after the extraction of the animation file's header.
		/// </summary>
		public event FileHeaderLoad_Finished_Delegate FileHeaderLoad_Finished;

		/// <summary>
		/// Delegate responsible for the event generated just after the extraction of any field in the animation file loading process.
		/// </summary>
		public delegate void FileHeaderLoad_FieldExtracted_Delegate(FlipBook ctf, string strField, object objValue);
		/// <summary>
		/// Event generated just after the extraction of any field in the animation file loading process.
		/// </summary>
		public event FileHeaderLoad_FieldExtracted_Delegate FileHeaderLoad_FieldExtracted;

		/// <summary>
		/// Delegate responsible for the event generated just prior to the extraction of a particular animation frame's header.
		/// </summary>
		public delegate void FrameHeaderLoad_Started_Delegate(FlipBook ctf);
		/// <summary>
		/// Event generated just prior to the extraction of a particular animation frame's header.
		/// </summary>
		public event FrameHeaderLoad_Started_Delegate FrameHeaderLoad_Started;

		/// <summary>
		/// Delegate responsible for the event generated just after the extraction of a particular animation frame's header.
		/// </summary>
		public delegate void FrameHeaderLoad_Finished_Delegate(FlipBook ctf);
		/// <summary>
		/// Event generated just after the extraction of a particular animation frame's header.
		/// </summary>
		public event FrameHeaderLoad_Finished_Delegate FrameHeaderLoad_Finished;

		/// <summary>
		/// Delegate responsible for the event generated just after the extraction of any field in the particular animation frame's header loading process.
		/// </summary>
		public delegate void FrameHeaderLoad_FieldExtracted_Delegate(FlipBook ctf, int iFrameIndex, string strField, object objValue);
		/// <summary>
		/// Event generated just after the extraction of any field in the particular animation frame's header loading process.
		/// </summary>
		public event FrameHeaderLoad_FieldExtracted_Delegate FrameHeaderLoad_FieldExtracted;

		/// <summary>
		/// Delegate responsible for the event generated when an error occurs while loading an animation.
		/// </summary>
		public delegate void FileLoad_Failed_Delegate(FlipBook ctf, Load_Results res);
		/// <summary>
		/// Event generated when an error occurs while loading an animation.
		/// </summary>
		public event FileLoad_Failed_Delegate FileLoad_Failed;

		/// <summary>
		/// Delegate responsible for the event generated immediately after an animation is fully loaded.
		/// </summary>
		public delegate void FileLoad_Finished_Delegate(FlipBook ctf);
		/// <summary>
		/// Event generated immediately after an animation is fully loaded.
		/// </summary>
		public event FileLoad_Finished_Delegate FileLoad_Finished;

		/// <summary>
		/// Delegate responsible for the event generated when an animation begins to be loaded.
		/// </summary>
		public delegate void FileLoad_Started_Delegate(FlipBook ctf, string strFileName);
		/// <summary>
		/// Event generated when an animation begins to be loaded.
		/// </summary>
		public event FileLoad_Started_Delegate FileLoad_Started;

		//
		#endregion


		//
		#region Properties
		//


		#region IsSDCompatible


		/// <summary>
		/// Accessor that indicates whether this <see cref="FlipBook"/> will fit in the limited space of a QuaveZa memory card.
		/// </summary>
		public bool IsBridarixTVSDCompatible
		{
			get
			{
				// An animation of exactly MaximumDataSize bytes fits, as in CalculateMaximumBounds.
				return this.MemoryRequired <= FlipBook.MaximumDataSize;
			}
		} // end IsSDCompatible


		#endregion


		#region MemoryRequired


		/// <summary>
		/// Accessor that will return the total amount of RAM, in bytes, that this <see cref="FlipBook"/> will require to be played back.
		/// </summary>
		public Int64 MemoryRequired
		{
			get
			{
				return (this.MemoryRequiredPerFrame * this.FrameCount);
			}
		} // end MemoryRequired


		#endregion


		#region MemoryRequiredPerFrame


		/// <summary>
		/// Accessor that will return the amount of RAM, in bytes, that this <see cref="FlipBook"/> will require to be played back <b>for each frame</b>.
		/// </summary>
		public Int64 MemoryRequiredPerFrame
		{
			get
			{
				// Width and Height are ints, so the product is formed in int before it widens to
				// Int64. With no frames they are -1, giving (-1)(-1)4 = 4.
				return (this.Width * this.Height * 4 /*32-bit color*/);
			}
		} // end MemoryRequiredPerFrame


		#endregion


		/// <summary>
		/// Accessor that returns the total running time of the animation in milliseconds.
		/// </summary>
		public long AnimationTime
		{
			get
			{
				return m_lAnimationTime;
			}
		} // end AnimationTime


		/// <summary>
		/// Accessor that returns or sets the number of the frame that is current for the animation.  This defines which frame will be returned by the <see cref="Image"/> method.
		/// </summary>
		public int CurrentFrame
		{
			get
			{
				return m_iCurrentFrame;
			}
			set
			{
				// The setter throws on an empty animation, because no value can then be in range.
				if ((value < 0) || value >= m_arrFrames.Count)
				{
					throw new ArgumentOutOfRangeException("The requested frame is out of range.  Min=0, Max=" + (m_arrFrames.Count - 1));
				}

				m_iCurrentFrame = value;
			}
		} // end CurrentFrame


		/// <summary>
		/// Accessor that returns or sets whether the animation (this <see cref="FlipBook"/>) will repeat continuously.
		/// </summary>
		public bool Loop
		{
			get
			{
				return m_bLoop;
			}
			set
			{
				m_bLoop = value;
			}
		} // end Loop


		/// <summary>
		/// Accessor that returns the current height of the animation in pixels.
		/// </summary>
		public new int Height
		{
			get
			{
				if (m_arrFrames != null && m_arrFrames.Count > 0 && m_arrFrames[0] != null)
				{
					// Height and Width are taken from the first frame's image. The Size property
					// returns the stored m_iWidth and m_iHeight, which Crop, Resize and Rotate90
					// update with the frames.
					return ((Frame)m_arrFrames[0]).Data.Height;
				}

				return -1;
			}
		} // end Height


		/// <summary>
		/// Accessor that returns the Size of the animation in pixels.
		/// </summary>
		public Size Size
		{
			get
			{
				return new Size(this.m_iWidth, this.m_iHeight);
			}
		} // end Size


		/// <summary>
		/// Accessor that returns the current width of the animation in pixels.
		/// </summary>
		public new int Width
		{
			get
			{
				if (m_arrFrames != null && m_arrFrames.Count > 0 && m_arrFrames[0] != null)
				{
					return ((Frame)m_arrFrames[0]).Data.Width;
				}

				return -1;
			}
		} // end Width


		/// <summary>
		/// Accessor that returns the source file of the animation.
		/// </summary>
		public string FileName
		{
			get
			{
				return m_strFileName;
			}
		} // end FileName


		/// <summary>
		/// Accessor that returns all file extensions known to be opened or imported as a flip book.
		/// </summary>
		public string[] SupportedLoadFileExtensions
		{
			get
			{
				string[] arrSupported = { ".ctf", ".gif" };
				return arrSupported;
			}
		} // end SupportedLoadFileExtensions


		/// <summary>
		/// Accessor that returns all file extensions known to be saved or exported as a flip book.
		/// </summary>
		public string[] SupportedSaveFileExtensions
		{
			get
			{
				string[] arrSupported = { ".ctf" };
				return arrSupported;
			}
		} // end SupportedSaveFileExtensions


		/// <summary>
		/// Accessor that returns the file extensions known to be opened or imported.
		/// NOTE:  This is here for compliance with the IGraphic interface.
		/// </summary>
		public string[] SupportedFileExtensions
		{
			get
			{
				string[] arrSupported = { "*.*" };
				return arrSupported;
			}
		} // end SupportedFileExtensions


		/// <summary>
		/// Accessor that returns or sets the number of milliseconds that the current frame is to remain on the screen.
		/// </summary>
		public int Delay
		{
			get
			{
				if (m_arrFrames == null)
				{
					return -1;
				}

				if ((m_iCurrentFrame < 0) || m_iCurrentFrame >= m_arrFrames.Count)
				{
					return -1;
				}


				if (m_arrFrames[m_iCurrentFrame] != null)
				{
					return ((Frame)m_arrFrames[m_iCurrentFrame]).Delay;
				}

				return -1;
			}
			set
			{
				if (m_arrFrames == null)
				{
					throw new InvalidOperationException("The Flip Book animation is not initialized.");
				}

				if ((m_iCurrentFrame < 0) || m_iCurrentFrame >= m_arrFrames.Count)
				{
					throw new ArgumentOutOfRangeException("The current frame is out of range for the animation.  Min=0, Max=" + (m_arrFrames.Count - 1));
				}


				if (m_arrFrames[m_iCurrentFrame] != null)
				{
					((Frame)m_arrFrames[m_iCurrentFrame]).Delay = value;
				}

				else
				{
					throw new InvalidOperationException("The current frame does not exist.");
				}
			}
		} // end Delay


		/// <summary>
		/// Accessor that returns the number of frames in the current <see cref="FlipBook"/>.
		/// </summary>
		public int FrameCount
		{
			get
			{
				return m_arrFrames.Count;
			}
		} // end FrameCount


		/// <summary>
		/// Accessor that returns or sets the actual animation frame to be displayed for the current frame number in the animation.
		/// </summary>
		public Bitmap Image
		{
			set
			{
				if (m_arrFrames == null)
				{
					throw new InvalidOperationException("The Flip Book animation is not initialized.");
				}

				if ((m_iCurrentFrame < 0) || m_iCurrentFrame >= m_arrFrames.Count)
				{
					throw new ArgumentOutOfRangeException("The current frame is out of range for the animation.  Min=0, Max=" + (m_arrFrames.Count - 1));
				}


				if (m_arrFrames[m_iCurrentFrame] != null)
				{
					((Frame)m_arrFrames[m_iCurrentFrame]).Data.Image = value;
				}

				else
				{
					throw new InvalidOperationException("The current frame does not exist.");
				}
			}

			get
			{
				if (m_arrFrames == null || m_arrFrames.Count == 0)
				{
					return null;
				}

				if ((m_iCurrentFrame < 0) || m_iCurrentFrame >= m_arrFrames.Count)
				{
					return null;
				}


				if (m_arrFrames[m_iCurrentFrame] != null)
				{
					return ((Frame)m_arrFrames[m_iCurrentFrame]).Data.Image;
				}

				return null;
			}
		} // end Image


		/// <summary>
		/// Accessor that returns or sets a specific frame within the animation.
		/// </summary>
		public Frame this[int iIndex]
		{
			get
			{
				if (m_arrFrames == null)
				{
					throw new InvalidOperationException("The Flip Book animation is not initialized.");
				}

				if ((iIndex < 0) || iIndex >= m_arrFrames.Count)
				{
					throw new ArgumentOutOfRangeException("The current frame is out of range for the animation.  Min=0, Max=" + (m_arrFrames.Count - 1));
				}

				return (Frame)m_arrFrames[iIndex];
			}
		} // end default indexed accessor


		//
		#endregion


		//
		#region Manipulation Methods
		//


		/// <summary>
		/// Returns an enumerator over the frames of the <see cref="FlipBook"/>.
		/// </summary>
		/// <returns>An enumerator of <see cref="Frame"/> objects.</returns>
		public IEnumerator GetEnumerator()
		{
			return m_arrFrames.GetEnumerator();
		} // end GetEnumerator


		/// <summary>
		/// Moves to the first frame in the <see cref="FlipBook"/>.
		/// </summary>
		/// <returns>An integer value representing the index of the new current frame.</returns>
		public int StepFirst()
		{
			try
			{
				this.CurrentFrame = 0;
				return this.CurrentFrame;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::StepFirst()");

				return -1;
			}
		} // end StepFirst


		/// <summary>
		/// Moves to the last frame in the <see cref="FlipBook"/>.
		/// </summary>
		/// <returns>An integer value representing the index of the new current frame.</returns>
		public int StepLast()
		{
			try
			{
				this.CurrentFrame = this.FrameCount - 1;
				return this.CurrentFrame;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::StepLast()");

				return -1;
			}
		} // end StepLast


		/// <summary>
		/// Moves to the next frame in the <see cref="FlipBook"/>.
		/// </summary>
		/// <returns>An integer value representing the index of the new current frame.</returns>
		public int StepNext()
		{
			try
			{
				// m_iCurrentFrame is incremented directly. Past the end, Loop chooses between
				// wrapping to 0 and staying at the last frame. On an empty animation the steps
				// fail and -1 is returned.
				if (++(this.m_iCurrentFrame) >= this.FrameCount)
				{
					if (this.Loop == true)
					{
						return this.StepFirst();
					}

					return this.StepLast();
				}

				return this.CurrentFrame;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::StepNext()");

				return -1;
			}
		} // end StepNext


		/// <summary>
		/// Moves to the previous frame in the <see cref="FlipBook"/>.
		/// </summary>
		/// <returns>An integer value representing the index of the new current frame.</returns>
		public int StepPrevious()
		{
			try
			{
				// Decrements past 0 either wrap to the last frame (when Loop is set) or are
				// clamped to frame 0.
				if (--(this.m_iCurrentFrame) < 0)
				{
					if (this.Loop == true)
					{
						return (this.StepLast());
					}

					return this.StepFirst();
				}

				return this.CurrentFrame;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::StepPrevious()");

				return -1;
			}
		} // end StepPrevious


		/// <summary>
		/// Copy/clone the current <see cref="FlipBook"/> into a new object.
		/// </summary>
		/// <returns></returns>
		object ICloneable.Clone()
		{
			FlipBook ctf = null;

			try
			{
				// Images are cloned, so the copy does not share bitmaps with this animation. The
				// event subscriptions, the Loop flag and the file name are not carried over.
				ctf = new FlipBook(this.m_iWidth, this.m_iHeight);

				foreach (Frame objFrame in this.m_arrFrames)
				{
					ctf.AddFrame((Bitmap)objFrame.Data.Image.Clone(), objFrame.Delay);
				}

				return ctf;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::Clone()");

				return null;
			}

			finally
			{
				ctf = null;
			}
		} // end Clone

		//
		#endregion


		#region Creation


		/// <summary>
		/// Add a new frame to the current <see cref="FlipBook"/>.
		/// </summary>
		/// <param name="bytRGBA">.NET Bitmap data.</param>
		/// <param name="iDelay">The number of milliseconds that the new frame is to remain on the screen.</param>
		public Frame AddFrame(byte[] bytRGBA, int iDelay)
		{
			Bitmap bmpTemp = null;
			BitmapData objData = null;

			GCHandle gchBytRGBA;
			gchBytRGBA = new GCHandle();

			GCHandle gchCope;
			gchCope = new GCHandle();

			byte[] bytCope = { 2, 1, 0, 3 };

			IntPtr uiSrcPointer = IntPtr.Zero;
			UInt32 uiPixelSize;
			UInt32 uiLineSize;
			IntPtr ColorOrderPointer;

			try
			{
				gchCope = GCHandle.Alloc(bytCope, GCHandleType.Pinned);
				gchBytRGBA = GCHandle.Alloc(bytRGBA, GCHandleType.Pinned);

				ColorOrderPointer = gchCope.AddrOfPinnedObject();
				uiSrcPointer = gchBytRGBA.AddrOfPinnedObject();

				uiPixelSize = 4;

				uiLineSize = (UInt32)m_iWidth * uiPixelSize;

				// Reorders the channels in place using the fixed 2,1,0,3 order, so the caller's
				// bytRGBA array is modified. The buffer must hold at least the current width times
				// height times 4 bytes, because that size is used for both the reorder and the
				// copy.
				ISource30._IS3ReorderChannels(uiSrcPointer, (UInt32)m_iWidth, (UInt32)m_iHeight, uiPixelSize, uiLineSize, IntPtr.Zero, uiLineSize, ColorOrderPointer, uiPixelSize);

				bmpTemp = new Bitmap(m_iWidth, m_iHeight);
				objData = bmpTemp.LockBits(new Rectangle(0, 0, m_iWidth, m_iHeight), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				// The whole source array is copied into the locked bitmap, so bytRGBA must be
				// exactly width times height times 4 bytes. A longer array would write past the
				// locked pixel buffer.
				Marshal.Copy(bytRGBA, 0, objData.Scan0, bytRGBA.Length);
				bmpTemp.UnlockBits(objData);

				return this.AddFrame(bmpTemp, iDelay);
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::AddFrame()");

				return null;
			}

			finally
			{
				bmpTemp = null;
				objData = null;

				bytCope = null;

				if (gchBytRGBA.IsAllocated)
				{
					gchBytRGBA.Free();
				}

				if (gchCope.IsAllocated)
				{
					gchCope.Free();
				}
			}
		} // end AddFrame

		/// <summary>
		/// Add a new frame to the current <see cref="FlipBook"/>.
		/// </summary>
		/// <param name="bmp">The actual frame to be added.</param>
		/// <param name="iDelay">The number of milliseconds that the new frame is to remain on the screen.</param>
		public Frame AddFrame(Bitmap bmp, int iDelay)
		{
			Frame objFrame = null;
			Logo objAlpha = null;

			try
			{
				if (this.m_arrFrames == null)
				{
					this.m_arrFrames = new ArrayList();
				}

				// The delay rule: a delay below 1 ms becomes 16 ms, roughly one frame at 60 FPS.
				// AnimationTime grows by the stored delay.
				objAlpha = new Logo(bmp);
				if (iDelay < 1)
				{
					iDelay = 16; //default to 60 FPS (1000/60 == 16.66... milliseconds)
				}

				objFrame = new Frame();
				// Number is the index at insertion time. It is not renumbered when frames are
				// later removed.
				objFrame.Number = this.m_arrFrames.Count;
				objFrame.Data = objAlpha;
				objFrame.Delay = iDelay;

				this.m_arrFrames.Add(objFrame);
				m_lAnimationTime += iDelay;

				return objFrame;
			}

			catch (Exception objException)
			{
				Utilities.Utilities.CaptureException(objException, "FlipBook::AddFrame()-1");

				return null;
			}

			finally
			{
				objFrame = null;
				objAlpha = null;
			}
		} // end AddFrame


		#endregion


		//
		#region Sizing
		//


		/// <summary>
		/// Calculates the largest size, keeping the aspect ratio, at which the animation fits within <see cref="MaximumDataSize"/>.
		/// </summary>
		/// <returns>The largest fitting size, or 1x1 when no size fits.</returns>
		public Size CalculateMaximumBounds()
		{
			int iWidth = this.Width;
			int iHeight = this.Height;

			// The width steps down one pixel at a time until the total memory fits. Width 1 is
			// never tested, and 1x1 is returned as the fallback.
			for (int iTestWidth = iWidth; iTestWidth > 1; iTestWidth--)
			{
				// Keeps the aspect ratio with integer division. For example, 320 x 240 tested at
				// width 300 gives height 300*240/320 = 225.
				int iTestHeight = iTestWidth * iHeight / iWidth;
				long lSize = (long)iTestWidth * iTestHeight * this.FrameCount * 4;

				if (lSize <= FlipBook.MaximumDataSize)
				{
					return new Size(iTestWidth, iTestHeight);
				}
			}

			return new Size(1, 1);
		} // end CalculateMaximumBounds


		/// <summary>
		/// Calculates the largest number of frames of the current size that fit within <see cref="MaximumDataSize"/>.
		/// </summary>
		/// <returns>The maximum number of frames.</returns>
		public int CalculateMaximumFrames()
		{
			// For example, 320 x 240 x 4 = 307200 bytes per frame gives 37500000 / 307200 = 122
			// frames.
			return (int)(FlipBook.MaximumDataSize / this.MemoryRequiredPerFrame);
		} // end CalculateMaximumFrames


		/// <summary>
		/// Drops evenly spread frames so that the given number of frames remains, spreading the dropped time over the remaining frames.
		/// </summary>
		/// <param name="remainingFrames">The number of frames to keep.</param>
		public void DropFrames(int remainingFrames)
		{
			if (remainingFrames < 1 || remainingFrames >= this.FrameCount)
			{
				return;
			}

			// Drop points are spaced evenly and start half a step in. For example, 10 frames
			// reduced to 6 gives a step of 2.5, so indices round(1.25)=1, round(3.75)=4,
			// round(6.25)=6 and round(8.75)=9 are dropped.
			double dStep = (double)this.FrameCount / (double)(this.FrameCount - remainingFrames);
			List<int> arrDropped = new List<int>();
			long lDroppedTime = 0;
			long lTotalTime;

			for (double dPosition = dStep / 2d; dPosition < this.FrameCount; dPosition += dStep)
			{
				int iIndex = (int)Math.Round(dPosition);

				// Rounding the last position can land on FrameCount, so the index is pulled back
				// to the final frame.
				if (iIndex == this.FrameCount)
				{
					iIndex--;
				}

				arrDropped.Add(iIndex);
				lDroppedTime += this[iIndex].Delay;
			}

			// Removal runs from the highest index down, so earlier removals do not shift the
			// indices still to be removed.
			for (int iCount = arrDropped.Count - 1; iCount >= 0; iCount--)
			{
				this.RemoveFrame(arrDropped[iCount] + 1);
			}

			lTotalTime = this.AnimationTime;

			// Each kept frame gets a share of the dropped time in proportion to its own delay,
			// truncated to whole ms. For example, a 100 ms frame in a 600 ms total, with 400 ms
			// dropped, gains 66 ms.
			foreach (Frame objFrame in this)
			{
				double dShare = (double)objFrame.Delay / (double)lTotalTime;
				objFrame.Delay += (int)(lDroppedTime * dShare);
			}
		} // end DropFrames


		/// <summary>
		/// Crops every frame of the animation to the specified region.
		/// </summary>
		/// <param name="region">The region to keep.</param>
		public void Crop(Rectangle region)
		{
			foreach (Frame objFrame in m_arrFrames)
			{
				objFrame.Data.Crop(region);
			}

			this.m_iWidth = region.Width;
			this.m_iHeight = region.Height;
		} // end Crop


		/// <summary>
		/// Crops every frame of the animation to the specified region.
		/// </summary>
		/// <param name="x">The left edge of the region.</param>
		/// <param name="y">The top edge of the region.</param>
		/// <param name="width">The width of the region.</param>
		/// <param name="height">The height of the region.</param>
		public void Crop(int x, int y, int width, int height)
		{
			this.Crop(new Rectangle(x, y, width, height));
		} // end Crop


		/// <summary>
		/// Calculates the bounds of the content of all frames, using the top left pixel as the background.
		/// </summary>
		/// <returns>The bounds of the content.</returns>
		public Rectangle CalculateSmartCropBounds()
		{
			return this.CalculateSmartCropBounds(SmartCropFilters.TopLeftPixel);
		} // end CalculateSmartCropBounds


		/// <summary>
		/// Calculates the bounds of the content of all frames using the specified filter.
		/// </summary>
		/// <param name="filter">The way the background is determined.</param>
		/// <returns>The bounds of the content.</returns>
		public Rectangle CalculateSmartCropBounds(SmartCropFilters filter)
		{
			switch (filter)
			{
				case SmartCropFilters.TopLeftPixel:
					// On an empty animation the TopLeftPixel filter returns Rectangle.Empty.
					if (m_arrFrames.Count > 0)
					{
						return this.CalculateSmartCropBounds(((Frame)m_arrFrames[0]).Data.Image.GetPixel(0, 0));
					}

					return Rectangle.Empty;

				default:
					return this.CalculateSmartCropBounds(System.Drawing.Color.Transparent);
			}
		} // end CalculateSmartCropBounds


		/// <summary>
		/// Calculates the combined bounds of the content of all frames.
		/// </summary>
		/// <param name="filter">The background color.</param>
		/// <returns>The bounds of the content.</returns>
		public Rectangle CalculateSmartCropBounds(System.Drawing.Color filter)
		{
			Rectangle rctBounds = Rectangle.Empty;

			foreach (Frame objFrame in m_arrFrames)
			{
				// Takes the union of every frame's content bounds, keyed on the filter colour, so
				// no frame loses content when cropped.
				Rectangle rctFrame = objFrame.Data.CalculateSmartCropBounds(filter);

				// An empty rectangle marks "no bounds yet". A blank frame (empty bounds) adds
				// nothing to the union.
				if (rctBounds.Equals(Rectangle.Empty))
				{
					rctBounds = rctFrame;
				}

				else if (!rctFrame.Equals(Rectangle.Empty))
				{
					if (rctFrame.X < rctBounds.X)
					{
						// Widens the bounds leftward while keeping the right edge fixed. The width
						// grows by the same amount that X moves left.
						rctBounds.Width += rctBounds.X - rctFrame.X;
						rctBounds.X = rctFrame.X;
					}

					if (rctFrame.Y < rctBounds.Y)
					{
						rctBounds.Height += rctBounds.Y - rctFrame.Y;
						rctBounds.Y = rctFrame.Y;
					}

					if (rctFrame.Right > rctBounds.Right)
					{
						rctBounds.Width += rctFrame.Right - rctBounds.Right;
					}

					if (rctFrame.Bottom > rctBounds.Bottom)
					{
						rctBounds.Height += rctFrame.Bottom - rctBounds.Bottom;
					}
				}
			}

			return rctBounds;
		} // end CalculateSmartCropBounds


		/// <summary>
		/// Crops the animation to the bounds of its content.
		/// </summary>
		public void SmartCrop()
		{
			this.Crop(this.CalculateSmartCropBounds());
		} // end SmartCrop


		/// <summary>
		/// Crops the animation to the bounds of its content using the specified filter.
		/// </summary>
		/// <param name="filter">The way the background is determined.</param>
		public void SmartCrop(SmartCropFilters filter)
		{
			this.Crop(this.CalculateSmartCropBounds(filter));
		} // end SmartCrop


		/// <summary>
		/// Crops the animation to the bounds of its content using the specified background color.
		/// </summary>
		/// <param name="filter">The background color.</param>
		public void SmartCrop(System.Drawing.Color filter)
		{
			this.Crop(this.CalculateSmartCropBounds(filter));
		} // end SmartCrop


		/// <summary>
		/// Resizes every frame of the animation using high quality bicubic interpolation.
		/// </summary>
		/// <param name="newWidth">The new width in pixels.</param>
		/// <param name="newHeight">The new height in pixels.</param>
		public void Resize(int newWidth, int newHeight)
		{
			this.Resize(newWidth, newHeight, System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic);
		} // end Resize


		/// <summary>
		/// Resizes every frame of the animation.
		/// </summary>
		/// <param name="newWidth">The new width in pixels.</param>
		/// <param name="newHeight">The new height in pixels.</param>
		/// <param name="interpolationMode">The interpolation used for scaling.</param>
		public void Resize(int newWidth, int newHeight, System.Drawing.Drawing2D.InterpolationMode interpolationMode)
		{
			foreach (Frame objFrame in m_arrFrames)
			{
				objFrame.Data.Resize(newWidth, newHeight, interpolationMode);
			}

			this.m_iWidth = newWidth;
			this.m_iHeight = newHeight;
		} // end Resize


		//
		#endregion


		//
		#region Miscellaneous
		//


		/// <summary>
		/// Rotates the entire animation 90 degrees clockwise.
		/// </summary>
		public void Rotate90()
		{
			foreach (Frame objFrame in m_arrFrames)
			{
				objFrame.Data.Rotate90();
			}

			int iWidth = this.m_iWidth;
			this.m_iWidth = this.m_iHeight;
			this.m_iHeight = iWidth;
		} //end Rotate90


		//
		#endregion


		#endregion


		//
		#region Enumerators
		//

		/// <summary>
		/// <c>FlipBook</c> saving results.
		/// </summary>
		public enum Save_Results : int
		{
			/// <summary>
			/// The operation was carried out successfully.
			/// </summary>
			Success = 0,
			/// <summary>
			/// An unknown error prevented the operation from being carried out.
			/// </summary>
			Failure_UnknownError = 1,
			/// <summary>
			/// The file type specified for saving is not supported by this <see cref="FlipBook"/>.
			/// </summary>
			Failure_FileTypeNotSupported = 2,
			/// <summary>
			/// The file name was not supplied to save this data to an actual file.  Perhaps the <see cref="FlipBook"/> has not been loaded or saved.
			/// </summary>
			Failure_FileNameNotSupplied = 3
		} // end enum Save_Results

		/// <summary>
		/// <c>FlipBook</c> loading results.
		/// </summary>
		public enum Load_Results : int
		{
			/// <summary>
			/// The operation was not carried out and a failure occurred for an unknown cause.
			/// </summary>
			Failure_UnknownError = -1,
			/// <summary>
			/// The operation was carried out successfully.
			/// </summary>
			Success = 0,
			/// <summary>
			/// An attempt to read input operation on the source data has failed.
			/// </summary>
			Failure_SourceFileIO = 1,
			/// <summary>
			/// The source file specified to be opened was not found on the specified path.
			/// </summary>
			Failure_FileNotFound = 2,
			/// <summary>
			/// The source file specified to be opened is not supported by this <see cref="FlipBook"/>.
			/// </summary>
			Failure_FileTypeNotSupported = 3,
			/// <summary>
			/// The file specified for opening is not a <see cref="FlipBook"/> or is in an unsupported format or is damaged.
			/// </summary>
			Failure_FileFormat = 4,
			/// <summary>
			/// The external library that is needed to perform the requested function is missing.
			/// NOTE:  This condition should never manifest itself.
			/// </summary>
			Failure_ImageLibraryMissing = 5,
			/// <summary>
			/// The current operation was cancelled by the user.
			/// </summary>
			Failure_Cancelled = 6
		} //end enum Load_Results


		/// <summary>
		/// <c>FlipBook</c> frame deletion results.
		/// </summary>
		public enum RemoveFrame_Results : int
		{
			/// <summary>
			/// The operation was not carried out and a failure occurred for an unknown cause.
			/// </summary>
			Failure_UnknownError = -1,
			/// <summary>
			/// The operation was carried out successfully.
			/// </summary>
			Success = 0,
			/// <summary>
			/// The frame to be deleted is not a valid frame in the <see cref="FlipBook"/>.
			/// </summary>
			Failure_OutOfBounds = 1
		} //end enum Frame_Delete_Results

		//
		#endregion


		//
		#region Private Data
		//

		private int m_iHeight = (-1);
		private int m_iWidth = (-1);
		private object m_objLoadLock = new object();

		private int m_iCurrentFrame;
		private bool m_bLoop;
		private long m_lAnimationTime;
		private ArrayList m_arrFrames;
		private string m_strFileName;
		private bool m_bCancelLoad;

		/// <summary>
		/// The maximum data size for the SD file.  Cannot contain any <see cref="FlipBook"/>s greater than 37,500,000 bytes in total size.
		/// </summary>
		private const long MaximumDataSize = 37500000;

		//
		#endregion

	} // end class FlipBook
} // end namespace QuaveZa.Agent.Projects.Graphics
