/*
 * Talks to a USB device through a Win32 driver handle, moving data with bulk-transfer device I/O
 * control requests. OpenConnection opens a write handle on a device path built from the driver
 * slot, and CloseConnection releases it. ReadData and WriteData lock the instance and split a
 * transfer into chunks. Each chunk runs on its own worker thread, which leaves its result in
 * fields that the caller polls until the worker reports finished or 2000 ms pass. On a timeout the
 * worker is aborted and the parent device is told of a lockup.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace QuaveZa.Agent.Devices
{
    /// <summary>
    /// Each instance owns at most one driver handle, kept in m_uiHandle; only OpenConnection and
    /// CloseConnection change it and the open flag, while ReadData and WriteData use whatever
    /// handle is stored.
    /// </summary>
    public class USBConnection : IConnection
    {
        /// <summary>
        /// Driver Name Prefix
        /// </summary>
        private const string DEVICECOMM_DRIVERNAMEPREFIX = "Ezusb-";
        /// <summary>
        /// Send Timeout
        /// </summary>
        private const UInt32 DEVICECOMM_SENDTIMEOUT = 2000;
        /// <summary>
        /// Receive Timeout
        /// </summary>
        private const UInt32 DEVICECOMM_RECEIVETIMEOUT = 2000;
        /// <summary>
        /// Default Buffer Size
        /// </summary>
        private const UInt32 DEVICECOMM_BUFFERSIZE = 30000;
        /// <summary>
        /// Buffer Size
        /// </summary>
        private UInt32 m_uiBufferSize = 30000;

        /// <summary>
        /// Safety Check Delay
        /// </summary>
        private const int SAFETYCHECK_DELAY = 1000;
        /// <summary>
        /// Safety Check Timeout
        /// </summary>
        private const int SAFETYCHECK_TIMEOUT = 2000;

        /// <summary>
        /// Low Level Command Received? Check
        /// </summary>
        private DateTime m_dtLowLevelCommand = DateTime.Now;

        /// <summary>
        /// Driver Slot
        /// </summary>
        private int m_iDriverSlot;

        /// <summary>
        /// Handle to a device driver
        /// </summary>
        private UInt32 m_uiHandle;
        /// <summary>
        /// Keeps track of whether the connection is open or not
        /// </summary>
        private Boolean m_bOpenConnection = false;

        /// <summary>
        /// Owner
        /// </summary>
        private Device m_devOwner = null;


        // Events

        /// <summary>
        /// Occurs when State Changed
        /// </summary>
        public event Connection_StateChanged_Delegate Connection_StateChanged;




        // Properties

        /// <summary>
        /// Gets BufferSize
        /// </summary>
        public UInt32 BufferSize
        {
            // Stored and returned only; ReadData and WriteData size their transfers from their own
            // arguments, not from this value.
            get
            {
                return m_uiBufferSize;
            }
            set
            {
                m_uiBufferSize = value;
            }
        }

        /// <summary>
        /// Gets driver slot
        /// </summary>
        public Int32 driverSlot
        {
            get
            {
                return m_iDriverSlot;
            }
        }

        /// <summary>
        /// Gets "true" if the connection is open, "false" if it's not.
        /// </summary>
        public Boolean IsConnectionOpen
        {
            get
            {
                return m_bOpenConnection;
            }
        }

        /// <summary>
        /// Gets & Sets Parent Device
        /// </summary>
        public Device ParentDevice
        {
            get
            {
                return m_devOwner;
            }
            set
            {
                m_devOwner = value;
            }
        }

        /// <summary>
        /// Gets Supports Authentication
        /// </summary>
        public Boolean SupportsAuthentication
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets & Sets Test Connection Timeout
        /// </summary>
        public UInt32 TestConnectionTimeout
        {
            get
            {
                // Reports 0 whatever was assigned; the fixed send and receive timeouts are the
                // ones that apply.
                return 0;
            }
            // The assigned value is discarded.
            set
            {
            }
        }




        // Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public USBConnection(int iDriverSlot)
        {
            // The slot number is the only input to the device path built in OpenConnection and to
            // ToString, and it can't change after construction because driverSlot has no setter.
            m_iDriverSlot = iDriverSlot;
        }

        /// <summary>
        /// Reads data from the device.
        /// </summary>
        /// <param name="bytData">Byte Data</param>
        /// <param name="iDataLength">Length of data to read</param>
        /// <returns>ReadData_Results</returns>
        public IConnection_SharedTypes.ReadData_Results ReadData(out Byte[] bytData,
                                                                 Int32 iDataLength)
        {
            // Locks the instance so a read and a write on the same connection can't interleave
            // their chunk loops; OpenConnection and CloseConnection don't take this lock.
            lock (this)
            {
                // Check to see that the connection is valid
                if (TestConnection() ==
                    IConnection_SharedTypes.TestConnection_Results.Failure_ConnectionUnavailable)
                {
                    bytData = null;
                    return IConnection_SharedTypes.ReadData_Results.Failure_InvalidConnection;
                }

                // Result buffer for the whole request; chunks land in it at increasing offsets. A
                // negative iDataLength throws here, outside the try, so the exception reaches the
                // caller. Zero skips the loop and returns Success with an empty array.
                Byte[] bytTmpData = new Byte[iDataLength];

                Thread thrdRead = null;
                try
                {
                    // do the read
                    Kernel32.BULK_TRANSFER_CONTROL btrlInput = new Kernel32.BULK_TRANSFER_CONTROL();
                    // Pipe index handed to the driver in the bulk-transfer control block for
                    // reads; writes use 0x03.
                    btrlInput.pipeNum = 0x0b;
                    Int32 iBytes = 0;

                    Int32 iTotalBytesRead = 0;
                    // Replaced by each worker's m_bytRead before it is copied from.
                    Byte[] bytRead = new Byte[iDataLength];
                    // Repeats until the driver has returned iDataLength bytes in total. Example:
                    // for 100 bytes, a first transfer of 60 leads to a second worker asked for the
                    // remaining 40.
                    while (iTotalBytesRead < iDataLength)
                    {
                        // Each pass builds a fresh worker with the current handle and only the
                        // count still missing, so no earlier worker's fields are reused.
                        ReadDataThread objRDT = new ReadDataThread(this.m_uiHandle, btrlInput, (UInt32)(iDataLength - iTotalBytesRead));
                        thrdRead = new Thread(objRDT.ThreadProc);
                        // ReadData never joins this thread; it judges completion only from the
                        // worker's m_bFinished flag.
                        thrdRead.Start();

                        // Start time for this chunk's timeout, so each chunk gets its own full
                        // 2000 ms window.
                        DateTime dtRead = DateTime.Now;
                        // Polls the worker's finished flag without sleeping until the flag is set
                        // or DEVICECOMM_RECEIVETIMEOUT milliseconds have passed since this chunk
                        // started.
                        while (true)
                        {
                            // Message received?
                            if (objRDT.m_bFinished == true) break;

                            // timeout?
                            DateTime dtCheck = DateTime.Now;
                            TimeSpan tsCheck = dtCheck.Subtract(dtRead);
                            if (tsCheck.TotalMilliseconds >=
                                DEVICECOMM_RECEIVETIMEOUT) break;
                        }

                        // cancel thread
                        if (objRDT.m_bFinished == false)
                        {
                            // The worker is still blocked in the driver call, so it is aborted,
                            // the owning Device is told of a lockup, and the read fails with no
                            // data. If ParentDevice was never set, NotifyLockup throws on the null
                            // owner and the catch below returns Failure_ReadError instead.
                            thrdRead.Abort();
                            m_devOwner.NotifyLockup();

                            bytData = null;
                            return IConnection_SharedTypes.ReadData_Results.Failure_TimeOut;
                        }

                        // The worker has finished, so its buffer and count are final; the driver
                        // call's bool result is not used, only the byte count.
                        bytRead = objRDT.m_bytRead;
                        iBytes = objRDT.m_iBytesRead;
                        // A zero or negative count ends the whole read with no data, even when
                        // earlier chunks succeeded; a short positive count just leads to another
                        // pass.
                        if (iBytes <= 0)
                        {
                            bytData = null;
                            return IConnection_SharedTypes.ReadData_Results.Failure_ReadError;
                        }
                        thrdRead.Abort();

                        // Appends this chunk at the running offset. Example: after 60 bytes, a
                        // 40-byte chunk fills indexes 60 through 99.
                        System.Array.Copy(bytRead, 0, bytTmpData, iTotalBytesRead, iBytes);
                        iTotalBytesRead += iBytes;
                    }
                }
                catch
                {
                    // Any exception in the loop becomes a read error with no data.
                    bytData = null;
                    return IConnection_SharedTypes.ReadData_Results.Failure_ReadError;
                }
                finally
                {
                    // Runs on every exit, including the early returns inside the try, so the last
                    // worker started is aborted whatever the outcome.
                    if (thrdRead != null) thrdRead.Abort();
                }

                // set return data
                bytData = bytTmpData;
                // Reached once the total equals iDataLength; a chunk that would overrun the buffer
                // makes Array.Copy throw, and that is reported as a read error instead.
                return IConnection_SharedTypes.ReadData_Results.Success;
            }
        }

        /// <summary>
        /// Writes data to the device.
        /// </summary>
        /// <param name="bytData">Byte Data</param>
        /// <returns>WriteData_Results</returns>
        public IConnection_SharedTypes.WriteData_Results WriteData(ref Byte[] bytData)
        {
            // Same per-instance lock as ReadData, so reads and writes on this object run one at a
            // time.
            lock (this)
            {
                // Check to see that the connection is valid
                if (TestConnection() ==
                    IConnection_SharedTypes.TestConnection_Results.Failure_ConnectionUnavailable)
                {
                    return IConnection_SharedTypes.WriteData_Results.Failure_InvalidConnection;
                }

                Thread thrdWrite = null;
                try
                {
                    // do the write
                    Kernel32.BULK_TRANSFER_CONTROL btrlInput = new Kernel32.BULK_TRANSFER_CONTROL();
                    // Pipe index for writes given in the control block; reads use 0x0b.
                    btrlInput.pipeNum = 0x03;

                    Int32 iTotalBytesSent = 0;
                    // An empty array skips the loop and returns Success without a driver call; a
                    // null array throws on Length, and the catch reports that as
                    // Failure_WriteError.
                    while (iTotalBytesSent < bytData.Length)
                    {
                        // Each pass copies the unsent tail into a new array. Example: for 100
                        // bytes where the first transfer sends 64, the second pass copies the 36
                        // bytes starting at offset 64.
                        Byte[] bytSend = new Byte[bytData.Length - iTotalBytesSent];
                        Array.Copy(bytData, iTotalBytesSent, bytSend, 0, bytSend.Length);

                        // A fresh worker per chunk, given the current handle and the tail copy
                        // rather than the caller's array.
                        WriteDataThread objWDT = new WriteDataThread(this.m_uiHandle, btrlInput, bytSend);
                        thrdWrite = new Thread(objWDT.ThreadProc);
                        thrdWrite.Start();

                        // Start of this chunk's 2000 ms send window; the loop below polls the flag
                        // without sleeping.
                        DateTime dtWrite = DateTime.Now;
                        while (true)
                        {
                            // Message sent?
                            if (objWDT.m_bFinished == true) break;

                            // timeout?
                            DateTime dtCheck = DateTime.Now;
                            TimeSpan tsCheck = dtCheck.Subtract(dtWrite);
                            if (tsCheck.TotalMilliseconds >=
                                DEVICECOMM_SENDTIMEOUT) break;
                        }

                        // cancel thread
                        if (objWDT.m_bFinished == false)
                        {
                            // As in ReadData, the blocked worker is aborted and the owner is told
                            // of a lockup. Here the caller's array reference is also set to null
                            // through the ref parameter, which no other failure return does.
                            thrdWrite.Abort();
                            m_devOwner.NotifyLockup();

                            bytData = null;
                            return IConnection_SharedTypes.WriteData_Results.Failure_TimeOut;
                        }

                        // A zero or negative count fails the write even when earlier chunks went
                        // out, and the caller gets no count of the bytes already sent.
                        if (objWDT.m_iBytesSent <= 0)
                        {
                            return IConnection_SharedTypes.WriteData_Results.Failure_WriteError;
                        }
                        // A partial send only advances the offset, and the loop issues another
                        // chunk for the rest.
                        iTotalBytesSent += objWDT.m_iBytesSent;
                        thrdWrite.Abort();
                    }

                }
                catch
                {
                    // Any exception in the loop, such as one from a null array, becomes a write
                    // error; bytData is left as it was.
                    return IConnection_SharedTypes.WriteData_Results.Failure_WriteError;
                }
                finally
                {
                    // Aborts the last worker on every exit, including the returns inside the try.
                    if (thrdWrite != null) thrdWrite.Abort();
                }

                return IConnection_SharedTypes.WriteData_Results.Success;
            }
        }

        /// <summary>
        /// Closes the connection so that other applications may connect to the device.
        /// </summary>
        /// <returns>CloseConnection_Results</returns>
        public IConnection_SharedTypes.CloseConnection_Results CloseConnection()
        {
            // simulate OS closing the file
            if (TestConnection() ==
                IConnection_SharedTypes.TestConnection_Results.Failure_ConnectionUnavailable)
            {
                return IConnection_SharedTypes.CloseConnection_Results.Failure_DeviceNotFound;
            }

            // Closing a connection that is not open returns without touching the handle. No path
            // of this method raises Connection_StateChanged, unlike OpenConnection.
            if (IsConnectionOpen == false) return IConnection_SharedTypes.CloseConnection_Results.Failure_ConnectionNotOpen;

            // The handle is closed and its value dropped here. After this, IsConnectionOpen is
            // false and OpenConnection can run again.
            Kernel32.CloseHandle(m_uiHandle);
            m_uiHandle = 0;
            m_bOpenConnection = false;

            return IConnection_SharedTypes.CloseConnection_Results.Success;
        }


        /// <summary>
        /// Opens the connection so we can read or send data to the device.
        /// </summary>
        /// <returns>OpenConnection_Results</returns>
        public IConnection_SharedTypes.OpenConnection_Results OpenConnection()
        {
            // simulate OS opening the file
            // Check to see that the connection is valid
            if (TestConnection() ==
                IConnection_SharedTypes.TestConnection_Results.Failure_ConnectionUnavailable)
            {
                if (Connection_StateChanged != null) Connection_StateChanged(this, false);
                return IConnection_SharedTypes.OpenConnection_Results.Failure_DeviceNotFound;
            }

            // A second open returns without raising the event and keeps the existing handle.
            if (IsConnectionOpen == true) return IConnection_SharedTypes.OpenConnection_Results.Failure_ConnectionAlreadyOpen;

            try
            {
                // Passed by pointer through LPStruct marshaling; a null descriptor gives the
                // handle default security, and a false inherit flag keeps it out of child
                // processes.
                Kernel32.SECURITY_ATTRIBUTES sa = new Kernel32.SECURITY_ATTRIBUTES();
                // The struct's size for this runtime: 12 bytes in a 32-bit process, 24 in a 64-bit
                // one.
                sa.nLength = (uint)Marshal.SizeOf(sa);
                sa.lpSecurityDescriptor = IntPtr.Zero;
                sa.bInheritHandle = false;

                // Builds a Win32 device path in the \\.\ namespace. Example: slot 2 gives
                // \\.\Ezusb-2.
                string strDevice = "\\\\.\\";
                strDevice += DEVICECOMM_DRIVERNAMEPREFIX + m_iDriverSlot.ToString();

                UInt32 uiHandle = UInt32.MaxValue;
                // Opens for writing only and lets other handles write too; OPEN_EXISTING makes the
                // call fail, rather than create anything, when no such device exists.
                uiHandle = Kernel32.CreateFile(strDevice,
                                                 Kernel32.GENERIC_WRITE,
                                                 Kernel32.FILE_SHARE_WRITE,
                                                 sa,
                                                 Kernel32.OPEN_EXISTING,
                                                 0,
                                                 0);

                // On failure CreateFile returns INVALID_HANDLE_VALUE, which is -1 and arrives as
                // UInt32.MaxValue through this UInt32 return type.
                if (uiHandle == UInt32.MaxValue)
                {
                    // Sends the failure into the catch so that a bad handle and any marshaling
                    // exception take the same path.
                    throw new Exception();
                }

                m_uiHandle = uiHandle;
            }
            catch
            {
                // Leaves no handle stored and the open flag false, tells listeners the connection
                // is down, and reports a resource error.
                m_uiHandle = 0;
                if (Connection_StateChanged != null) Connection_StateChanged(this, false);
                return IConnection_SharedTypes.OpenConnection_Results.Failure_ResourceError;
            }
            // The flag is set only after a valid handle is stored, so IsConnectionOpen true means
            // m_uiHandle holds a handle from CreateFile.
            m_bOpenConnection = true;


            // Listeners hear true only after both the handle and the flag are in place.
            if (Connection_StateChanged != null) Connection_StateChanged(this, true);
            return IConnection_SharedTypes.OpenConnection_Results.Success;
        }


        /// <summary>
        /// Determines if a device is accessible.
        /// </summary>
        /// <returns>TestConnection_Results</returns>
        public IConnection_SharedTypes.TestConnection_Results TestConnection()
        {
            // Returns Failure_NotSupported on every call, so the Failure_ConnectionUnavailable
            // checks in ReadData, WriteData, OpenConnection and CloseConnection never stop them.
            return IConnection_SharedTypes.TestConnection_Results.Failure_NotSupported;
        }

        /// <summary>
        /// Returns a string description of the device name
        /// </summary>
        /// <returns>Device Name</returns>
        public override string ToString()
        {
            // The device path without its \\.\ prefix; for slot 3 this is Ezusb-3.
            return DEVICECOMM_DRIVERNAMEPREFIX + m_iDriverSlot.ToString();
        }


        /// <summary>
        /// Not implemented for USB
        /// </summary>
        /// <param name="bEnable"></param>
        public void SetLongTimeouts(bool bEnable)
        {
        }


        #region Threads

        /// <summary>
        /// Worker for one read chunk. Its results reach ReadData only through m_bytRead,
        /// m_iBytesRead and m_bFinished, and the caller reads the first two after it sees
        /// m_bFinished true.
        /// </summary>
        internal class ReadDataThread
        {
            private UInt32 m_uiHandle;
            private Kernel32.BULK_TRANSFER_CONTROL m_btc;
            internal Byte[] m_bytRead;
            private UInt32 m_uiLength;
            internal Int32 m_iBytesRead;
            internal Boolean m_bFinished = false;

            internal ReadDataThread(UInt32 uiHandle, Kernel32.BULK_TRANSFER_CONTROL btc, 
                                    UInt32 uiLength)
            {
                m_uiHandle = uiHandle;
                m_btc = btc;
                m_uiLength = uiLength;
            }

            /// <summary>
            /// Makes a blocking driver read of up to m_uiLength bytes into a buffer allocated here,
            /// with the count returned in m_iBytesRead. The flag turns true once the call returns,
            /// whether or not it succeeded. While the call blocks the flag stays false, and that is
            /// how ReadData detects a timeout.
            /// </summary>
            internal void ThreadProc()
            {
                m_bFinished = false;
                m_bytRead = new Byte[m_uiLength];
                // do the read
                Boolean blnRead = Kernel32.DeviceIoControl(m_uiHandle,
                                                           Kernel32.IOCTL_EZUSB_BULK_READ,
                                                           m_btc,
                                                           (UInt32)Marshal.SizeOf(m_btc),
                                                           m_bytRead,
                                                           m_uiLength,
                                                           out m_iBytesRead,
                                                           0);

                m_bFinished = true;
            }
        }

        /// <summary>
        /// Worker for one write chunk. It reports through m_iBytesSent and m_bFinished in the same
        /// way as ReadDataThread and holds the tail copy made by WriteData.
        /// </summary>
        internal class WriteDataThread
        {
            private UInt32 m_uiHandle;
            private Kernel32.BULK_TRANSFER_CONTROL m_btc;
            private byte[] m_bytSend;
            internal Int32 m_iBytesSent;
            internal Boolean m_bFinished = false;

            internal WriteDataThread(UInt32 uiHandle, Kernel32.BULK_TRANSFER_CONTROL btc,
                                    Byte[] bytSend)
            {
                m_uiHandle = uiHandle;
                m_btc = btc;
                m_bytSend = bytSend;
            }

            /// <summary>
            /// Sends the whole tail copy in one driver call. With METHOD_IN_DIRECT the second
            /// buffer is mapped for the driver to read from, so the data goes in the parameter
            /// named lpOutBuffer.
            /// </summary>
            internal void ThreadProc()
            {
                m_bFinished = false;
                // do the write
                Boolean blnWrite = Kernel32.DeviceIoControl(m_uiHandle,
                                                            Kernel32.IOCTL_EZUSB_BULK_WRITE,
                                                            m_btc,
                                                            (UInt32)Marshal.SizeOf(m_btc),
                                                            m_bytSend,
                                                            (UInt32)m_bytSend.Length,
                                                            out m_iBytesSent,
                                                            0);
                m_bFinished = true;
            }
        }

        #endregion

        #region Kernal32 DLL

        /// <summary>
        /// Win32 constants and imports used to open, drive and close the device, plus the control
        /// codes for the bulk-transfer requests.
        /// </summary>
        internal class Kernel32
        {
            public const UInt32 GENERIC_READ = 0x80000000;
            public const UInt32 GENERIC_WRITE = 0x40000000;
            public const UInt32 GENERIC_EXECUTE = 0x20000000;
            public const UInt32 GENERIC_ALL = 0x10000000;
            public const UInt32 FILE_SHARE_READ = 0x00000001;
            public const UInt32 FILE_SHARE_WRITE = 0x00000002;
            public const UInt32 FILE_SHARE_DELETE = 0x00000004;
            public const UInt32 CREATE_NEW = 1;
            public const UInt32 CREATE_ALWAYS = 2;
            public const UInt32 OPEN_EXISTING = 3;
            public const UInt32 OPEN_ALWAYS = 4;
            public const UInt32 TRUNCATE_EXISTING = 5;

            /// <summary>
            /// Windows leaves function numbers from 0x800 upward to vendors; the bulk read and
            /// write codes add 0x13 and 0x14 to this base.
            /// </summary>
            private const UInt32 Ezusb_IOCTL_INDEX = 0x0800;
            private const UInt32 FILE_ANY_ACCESS = 0x0000;
            private const UInt32 FILE_DEVICE_UNKNOWN = 0x00000022;
            private const UInt32 METHOD_BUFFERED = 0;
            private const UInt32 METHOD_IN_DIRECT = 1;
            private const UInt32 METHOD_OUT_DIRECT = 2;
            private const UInt32 METHOD_NEITHER = 3;
            /// <summary>
            /// Computed once, when Kernel32 is first used. Worked through CTL_CODE: (0x22 &lt;&lt;
            /// 16) | (0x813 &lt;&lt; 2) | 2 = 0x22204E.
            /// </summary>
            public static UInt32 IOCTL_EZUSB_BULK_READ = CTL_CODE(FILE_DEVICE_UNKNOWN, Ezusb_IOCTL_INDEX + 0x13,
                                                     METHOD_OUT_DIRECT, FILE_ANY_ACCESS);
            /// <summary>
            /// Same device type and access with function 0x814 and METHOD_IN_DIRECT: (0x22 &lt;&lt;
            /// 16) | (0x814 &lt;&lt; 2) | 1 = 0x222051.
            /// </summary>
            public static UInt32 IOCTL_EZUSB_BULK_WRITE = CTL_CODE(FILE_DEVICE_UNKNOWN, Ezusb_IOCTL_INDEX + 0x14,
                                                      METHOD_IN_DIRECT, FILE_ANY_ACCESS);

            [DllImport("kernel32.dll", EntryPoint = "CreateFile", CharSet = CharSet.Auto)]
            public static extern UInt32 CreateFile(
             [MarshalAs(UnmanagedType.LPTStr)] 
             string lpFileName,
             [MarshalAs(UnmanagedType.U4)]
             UInt32 dwDesiredAccess,
             [MarshalAs(UnmanagedType.U4)]
             UInt32 dwShareMode,
             [MarshalAs(UnmanagedType.LPStruct)]
             SECURITY_ATTRIBUTES lpSecurityAttributes,
             [MarshalAs(UnmanagedType.U4)]
             UInt32 dwCreationDisposition,
             [MarshalAs(UnmanagedType.U4)]
             UInt32 dwFlagsAndAttributes,
             [MarshalAs(UnmanagedType.U4)]
             UInt32 hTemplateFile);

            /// <summary>
            /// The control block and the data array are both passed by pointer. lpOverlapped is 0
            /// on a handle opened without overlapped flags, so each call blocks until the driver
            /// finishes; the worker threads keep that wait off the calling thread.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", CharSet = CharSet.Auto)]
            public static extern bool DeviceIoControl(
             [MarshalAs(UnmanagedType.U4)]
             UInt32 hDevice,
             [MarshalAs(UnmanagedType.U4)]
             UInt32 dwIoControlCode,
             [MarshalAs(UnmanagedType.LPStruct)]
             BULK_TRANSFER_CONTROL lpInBuffer,
             [MarshalAs(UnmanagedType.U4)]
             UInt32 nInBufferSize,
             [MarshalAs(UnmanagedType.LPArray)]
             byte[] lpOutBuffer,
             [MarshalAs(UnmanagedType.U4)]
             UInt32 nOutBufferSize,
             [MarshalAs(UnmanagedType.U4)]
             out Int32 lpBytesReturned,
             [MarshalAs(UnmanagedType.U4)]
             uint lpOverlapped);

            /// <summary>
            /// Releases a handle from CreateFile; CloseConnection does not check the result.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "CloseHandle", CharSet = CharSet.Auto)]
            public static extern bool CloseHandle(
             [MarshalAs(UnmanagedType.U4)]
             UInt32 hDevice);

            /// <summary>
            /// Packs an I/O control code the same way as the Windows CTL_CODE macro: the device
            /// type goes in bits 16 and up, access in bits 14-15, the function in bits 2-13 and the
            /// transfer method in bits 0-1.
            /// </summary>
            public static UInt32 CTL_CODE(UInt32 DeviceType, UInt32 Function,
            UInt32 Method, UInt32 Access)
            {
                return ((DeviceType << 16) | (Access << 14) | (Function << 2) | Method);
            }

            /// <summary>
            /// supposed to get device descriptor
            /// </summary>
            public static UInt32 IOCTL_Ezusb_GET_DEVICE_DESCRIPTOR()
            {
                // (0x22 << 16) | (0x801 << 2) | 0 = 0x222004, computed again on each call rather
                // than stored.
                return CTL_CODE(FILE_DEVICE_UNKNOWN, Ezusb_IOCTL_INDEX + 0x01,
                METHOD_BUFFERED, FILE_ANY_ACCESS);
            }

            /// <summary>
            /// Security attributes
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public class SECURITY_ATTRIBUTES
            {
                /// <summary>
                /// Sequential layout matching the Win32 SECURITY_ATTRIBUTES struct; the bool field
                /// marshals as a 4-byte Win32 BOOL by default.
                /// </summary>
                public UInt32 nLength;
                public IntPtr lpSecurityDescriptor;
                public bool bInheritHandle;
            }

            /// <summary>
            /// Contains a USB device description
            /// </summary>
            [StructLayout(LayoutKind.Explicit, Size = 18)]
            public class USBDEVICEDESCRIPTOR
            {
                /// <summary>
                /// Explicit 18-byte layout matching the standard USB device descriptor, with the
                /// two-byte fields at even offsets and no padding.
                /// </summary>
                [FieldOffset(0)]
                public byte bLength;
                [FieldOffset(1)]
                public byte bDescriptorType;
                [FieldOffset(2)]
                public UInt16 bcdUSB;
                [FieldOffset(4)]
                public byte bDeviceClass;
                [FieldOffset(5)]
                public byte bDeviceSubClass;
                [FieldOffset(6)]
                public byte bDeviceProtocol;
                [FieldOffset(7)]
                public byte bMaxPacketSize0;
                [FieldOffset(8)]
                public UInt16 idVendor;
                [FieldOffset(10)]
                public UInt16 idProduct;
                [FieldOffset(12)]
                public UInt16 bcdDevice;
                [FieldOffset(14)]
                public byte iManufacturer;
                [FieldOffset(15)]
                public byte iProduct;
                [FieldOffset(16)]
                public byte iSerialNumber;
                [FieldOffset(17)]
                public byte bNumConfigurations;
            }

            /// <summary>
            /// Describes a bulk transfer operation to be performed.
            /// </summary>
            [StructLayout(LayoutKind.Explicit, Size = 4)]
            public class BULK_TRANSFER_CONTROL
            {
                /// <summary>
                /// The pipe number is the only field, which makes the marshaled block 4 bytes, the
                /// size both worker threads pass as nInBufferSize.
                /// </summary>
                [FieldOffset(0)]
                public UInt32 pipeNum;
            }
        }
        #endregion
    }
}
