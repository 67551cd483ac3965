// Stand-in for the engine connection library that the program links against. Not written yet:
// it never connects.
using System;

namespace SBE2ConnectionWrapper
{
    public class SBE2Connection
    {
        public delegate void DataCallbackEventHandler(int DeviceID, IntPtr pData, uint Length, DateTime absTime);
        public delegate void DeviceListChangeEventHandler(string DeviceListStr);

        public event DataCallbackEventHandler DataCallbackEvent;
        public event DeviceListChangeEventHandler DeviceListChangeEvent;

        public SBE2Connection(bool raiseOnCreatingThread) { }

        public int MaxDevices { get { return 32; } }

        public bool Connect(string host, int port, string clientName) { return false; }
        public string GetEngineVersion() { throw new NotImplementedException(); }
        public void Disconnect() { }
        public bool IsConnected() { return false; }
        public void ConnectToDevice(string deviceName) { throw new NotImplementedException(); }
        public void DisconnectFromDevice(int deviceId) { throw new NotImplementedException(); }
        public void SendDataToDevice(int deviceId, string hexData) { throw new NotImplementedException(); }
    }
}
