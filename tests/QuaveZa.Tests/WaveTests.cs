/*
 * Writes minimal PCM wave files and checks how Wave loads them into left and right sample arrays.
 * It covers a 16-bit stereo file whose channels come back negated and a mono 8-bit file that
 * reports its format. It also checks that a text file is rejected as invalid data.
 */
using System;
using System.IO;
using System.Text;
using QuaveZa.Agent.Audio;
using Xunit;

namespace QuaveZa.Tests
{
    public class WaveTests
    {
        /// <summary>
        /// Writes a 44-byte PCM header and then the data. For 2 channels at 44100 Hz and 16 bits,
        /// the byte rate is 176400 and each frame takes 4 bytes.
        /// </summary>
        internal static string WriteWave(short shtChannels, int iRate, short shtBits, byte[] bytData)
        {
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".wav");
            using (BinaryWriter bw = new BinaryWriter(File.Create(strFile)))
            {
                // The RIFF size is the file length minus 8: a 36-byte header remainder plus the
                // data.
                bw.Write(Encoding.ASCII.GetBytes("RIFF")); bw.Write(36 + bytData.Length); bw.Write(Encoding.ASCII.GetBytes("WAVE"));
                bw.Write(Encoding.ASCII.GetBytes("fmt ")); bw.Write(16); bw.Write((short)1); bw.Write(shtChannels);
                bw.Write(iRate); bw.Write(iRate * shtChannels * shtBits / 8); bw.Write((short)(shtChannels * shtBits / 8)); bw.Write(shtBits);
                bw.Write(Encoding.ASCII.GetBytes("data")); bw.Write(bytData.Length);
                bw.Write(bytData);
            }
            return strFile;
        }

        [Fact]
        public void StereoPcmFileLoadsIntoNegatedChannels()
        {
            short[] arrSamples = { 100, -200, 300, -400, 500, -600, 700, -800 };
            byte[] bytData = new byte[arrSamples.Length * 2];
            Buffer.BlockCopy(arrSamples, 0, bytData, 0, bytData.Length);
            string strFile = WriteWave(2, 44100, 16, bytData);

            Wave wav = new Wave();
            Assert.Equal(QuaveZa.Agent.Audio.ISound_SharedTypes.Load_Results.Success, wav.Load(strFile));
            // Interleaved pairs split by channel with the sign flipped: 100 and -200 become -100
            // on the left and 200 on the right.
            Assert.Equal(new short[] { -100, -300, -500, -700 }, wav.leftChannel);
            Assert.Equal(new short[] { 200, 400, 600, 800 }, wav.rightChannel);
            // Filename reports the full path even when the load path is given another way.
            Assert.Equal(Path.GetFullPath(strFile), wav.Filename);

            File.WriteAllText(strFile, "not a wave file at all, just text");
            Assert.Equal(QuaveZa.Agent.Audio.ISound_SharedTypes.Load_Results.Failure_InvalidDataFormat, new Wave().Load(strFile));
        }

        [Fact]
        public void MonoEightBitFileReportsItsFormatAndSampleCount()
        {
            Wave wav = new Wave();
            Assert.Equal(QuaveZa.Agent.Audio.ISound_SharedTypes.Load_Results.Success, wav.Load(WriteWave(1, 22050, 8, new byte[] { 128, 160, 96, 255, 0 })));
            // Five 8-bit bytes in one channel make five samples.
            Assert.Equal(new[] { 1, 22050, 8, 5 }, new[] { wav.Channels, wav.SampleRate, wav.BitRate, wav.leftChannel.Length });
            // A mono file fills both channels with the same samples.
            Assert.Equal(wav.leftChannel, wav.rightChannel);
        }
    }
}
