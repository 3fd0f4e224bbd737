/*
 * Drives the library's Device over EthernetConnection against a DisplayUnit running in the same
 * process on a free loopback port. Each test gets a new unit whose card is a random temporary
 * folder. The constructor starts the unit's serving thread; Dispose closes the device, stops the
 * listener and deletes the folder. The tests check the values read at initialize, a reply that
 * arrives in two parts, a unit that requires a login, a file round trip, and commands whose
 * effects the unit records in Name, ActiveData and Screen.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using QuaveZa.Agent;
using QuaveZa.Agent.Devices;
using QuaveZa.Stubs;
using Xunit;

namespace QuaveZa.Tests
{
    /// <summary>
    /// The library's Device over EthernetConnection, against the display unit stand-in on a free port.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly DisplayUnit m_du;
        private readonly Device m_dev;

        public DeviceTests()
        {
            // Port 0 lets the system pick a free port, which the connection below reads back
            // through m_du.Port.
            m_du = new DisplayUnit(0, Path.Combine(m_strFolder, "card"));
            // The unit serves on a background thread and handles one connection at a time, in the
            // order they arrive.
            m_du.Start();
            m_dev = new Device(new EthernetConnection("127.0.0.1", m_du.Port));
        }

        public void Dispose()
        {
            m_dev.Dispose();
            m_du.Dispose();
            Directory.Delete(m_strFolder, true);
        }

        [Fact]
        public void InitializeReadsTheUnit()
        {
            Directory.CreateDirectory(Path.Combine(m_du.Folder, "PAGES"));
            // A 1000-byte file is already on the card, and FreeSpace counts files in subfolders
            // too, so free space must read 1073741824 − 1000 = 1073740824.
            File.WriteAllBytes(Path.Combine(m_du.Folder, "PAGES", "old.ctv"), new byte[1000]);

            Assert.Equal(Device.Initialize_Results.Success, m_dev.Initialize());
            // The unit reports "VER 4.30", which must read as 4.30, and answers TP with 150, which
            // must map to Models.HD150.
            Assert.Equal(4.30, m_dev.ApplicationVersion);
            // The unit was built without a user, so LI with no fields answers 0 and LO answers 1.
            Assert.False(m_dev.RequiresAuthentication);
            Assert.True(m_dev.isAuthenticated);
            Assert.Equal(Device.Models.HD150, m_dev.Model);
            Assert.Equal(DisplayUnit.UNITID, m_dev.ID);
            Assert.Equal("DISPLAY UNIT", m_dev.Name);
            Assert.Equal(DisplayUnit.DRIVESIZE, m_dev.DriveSize);
            Assert.Equal(DisplayUnit.DRIVESIZE - 1000, m_dev.FreeSpace);

            // A unit too old for a login is read all the same.
            m_du.Version = "VER 2.10";
            // Version 2.10 is below 2.21, the first version with a login, so isAuthenticated stays
            // false, yet the name is still read.
            Device devOld = new Device(new EthernetConnection("127.0.0.1", m_du.Port));
            Assert.Equal(Device.Initialize_Results.Success, devOld.Initialize());
            devOld.Dispose();
            Assert.False(devOld.isAuthenticated);
            Assert.Equal("DISPLAY UNIT", devOld.Name);
        }

        [Fact]
        public void AReplySplitInTwoReadsWholeAndInitializeReportsAClosedPort()
        {
            // A bare listener plays the unit here, so the test controls exactly when each byte is
            // written.
            TcpListener tl = new TcpListener(IPAddress.Loopback, 0);
            tl.Start();
            int iPort = ((IPEndPoint)tl.LocalEndpoint).Port;
            Task.Run(() =>
            {
                using (TcpClient tc = tl.AcceptTcpClient())
                {
                    // after the command, a 6-byte reply in two parts, the second with a 4-byte reply behind it
                    NetworkStream ns = tc.GetStream();
                    // The reply is sent only after the one-byte command has arrived.
                    ns.ReadByte();
                    ns.Write(new byte[] { 1, 2, 3 }, 0, 3);
                    // The pause makes the first three bytes arrive on their own, so ReadData(…, 6)
                    // must keep reading until all six are in and leave bytes 7 to 10 for the next
                    // read.
                    Thread.Sleep(300);
                    ns.Write(new byte[] { 4, 5, 6, 7, 8, 9, 10 }, 0, 7);
                    // This blocks until the client closes, so the server side stays open until
                    // both reads are done.
                    ns.ReadByte();
                }
            });

            EthernetConnection conn = new EthernetConnection("127.0.0.1", iPort);
            byte[] bytCommand = { 0 }, bytReply, bytNext;
            Assert.Equal(IConnection_SharedTypes.OpenConnection_Results.Success, conn.OpenConnection());
            Assert.Equal(IConnection_SharedTypes.WriteData_Results.Success, conn.WriteData(ref bytCommand));
            Assert.Equal(IConnection_SharedTypes.ReadData_Results.Success, conn.ReadData(out bytReply, 6));
            Assert.Equal(IConnection_SharedTypes.ReadData_Results.Success, conn.ReadData(out bytNext, 4));
            conn.CloseConnection();
            // Stopping the listener frees the port, so the Device below finds nothing there and
            // must report Failure_StartProcessing.
            tl.Stop();
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, bytReply);
            Assert.Equal(new byte[] { 7, 8, 9, 10 }, bytNext);

            // Nothing listens on that port now.
            Device dev = new Device(new EthernetConnection("127.0.0.1", iPort));
            Assert.Equal(Device.Initialize_Results.Failure_StartProcessing, dev.Initialize());
            dev.Dispose();
        }

        [Fact]
        public void AUnitThatRequiresALoginIsReadOnceTheHandlerLogsIn()
        {
            // This second unit keeps its card inside the test's temporary folder, so Dispose
            // deletes it too.
            using (DisplayUnit du = new DisplayUnit(0, Path.Combine(m_strFolder, "locked"), "admin", "secret"))
            {
                du.Start();
                Device dev = new Device(new EthernetConnection("127.0.0.1", du.Port));
                try
                {
                    // No handler to give credentials: processing fails instead of waiting forever.
                    Assert.Equal(Device.StartProcessing_Results.Failure_CouldNotInitialize, dev.StartProcessing());
                    // After the failed start, the name is still the default "Unknown Device".
                    Assert.Equal("Unknown Device", dev.Name);
                    // The refresh runs on a task with a 10-second limit, so a refresh that hangs
                    // fails the test instead of stalling it; it must return false.
                    Task<bool> tskRefresh = Task.Run(() => dev.Authentication_RefreshStatus());
                    Assert.True(tskRefresh.Wait(10000), "the status refresh did not return");
                    Assert.False(tskRefresh.Result);

                    // The handler logs in with the unit's credentials and cancels if the login
                    // fails. A matching LI sets the unit's logged-in flag, so LO then answers 1.
                    dev.Authentication_ProvideCredentials += (Device d, out bool bCancel) =>
                    {
                        bool bLoggedIn;
                        bCancel = d.Authentication_LogIn("admin", "secret", out bLoggedIn) != Device.Authentication_LogIn_Results.Success;
                    };
                    Assert.Equal(Device.StartProcessing_Results.Success, dev.StartProcessing());
                    Assert.True(dev.RequiresAuthentication);
                    Assert.True(dev.isAuthenticated);
                    Assert.Equal("DISPLAY UNIT", dev.Name);
                    dev.EndProcessing();
                }
                finally
                {
                    dev.Dispose();
                }
            }
        }

        [Fact]
        public void AFileIsSentListedFetchedBackAndDeleted()
        {
            // Blocks of 256 bytes: the file and the folder listing both take several.
            m_dev.DeviceConnection.BufferSize = 256;
            string strLocal = Path.Combine(m_strFolder, "pc");
            Directory.CreateDirectory(strLocal);
            byte[] bytPage = new byte[1000];
            // Seeded random content means any byte lost or out of order breaks the comparison
            // after the upload.
            new Random(7).NextBytes(bytPage);
            DateTime dtPage = new DateTime(2024, 5, 6, 7, 8, 9);
            File.WriteAllBytes(Path.Combine(strLocal, "page.ctv"), bytPage);
            // The unit sets each received file's time from the DD fields and lists it back, so
            // dfi.Modified must equal this time.
            File.SetLastWriteTime(Path.Combine(strLocal, "page.ctv"), dtPage);

            Assert.Equal(Device.StartProcessing_Results.Success, m_dev.StartProcessing(Device.ProcessingOperations.FileDownload));
            // The unit lists files sorted by name, so the eighth copy, page7.ctv, is the last
            // entry.
            for (int i = 0; i < 8; i++)
                Assert.Equal(Device.File_Download_Results.Success, m_dev.File_Download(Path.Combine(strLocal, "page.ctv"), "[A:\\PAGES\\page" + i + ".ctv]"));

            DeviceFileInfo[] arrFiles;
            Assert.Equal(Device.File_GetFolderContents_Results.Success, m_dev.File_GetFolderContents(out arrFiles, Device.ContentFolders.Pages));
            Assert.Equal(8, arrFiles.Length);
            DeviceFileInfo dfi = arrFiles[7];
            Assert.Equal("page7.ctv", dfi.Name);
            Assert.Equal(1000, dfi.Size);
            Assert.Equal(dtPage, dfi.Modified);

            // The upload opens the file with GG O, which gives its length and an id, reads slices
            // with GG X, and closes it with GG C.
            Assert.Equal(Device.File_Upload_Results.Success, m_dev.File_Upload(dfi.FullName, Path.Combine(strLocal, "back.ctv")));
            Assert.Equal(bytPage, File.ReadAllBytes(Path.Combine(strLocal, "back.ctv")));

            Assert.Equal(Device.File_Delete_Results.Success, m_dev.File_Delete(dfi.FullName));
            // DH D answers -1 for a file that no longer exists, so a second delete must report
            // Failure_FileNotFound.
            Assert.Equal(Device.File_Delete_Results.Failure_FileNotFound, m_dev.File_Delete(dfi.FullName));
            Assert.Equal(Device.File_GetFolderContents_Results.Success, m_dev.File_GetFolderContents(out arrFiles, Device.ContentFolders.Pages));
            Assert.Equal(7, arrFiles.Length);
            // Seven 1000-byte pages remain on a card that started empty, so free space is
            // DRIVESIZE − 7000.
            Assert.Equal(DisplayUnit.DRIVESIZE - 7000, m_dev.FreeSpace);
            m_dev.EndProcessing();
        }

        [Fact]
        public void ActiveDataNameAndPlaylistCommandsReachTheUnit()
        {
            Assert.Equal(Device.StartProcessing_Results.Success, m_dev.StartProcessing());
            Assert.Equal(Device.Data_Set_Results.Success, m_dev.Data_Set(12, "Today: sunny"));
            Assert.Equal(Device.System_SetName_Results.Success, m_dev.System_SetName("Lobby"));
            Assert.Equal(Device.Playlist_DisplayPage_Results.Success, m_dev.Playlist_DisplayPage("page1"));
            Assert.Equal(Device.Playlist_Restart_Results.Success, m_dev.Playlist_Restart());
            Assert.Equal(Device.Playlist_Pause_Results.Success, m_dev.Playlist_Pause());
            Assert.Equal(Device.Playlist_Resume_Results.Success, m_dev.Playlist_Resume());

            // A reply comes only once the unit has taken every command before it.
            string strName;
            // The unit sends no reply to the commands before this one, so checking its state
            // without a reply first could race the serving thread.
            Assert.Equal(Device.System_GetName_Results.Success, m_dev.System_GetName(out strName));
            m_dev.EndProcessing();
            Assert.Equal("Lobby", strName);
            Assert.Equal("Lobby", m_du.Name);
            Assert.Equal("Today: sunny", m_du.ActiveData[12]);
            // Four playlist calls leave five entries, so one call sends two commands; the list
            // fixes their exact order.
            Assert.Equal(new[] { "page page1", "restart", "resume", "pause", "resume" }, m_du.Screen);
        }
    }
}
