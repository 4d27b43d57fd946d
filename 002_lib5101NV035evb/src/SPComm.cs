/*
 * Wraps a serial port as the byte channel that frames are written to and read from, and raises
 * PropertyChanged when IsOpen changes. The port can be opened by name, or found through a WMI
 * query of serial ports whose Name contains the ID text. Every member that touches the port object
 * (avaliable, discardIn, discardOut, read, write) needs a successful open call first, because port
 * is null until then.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Management;
using System.Runtime.CompilerServices;

namespace lib5101NV035_evb
{
    public class SPComm : ICommunication, INotifyPropertyChanged
    {
        private const string ID = "Fenbevel USB RS-232 Emulation Driver";
        private object lockObj = new object();
        private SerialPort port;

        private bool isOpen;
        public bool IsOpen {
            get { return isOpen; }
            set { isOpen = value; notify(); }
        }

        public SPComm()
        {
            IsOpen = false;
        }

        /// <summary>
        /// Returns the DeviceID of the first listed port whose Name contains ID, or an empty string
        /// when none matches; open() treats that empty string as failure.
        /// </summary>
        private string detectName()
        {
            ManagementObjectCollection mbsList;
            using (ManagementObjectSearcher searcher =
            new ManagementObjectSearcher("Select * From Win32_SerialPort"))
            {
                mbsList = searcher.Get();
            }
            string res = "";
            foreach (ManagementObject mo in mbsList)
            {
                var pn = (string)mo.GetPropertyValue("DeviceID");
                var der = (string)mo.GetPropertyValue("Name");
                if (der.Contains(ID))
                {
                    res = pn;
                    break;
                }
            }
            mbsList.Dispose();
            return res;
        }

        /// <summary>
        /// Returns false only when Close throws, and then leaves IsOpen as it was; with no port or
        /// an already closed port it still sets IsOpen to false and returns true.
        /// </summary>
        public bool close()
        {
            if (port != null && port.IsOpen)
            {
                try
                {
                    port.Close();
                }
                catch (Exception e) { return false; }
            }
            IsOpen = false;
            return true;
        }
        public bool open(string _name)
        {
            // 115200 baud, 8 data bits, no parity, one stop bit. read() replaces this 100 ms
            // timeout on each call. A port opened before is closed first.
            port?.Close();
            port = new SerialPort(_name, 115200, Parity.None, 8, StopBits.One);
            port.ReadTimeout = 100;
            var res = false;
            try
            {
                port.Open();
                res = true;
            }
            catch (Exception) { }

            return res;
        }
        /// <summary>
        /// Only this overload updates IsOpen; open(string) reports success through its result
        /// alone.
        /// </summary>
        public bool open()
        {
            var name = detectName();
            if (name.Equals(""))
            {
                IsOpen = false;
                return false;
            }
            IsOpen = open(name);
            return IsOpen;
        }

        public int avaliable
        {
            get
            {
                return port.BytesToRead;
            }
        }

        public void discardIn()
        {
            port.DiscardInBuffer();
        }
        public void discardOut()
        {
            port.DiscardOutBuffer();
        }

        /// <summary>
        /// SerialPort.Read waits up to timeout milliseconds and returns as soon as some bytes
        /// arrive, possibly fewer than data.Length, or throws TimeoutException when nothing comes;
        /// Transaction.receive relies on that exception to find the end of a reply.
        /// </summary>
        public int read(byte[] data, int timeout)
        {
            port.ReadTimeout = timeout;
            return port.Read(data, 0, data.Length);
        }

        /// <summary>
        /// Exceptions are printed to the console and turned into false.
        /// </summary>
        public bool write(byte[] data)
        {
            try
            {
                port.Write(data, 0, data.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// ///////////////////////////////////////////// notify property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void notify([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
