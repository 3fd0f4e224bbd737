using System.IO;
using System.Text;
using QuaveZa.Agent.Audio;
using Xunit;

namespace QuaveZa.Tests
{
    public class WaveTests
    {
        [Fact]
        public void StereoPcmFileLoadsIntoNegatedChannels()
        {
            short[] arrSamples = { 100, -200, 300, -400, 500, -600, 700, -800 };
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".wav");
            using (BinaryWriter bw = new BinaryWriter(File.Create(strFile)))
            {
                bw.Write(Encoding.ASCII.GetBytes("RIFF")); bw.Write(36 + arrSamples.Length * 2); bw.Write(Encoding.ASCII.GetBytes("WAVE"));
                bw.Write(Encoding.ASCII.GetBytes("fmt ")); bw.Write(16); bw.Write((short)1); bw.Write((short)2);
                bw.Write(44100); bw.Write(44100 * 4); bw.Write((short)4); bw.Write((short)16);
                bw.Write(Encoding.ASCII.GetBytes("data")); bw.Write(arrSamples.Length * 2);
                foreach (short s in arrSamples)
                    bw.Write(s);
            }

            Wave wav = new Wave();
            Assert.Equal(QuaveZa.Agent.Audio.ISound_SharedTypes.Load_Results.Success, wav.Load(strFile));
            Assert.Equal(new short[] { -100, -300 }, wav.leftChannel);
            Assert.Equal(new short[] { 200, 400 }, wav.rightChannel);
            Assert.Equal(Path.GetFullPath(strFile), wav.Filename);

            File.WriteAllText(strFile, "not a wave file at all, just text");
            Assert.Equal(QuaveZa.Agent.Audio.ISound_SharedTypes.Load_Results.Failure_InvalidDataFormat, new Wave().Load(strFile));
        }
    }
}
