/*
 * Load parses the RIFF header, the format fields and the data chunk in a fixed order. It reports
 * problems through a Load_Results code rather than throwing. Only after parsing does it fill the
 * sample arrays and the format values that the properties report. The finally block closes the
 * BinaryReader on every path. The file name is stored only after a successful load, so a failed
 * load leaves Filename empty or still naming the previous file, and until a load succeeds the
 * properties report the defaults in the private fields.
 */
namespace QuaveZa.Agent.Audio
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads a PCM wave file into separate left and right 16-bit sample arrays (a mono file's
    /// samples go to both).
    /// </summary>
    public class Wave : ISound
    {
        #region Constants
            internal const string NATIVETYPE_DEFAULTEXTENSION = ".wav";
        #endregion

        #region Fields
            /// <summary>
            /// One sample per frame, null until a load allocates it; m_iRightChannel is always
            /// allocated with this same length.
            /// </summary>
            private short[]     m_iLeftChannel;
            private short[]     m_iRightChannel;
        #endregion

        #region Constructors
            public Wave()
            {
            }
        #endregion

        #region Properties
                public string Filename
                {
                    get
                    {
                        return m_strFileName;
                    }
                }

                public int BitRate
                {
                    get
                    {
                        return m_iBitRate;
                    }
                }

                public int Channels
                {
                    get
                    {
                        return m_iChannels;
                    }
                }

                /// <summary>
                /// Returns the array itself, not a copy, so a caller that writes into it changes
                /// the loaded samples.
                /// </summary>
                public short[] leftChannel
                {
                    get
                    {
                        return m_iLeftChannel;
                    }
                }

                public short[] rightChannel
                {
                    get
                    {
                        return m_iRightChannel;
                    }
                }

                public int SampleRate
                {
                    get
                    {
                        return m_iSampleRate;
                    }
                }
            #endregion

        #region Methods
                /// <summary>
                /// Returns Failure_InvalidFileName when FileInfo rejects the path and
                /// Failure_InvalidDataFormat for any exception while opening or parsing, a missing
                /// file included; otherwise it returns Success.
                /// </summary>
                public ISound_SharedTypes.Load_Results Load(string strFile)
                {
                    FileInfo     fiWave;
                    BinaryReader brReader;

                    try
                    {
                        fiWave = new FileInfo(strFile);
                    }
                    catch (Exception ex)
                    {
                        Utilities.Utilities.CaptureException(ex, "ImageButton::ShowImage()");
                        return ISound_SharedTypes.Load_Results.Failure_InvalidFileName;
                    }

                    brReader  = null;
                    try
                    {
                        brReader = new BinaryReader(new StreamReader(fiWave.FullName).BaseStream);

                        int iRIFFSignature     = brReader.ReadInt32();
                        int iRIFFSize          = brReader.ReadInt32();
                        int iWAVESignature     = brReader.ReadInt32();

                        // The four tag bytes, read as an int, are turned back into the same bytes
                        // and then into text, so a file starting with the bytes RIFF gives "RIFF";
                        // ToUpper lets lowercase tags pass too.
                        string strRIFF = Encoding.ASCII.GetString(System.BitConverter.GetBytes(iRIFFSignature));
                        string strWAVE = Encoding.ASCII.GetString(System.BitConverter.GetBytes(iWAVESignature));

                        if (!strRIFF.ToUpper().Equals("RIFF") || !strWAVE.ToUpper().Equals("WAVE"))
                        {
                            throw new Exception("This is not a valid WAV file format.");
                        }

                        // The format chunk must come right after the WAVE tag, and its fields are
                        // read at fixed positions in this order.
                        iRIFFSignature         = brReader.ReadInt32();
                        iRIFFSize              = brReader.ReadInt32();
                        short shtPCMHeader     = brReader.ReadInt16();
                        short shtChannels      = brReader.ReadInt16();
                        int   iSampleRate      = brReader.ReadInt32();
                        int   iBytesPerSec     = brReader.ReadInt32();
                        short shtChannelNum    = brReader.ReadInt16();
                        short shtBitRate       = brReader.ReadInt16();                        

                        // Only format tag 1, plain PCM, is decoded; any other tag fails the load
                        // as invalid data.
                        if (shtPCMHeader != 1)
                        {
                            short shtWAVData = brReader.ReadInt16();
                            throw new Exception("Non PCM WAV files are not supported.");                            
                        }

                        strRIFF = Encoding.ASCII.GetString(System.BitConverter.GetBytes(iRIFFSignature));
                        // The chunk tag is checked only after all its fields are read, so a wrong
                        // chunk fails here through the catch below.
                        if (!strRIFF.ToUpper().Equals("FMT "))
                        {
                            throw new Exception("The WAV format header is not valid.");
                        }

                        // The data chunk must follow the format fields directly; its declared size
                        // sets how many bytes are read, and a shorter file just yields fewer
                        // bytes, which the array sizes below follow.
                        iRIFFSignature             = brReader.ReadInt32();
                        iRIFFSize                  = brReader.ReadInt32();
                        byte[] bytWaveData         = brReader.ReadBytes(iRIFFSize);

                        strRIFF = Encoding.ASCII.GetString(System.BitConverter.GetBytes(iRIFFSignature));
                        if (!strRIFF.ToUpper().Equals("DATA"))
                        {
                            throw new Exception("The WAV sound data is not valid.");
                        }

                        // These are stored before decoding, so if decoding throws, the properties
                        // already show the new format even though Load reports failure.
                        m_iChannels   = shtChannels;
                        m_iSampleRate = iSampleRate;
                        m_iBitRate    = shtBitRate;

                        // One sample per channel in each frame: 1000 bytes of 16-bit stereo give 250
                        // samples per channel. A mono file's samples go to both channels.
                        int iSize  = m_iBitRate / 8;
                        // iRight is the byte offset of the right sample inside a frame: one sample
                        // width for stereo, and zero for mono so both channels read the same
                        // bytes. A bit depth below 8 or a channel count of zero makes the division
                        // below throw, and the load reports invalid data.
                        int iRight = (m_iChannels > 1) ? iSize : 0;
                        m_iLeftChannel  = new short[bytWaveData.Length / iSize / m_iChannels];
                        m_iRightChannel = new short[m_iLeftChannel.Length];

                        // convert wave data: 8-bit samples are unsigned and are widened to 16 bits,
                        // wider ones keep their top 16 bits
                        int x = 0;
                        int i = 0;
                        while (i < m_iLeftChannel.Length)
                        {
                            // For 8-bit, byte 200 gives (200 - 128) << 8 = 18432; for wider
                            // samples ToInt16 reads the last two bytes of each sample, which for
                            // 16-bit is the whole sample.
                            m_iLeftChannel[i]   = (iSize == 1) ? (short)((bytWaveData[x] - 128) << 8) : System.BitConverter.ToInt16(bytWaveData, x + iSize - 2);
                            // XOR with 0xFFFF plus one is the two's complement, so 18432 becomes
                            // -18432, while -32768 wraps back to -32768 after the short cast.
                            m_iLeftChannel[i]   = (short)((m_iLeftChannel[i] ^ 0xFFFF) + 1);    // negate

                            m_iRightChannel[i] = (iSize == 1) ? (short)((bytWaveData[x + iRight] - 128) << 8) : System.BitConverter.ToInt16(bytWaveData, x + iRight + iSize - 2);
                            m_iRightChannel[i] = (short)((m_iRightChannel[i] ^ 0xFFFF) + 1);    // negate
                            // Moves to the next frame: sample width times channel count, which is
                            // 4 bytes for 16-bit stereo.
                            x             += iSize * m_iChannels;

                            i++;
                        }
                    }
                    catch (Exception)
                    {                        
                        // Every parse failure ends here, including the explicit throws above;
                        // their message text is discarded.
                        return ISound_SharedTypes.Load_Results.Failure_InvalidDataFormat;
                    }
                    finally
                    {
                        if (brReader != null)
                            brReader.Close();                        
                    }

                    m_strFileName = fiWave.FullName;

                    return ISound_SharedTypes.Load_Results.Success;
                }

                public void Save(string strFile)
                {
                }
            #endregion

        #region Privates
                /// <summary>
                /// Defaults reported by the properties until a load reads the file's format.
                /// </summary>
                private int  m_iChannels   = 2;
                private int  m_iSampleRate = 44100;
                private int  m_iBitRate    = 16;
                private string m_strFileName = "";
            #endregion
    }
}
