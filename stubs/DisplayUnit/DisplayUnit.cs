// Stand-in for a QuaveZa display unit, the device that the library's Devices/Device.cs drives over
// Ethernet (TCP, port 2002 on a real unit). This is a TCP server on 127.0.0.1 that answers each
// command Device sends with the reply lengths Device reads. Its card is a folder; files sent to
// "[A:\PAGES\x.ctv]" are kept as <folder>/PAGES/x.ctv. It keeps its active data and its name in
// memory and records what it is told to show.
// Start: mono DisplayUnit.exe <port> <folder> [<user> <password>]  (with a user, it requires a login)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace QuaveZa.Stubs
{
    /// <summary>
    /// One display unit listening on 127.0.0.1. It serves one connection at a time, in order, the
    /// same way Device opens them.
    /// </summary>
    public class DisplayUnit : IDisposable
    {
        #region Constants
        /// <summary>The unit answers as an HD-150 (model code 150).</summary>
        public const int MODEL = 150;
        public const uint UNITID = 1;
        /// <summary>Card size in bytes. Free space is this size less the files kept.</summary>
        public const uint DRIVESIZE = 1u << 30;
        #endregion

        #region Member Variables
        private readonly string m_strFolder, m_strUser, m_strPassword;
        private readonly TcpListener m_lsn;
        private readonly Dictionary<int, byte[]> m_dicOpenFiles = new Dictionary<int, byte[]>();
        private byte[] m_bytResponse = new byte[0], m_bytListing = new byte[0];
        private int m_iNextFileID = 1;
        private bool m_bLoggedIn;
        #endregion

        #region Properties
        /// <summary>The port it listens on, which the system picks when the constructor is given 0.</summary>
        public int Port { get { return ((IPEndPoint)m_lsn.LocalEndpoint).Port; } }
        public string Folder { get { return m_strFolder; } }
        /// <summary>The unit's name (\ID\S\ sets it, \ID\G\ reads it).</summary>
        public string Name { get; private set; } = "DISPLAY UNIT";
        /// <summary>The application version the unit reports; units before 2.21 have no login.</summary>
        public string Version { get; set; } = "VER 4.30";
        /// <summary>Active data entries by number (\AC\).</summary>
        public Dictionary<int, string> ActiveData { get; } = new Dictionary<int, string>();
        /// <summary>What it was told to show, in order: "page x", "full video", "playlist n", "restart", "pause", "resume", "marker n".</summary>
        public List<string> Screen { get; } = new List<string>();
        /// <summary>Each command received is written here.</summary>
        public TextWriter Log { get; set; } = TextWriter.Null;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts listening on 127.0.0.1 at the given port (0 = any free port). With a user name,
        /// the unit requires a login.
        /// </summary>
        public DisplayUnit(int iPort, string strFolder, string strUser = null, string strPassword = null)
        {
            m_strFolder = Path.GetFullPath(strFolder);
            m_strUser = strUser;
            m_strPassword = strPassword;
            Directory.CreateDirectory(m_strFolder);
            m_lsn = new TcpListener(IPAddress.Loopback, iPort);
            m_lsn.Start();
        }
        #endregion

        #region Methods
        public static int Main(string[] args)
        {
            if (args.Length != 2 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: mono DisplayUnit.exe <port> <folder> [<user> <password>]");
                return 2;
            }
            using (DisplayUnit du = new DisplayUnit(int.Parse(args[0]), args[1], args.Length == 4 ? args[2] : null, args.Length == 4 ? args[3] : null))
            {
                du.Log = Console.Out;
                Console.WriteLine("Display unit on 127.0.0.1:{0}, card folder {1}", du.Port, du.Folder);
                du.Run();
            }
            return 0;
        }

        /// <summary>Serves connections on a background thread.</summary>
        public void Start()
        {
            new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>Serves connections until the unit is disposed.</summary>
        public void Run()
        {
            try
            {
                while (true)
                {
                    using (TcpClient cli = m_lsn.AcceptTcpClient())
                    using (NetworkStream ns = cli.GetStream())
                    {
                        try
                        {
                            List<string> lstFields;
                            while ((lstFields = ReadCommand(ns)) != null)
                                Answer(ns, lstFields);
                        }
                        catch (Exception ex) { Log.WriteLine("connection dropped: " + ex.Message); }
                    }
                }
            }
            catch (Exception) { }   // the listener was stopped
        }

        public void Dispose()
        {
            m_lsn.Stop();
        }

        /// <summary>
        /// Reads one command "\F1\F2\...\\" and returns its fields, or null at the end of the stream.
        /// Bytes before the first '\' are skipped: ESC (break) needs no answer. A field that starts
        /// with '[' runs to its ']', so a device path keeps its '\'.
        /// </summary>
        private static List<string> ReadCommand(Stream s)
        {
            int b;
            do
            {
                if ((b = s.ReadByte()) == -1) return null;
            } while (b != '\\');
            List<string> lstFields = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool bBracket = false;
            while ((b = s.ReadByte()) != -1)
            {
                if (bBracket)
                {
                    sb.Append((char)b);
                    bBracket = b != ']';
                }
                else if (b == '\\')
                {
                    if (sb.Length == 0) return lstFields;
                    lstFields.Add(sb.ToString());
                    sb.Clear();
                }
                else
                {
                    bBracket = sb.Length == 0 && b == '[';
                    sb.Append((char)b);
                }
            }
            return null;
        }

        private void Answer(Stream s, List<string> f)
        {
            Log.WriteLine("\\" + string.Join("\\", f) + "\\\\");
            string strArg = f.Count > 1 ? f[1] : "";
            int iShown = Screen.Count;
            switch (f[0])
            {
                case "TP": Reply(s, MODEL); break;
                case "GV": m_bytResponse = m_bytResponse.Concat(Encoding.ASCII.GetBytes(Version)).ToArray(); break;
                case "GN": Reply(s, m_bytResponse.Length); break;
                case "GD":
                    Reply(s, Slice(m_bytResponse, 0, int.Parse(strArg)));
                    m_bytResponse = m_bytResponse.Skip(int.Parse(strArg)).ToArray();
                    break;
                case "UN": Reply(s, (int)UNITID); break;
                case "DH":
                    if (strArg == "C") Reply(s, (int)DRIVESIZE);
                    else if (strArg == "F") Reply(s, (int)FreeSpace());
                    else if (strArg == "D") Reply(s, Delete(LocalPath(f[2])) ? 0 : -1);
                    break;
                case "ID":
                    if (strArg == "G") Reply(s, Encoding.ASCII.GetBytes(Name.PadRight(16).Substring(0, 16)));
                    else if (strArg == "S") Name = f[2].Trim();
                    break;
                case "LI":
                    if (f.Count == 1) Reply(s, m_strUser != null ? 1 : 0);
                    else
                    {
                        m_bLoggedIn = f.Count == 3 && f[1] == m_strUser && f[2] == m_strPassword;
                        Reply(s, m_bLoggedIn ? 1 : 0);
                    }
                    break;
                case "LO": Reply(s, m_strUser == null || m_bLoggedIn ? 1 : 0); break;
                case "AC": ActiveData[int.Parse(strArg)] = f.Count > 2 ? f[2] : ""; break;
                case "AS":
                case "AL": Reply(s, 0); break;
                case "DD": Download(s, f); break;
                case "GG": Upload(s, f); break;
                case "GF": Listing(s, f); break;
                case "RP": Screen.Add(strArg == "<FULL VIDEO>" ? "full video" : "page " + strArg.Trim('[', ']')); break;
                case "PT": Screen.Add(f.Count > 1 ? "playlist " + strArg : "restart"); break;
                case "PH": Screen.Add(strArg == "1" ? "pause" : "resume"); break;
                case "PS": Screen.Add("marker " + f[2]); break;
                default: Log.WriteLine("unknown command"); break;
            }
            if (Screen.Count > iShown) Log.WriteLine("shows: " + Screen[iShown]);
        }

        /// <summary>\DD\len\dest\HH\mm\ss\MM\dd\yyyy\\: answers -1 (no room), 0 (cannot create) or 1, then takes len bytes.</summary>
        private void Download(Stream s, List<string> f)
        {
            int iLength = int.Parse(f[1]);
            string strFile = LocalPath(f[2]);
            FileStream fs = null;
            int iAck = 0;
            if (iLength > FreeSpace())
                iAck = -1;
            else if (strFile != null)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                    fs = File.Create(strFile);
                    iAck = 1;
                }
                catch (Exception ex) { Log.WriteLine(ex.Message); }
            }
            Reply(s, iAck);
            if (fs == null) return;
            using (fs)
            {
                byte[] bytBlock = new byte[65536];
                for (int iRead, iLeft = iLength; iLeft > 0; iLeft -= iRead)
                {
                    if ((iRead = s.Read(bytBlock, 0, Math.Min(iLeft, bytBlock.Length))) == 0) throw new EndOfStreamException();
                    fs.Write(bytBlock, 0, iRead);
                }
            }
            File.SetLastWriteTime(strFile, new DateTime(int.Parse(f[8]), int.Parse(f[6]), int.Parse(f[7]), int.Parse(f[3]), int.Parse(f[4]), int.Parse(f[5])));
        }

        /// <summary>\GG\O\src\\ (length or -1, then a file id), \GG\X\id\offset\count\\ (count bytes), \GG\C\id\\ (4 bytes).</summary>
        private void Upload(Stream s, List<string> f)
        {
            if (f[1] == "O")
            {
                string strFile = LocalPath(f[2]);
                if (strFile == null || !File.Exists(strFile))
                {
                    Reply(s, -1);
                    return;
                }
                m_dicOpenFiles[m_iNextFileID] = File.ReadAllBytes(strFile);
                Reply(s, m_dicOpenFiles[m_iNextFileID].Length);
                Reply(s, m_iNextFileID++);
            }
            else if (f[1] == "X")
                Reply(s, Slice(m_dicOpenFiles[int.Parse(f[2])], int.Parse(f[3]), int.Parse(f[4])));
            else if (f[1] == "C")
            {
                m_dicOpenFiles.Remove(int.Parse(f[2]));
                Reply(s, 0);
            }
        }

        /// <summary>
        /// \GF\FOLDER\S\\ builds a listing and answers its length; \GF\offset\count\\ returns count
        /// bytes of it. Entries "name*HH\mm\ss\MM\dd\yyyy*size" are separated by '\0'.
        /// </summary>
        private void Listing(Stream s, List<string> f)
        {
            if (f[2] == "S" || f[2] == "X")
            {
                DirectoryInfo di = new DirectoryInfo(f[1] == "ROOT" ? m_strFolder : Path.Combine(m_strFolder, f[1]));
                IEnumerable<string> entries = di.Exists ? di.GetFiles().OrderBy(fi => fi.Name).Select(fi => string.Format("{0}*{1:HH}\\{1:mm}\\{1:ss}\\{1:MM}\\{1:dd}\\{1:yyyy}*{2}", fi.Name, fi.LastWriteTime, fi.Length)) : new string[0];
                m_bytListing = Encoding.ASCII.GetBytes(string.Join("\0", entries));
                Reply(s, m_bytListing.Length);
            }
            else
                Reply(s, Slice(m_bytListing, int.Parse(f[1]), int.Parse(f[2])));
        }

        /// <summary>"[A:\FOLDER\name]" or "[A:\name]" as a path in the card folder; null for anything else.</summary>
        private string LocalPath(string strDevice)
        {
            if (!strDevice.StartsWith("[A:\\", StringComparison.OrdinalIgnoreCase) || !strDevice.EndsWith("]"))
                return null;
            string[] strParts = strDevice.Substring(4, strDevice.Length - 5).Split('\\');
            if (strParts.Length > 2 || strParts.Any(p => p.Length == 0 || p == "." || p == ".." || p.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
                return null;
            return strParts.Length == 1 ? Path.Combine(m_strFolder, strParts[0]) : Path.Combine(m_strFolder, strParts[0].ToUpperInvariant(), strParts[1]);
        }

        private static bool Delete(string strFile)
        {
            if (strFile == null || !File.Exists(strFile)) return false;
            File.Delete(strFile);
            return true;
        }

        private uint FreeSpace()
        {
            return DRIVESIZE - (uint)new DirectoryInfo(m_strFolder).GetFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
        }

        /// <summary>Exactly iCount bytes from iOffset, zero-filled past the end.</summary>
        private static byte[] Slice(byte[] bytData, int iOffset, int iCount)
        {
            byte[] bytSlice = new byte[iCount];
            if (iOffset < bytData.Length)
                Array.Copy(bytData, iOffset, bytSlice, 0, Math.Min(iCount, bytData.Length - iOffset));
            return bytSlice;
        }

        private static void Reply(Stream s, int iValue)
        {
            Reply(s, BitConverter.GetBytes(iValue));
        }

        private static void Reply(Stream s, byte[] bytData)
        {
            s.Write(bytData, 0, bytData.Length);
        }
        #endregion
    }
}
