// Stand-in for the engine connection library SBE2ConnectionWrapper (class SBE2Connection) that the
// program links against: a TCP client of the stand-in engine in stubs/Engine, speaking its text
// line protocol (see stubs/Engine/Engine.cs).
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace SBE2ConnectionWrapper
{
    public class SBE2Connection
    {
        public delegate void DataCallbackEventHandler(int DeviceID, IntPtr pData, uint Length, DateTime absTime);
        public delegate void DeviceListChangeEventHandler(string DeviceListStr);

        public event DataCallbackEventHandler DataCallbackEvent;
        public event DeviceListChangeEventHandler DeviceListChangeEvent;

        // Device list changes are posted here, so they reach the creating thread after the call
        // that is running there (e.g. Connect) has returned.
        private readonly SynchronizationContext context;
        private TcpClient client;
        private StreamWriter writer;
        private string engineVersion;
        private volatile bool connected;

        public SBE2Connection(bool raiseOnCreatingThread)
        {
            if (raiseOnCreatingThread)
            {
                context = SynchronizationContext.Current;
            }
        }

        public int MaxDevices { get { return 32; } }

        public bool Connect(string host, int port, string clientName)
        {
            Disconnect();
            TcpClient c = new TcpClient();
            try
            {
                c.Connect(host, port);
                c.ReceiveTimeout = 5000;
                StreamReader reader = new StreamReader(c.GetStream(), Encoding.ASCII);
                StreamWriter w = new StreamWriter(c.GetStream(), Encoding.ASCII);
                w.NewLine = "\n";
                w.AutoFlush = true;
                w.WriteLine("HELLO " + clientName);
                string line = reader.ReadLine();
                if (line == null || !line.StartsWith("VERSION "))
                {
                    c.Close();
                    return false;
                }
                c.ReceiveTimeout = 0;
                engineVersion = line.Substring(8);
                client = c;
                writer = w;
                connected = true;
                Thread thread = new Thread(() => Read(c, reader));
                thread.IsBackground = true;
                thread.Start();
                return true;
            }
            catch (Exception e)
            {
                if (e is SocketException || e is IOException || e is ArgumentOutOfRangeException)
                {
                    c.Close();
                    return false;
                }
                throw;
            }
        }

        public string GetEngineVersion()
        {
            return engineVersion;
        }

        public void Disconnect()
        {
            connected = false;
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        public bool IsConnected()
        {
            return connected;
        }

        public void ConnectToDevice(string deviceName)
        {
            Write("OPEN " + deviceName);
        }

        public void DisconnectFromDevice(int deviceId)
        {
            Write("CLOSE " + deviceId);
        }

        public void SendDataToDevice(int deviceId, string hexData)
        {
            Write("SEND " + deviceId + " " + hexData);
        }

        private void Write(string line)
        {
            StreamWriter w = writer;
            if (!connected || w == null)
            {
                return;
            }
            lock (w)
            {
                try
                {
                    w.WriteLine(line);
                }
                catch (IOException)
                {
                    connected = false;
                }
                catch (ObjectDisposedException)
                {
                    connected = false;
                }
            }
        }

        // Runs on a worker thread for the life of one connection: "DEVICES name,id,..." raises
        // DeviceListChangeEvent, "DATA id hex..." raises DataCallbackEvent with the bytes pinned.
        private void Read(TcpClient c, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("DEVICES"))
                    {
                        string list = line.Length > 8 ? line.Substring(8) : "";
                        if (context != null)
                        {
                            context.Post(s => RaiseDeviceList(c, list), null);
                        }
                        else
                        {
                            RaiseDeviceList(c, list);
                        }
                    }
                    else if (line.StartsWith("DATA "))
                    {
                        string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        byte[] data = new byte[parts.Length - 2];
                        for (int i = 0; i < data.Length; i++)
                        {
                            data[i] = Convert.ToByte(parts[i + 2], 16);
                        }
                        DataCallbackEventHandler handler = DataCallbackEvent;
                        if (handler != null && client == c)
                        {
                            GCHandle pin = GCHandle.Alloc(data, GCHandleType.Pinned);
                            try
                            {
                                handler(int.Parse(parts[1]), pin.AddrOfPinnedObject(), (uint)data.Length, DateTime.Now);
                            }
                            finally
                            {
                                pin.Free();
                            }
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            if (client == c)
            {
                connected = false;
            }
        }

        private void RaiseDeviceList(TcpClient c, string list)
        {
            DeviceListChangeEventHandler handler = DeviceListChangeEvent;
            if (handler != null && client == c)
            {
                handler(list);
            }
        }
    }
}
