// Stand-in for Microsoft's Managed DirectX, which no package registry serves and which cannot
// run on Linux. It draws and plays nothing, keeps what it is given, and only lets the program's
// code run.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
    /// <summary>How an application shares the sound device.</summary>
    public enum CooperativeLevel { Normal = 1, Priority = 2 }

    /// <summary>Playback options.</summary>
    [Flags]
    public enum BufferPlayFlags { Default = 0 }

    /// <summary>Sound device; plays nothing.</summary>
    public class Device : IDisposable
    {
        private bool m_bDisposed;

        /// <summary>Creates the default sound device.</summary>
        public Device() { }

        /// <summary>Whether the device was disposed.</summary>
        public bool Disposed => m_bDisposed;

        /// <summary>Does nothing.</summary>
        public void SetCooperativeLevel(Control owner, CooperativeLevel level) { }

        /// <summary>Marks the device disposed.</summary>
        public void Dispose()
        {
            m_bDisposed = true;
        }
    }

    /// <summary>State of a buffer.</summary>
    public struct BufferStatus
    {
        /// <summary>Whether the buffer is playing.</summary>
        public bool Playing { get; internal set; }
    }

    /// <summary>Sound buffer; remembers its file and whether it plays.</summary>
    public class Buffer : IDisposable
    {
        private readonly string m_strFile;
        private bool m_bPlaying;
        private bool m_bDisposed;

        /// <summary>Loads a wave file; throws if it does not exist.</summary>
        public Buffer(string fileName, Device parent)
        {
            if (fileName == null) throw new ArgumentNullException(nameof(fileName));
            if (parent == null) throw new ArgumentNullException(nameof(parent));
            if (!File.Exists(fileName)) throw new FileNotFoundException("Sound file not found.", fileName);
            m_strFile = fileName;
        }

        /// <summary>The file the buffer was loaded from.</summary>
        public string FileName => m_strFile;

        /// <summary>Playing state.</summary>
        public BufferStatus Status => new BufferStatus { Playing = m_bPlaying };

        /// <summary>Whether the buffer was disposed.</summary>
        public bool Disposed => m_bDisposed;

        /// <summary>Marks the buffer playing.</summary>
        public void Play(int priority, BufferPlayFlags flags)
        {
            if (m_bDisposed) throw new ObjectDisposedException(nameof(Buffer));
            m_bPlaying = true;
        }

        /// <summary>Marks the buffer stopped.</summary>
        public void Stop()
        {
            m_bPlaying = false;
        }

        /// <summary>Does nothing.</summary>
        public void SetCurrentPosition(int newPosition) { }

        /// <summary>Stops and marks the buffer disposed.</summary>
        public void Dispose()
        {
            m_bPlaying = false;
            m_bDisposed = true;
        }
    }
}
