// Stand-in for the GalteMex Engine 2 server and the bus interface devices it owns. It listens on
// 127.0.0.1 only and speaks this project's own text line protocol with the SBE2Connection
// stand-in (stubs/SBE2ConnectionWrapper):
//   client: HELLO <client name> | OPEN <device name> | CLOSE <device id> | SEND <device id> <hex...>
//   engine: VERSION <engine version> | DEVICES <name>,<id>,<name>,<id>... | DATA <device id> <hex...>
// All devices sit on one bus: a frame sent to one device is received by every other open device
// (Tx bit clear) and, while that device's echo is on (08 88 on, 08 89 off), comes back to it with
// the Tx bit set. While timestamps are on (08 87 on, 08 86 off) each frame
// ends with the device's 16-bit millisecond counter, big-endian, and header bit 0 set; frames of
// bus types with a completion code get a 00 code before it. 08 92 is answered with 08 92 and the
// firmware version in ASCII, 08 80 resets the device (timestamps and echo on, as at start, like
// the program's menu); other 08 commands are answered with themselves.
// Start: mono Engine.exe [port] [-f frames.txt] [device name...]  (default 8000, FTDI1 and COM3).
// The frames file holds one spaced hex frame a line (lines starting with ';' are skipped); they
// are played to the open devices one a second, over and over, read again each round.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIn
{
    public class Engine
    {
        public const string Version = "GalteMex Engine 2 stand-in 1.0";
        public const string FirmwareVersion = "V1.0";
        public static readonly string[] DefaultDevices = { "FTDI1", "COM3" };

        // Bus types (header & 0xF8) whose frames carry a completion code.
        private static readonly byte[] CompletionCodeBuses = { 0x38, 0x50, 0x58, 0x60, 0x68, 0x88, 0x90, 0x98, 0xB8, 0xC0, 0xC8 };

        private class Device
        {
            public string Name;
            public bool TimeStamps = true;
            public bool Echo = true;
        }

        private class Session
        {
            public StreamWriter Writer;
            public HashSet<int> Open = new HashSet<int>();
        }

        private readonly TcpListener listener;
        private readonly List<Device> devices = new List<Device>();
        // Guards all engine state and every write to a client.
        private readonly List<Session> sessions = new List<Session>();
        private readonly Stopwatch clock = Stopwatch.StartNew();

        public Engine(int port, params string[] names)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            foreach (string name in names)
            {
                devices.Add(new Device { Name = name });
            }
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            Run(Accept);
        }

        public static void Main(string[] args)
        {
            int port = 8000;
            string frames = null;
            List<string> names = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                int number;
                if (args[i] == "-f" && i + 1 < args.Length)
                {
                    frames = args[++i];
                }
                else if (int.TryParse(args[i], out number))
                {
                    port = number;
                }
                else
                {
                    names.Add(args[i]);
                }
            }
            Engine engine = new Engine(port, names.Count > 0 ? names.ToArray() : DefaultDevices);
            engine.Start();
            Console.WriteLine("Engine stand-in on 127.0.0.1:" + engine.Port + ", devices: " +
                string.Join(", ", engine.devices.Select(d => d.Name)));
            if (frames != null)
            {
                engine.PlayFile(frames);
            }
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// A frame from elsewhere on the bus: every open device receives it.
        /// </summary>
        public void Play(byte[] frame)
        {
            lock (sessions)
            {
                for (int i = 0; i < devices.Count; i++)
                {
                    Deliver(i, frame, 0);
                }
            }
        }

        private void PlayFile(string path)
        {
            while (true)
            {
                string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
                foreach (string line in lines)
                {
                    byte[] frame = ParseHex(line);
                    if (!line.StartsWith(";") && frame != null && frame.Length > 1)
                    {
                        Play(frame);
                        Thread.Sleep(1000);
                    }
                }
                Thread.Sleep(1000);
            }
        }

        private static void Run(ThreadStart start)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            Session session = new Session();
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
            session.Writer = new StreamWriter(client.GetStream(), Encoding.ASCII);
            session.Writer.NewLine = "\n";
            session.Writer.AutoFlush = true;
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (sessions)
                    {
                        Handle(session, line);
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (sessions)
            {
                sessions.Remove(session);
            }
            client.Close();
        }

        private void Handle(Session session, string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1);
            int id;
            if (command == "HELLO")
            {
                sessions.Add(session);
                Write(session, "VERSION " + Version);
                Write(session, "DEVICES " + string.Join(",", devices.Select((d, i) => d.Name + "," + i)));
            }
            else if (command == "OPEN")
            {
                id = devices.FindIndex(d => d.Name == rest);
                if (id >= 0)
                {
                    session.Open.Add(id);
                }
            }
            else if (command == "CLOSE" && int.TryParse(rest, out id))
            {
                session.Open.Remove(id);
            }
            else if (command == "SEND")
            {
                string[] parts = rest.Split(new char[] { ' ' }, 2);
                byte[] frame = ParseHex(parts.Length > 1 ? parts[1] : "");
                if (int.TryParse(parts[0], out id) && id >= 0 && id < devices.Count && frame != null && frame.Length > 0)
                {
                    Transmit(id, frame);
                }
            }
        }

        // A frame or command that the client sends to device id.
        private void Transmit(int id, byte[] frame)
        {
            Device device = devices[id];
            if (frame[0] == 0x08 && frame.Length > 1)
            {
                switch (frame[1])
                {
                    case 0x80:
                        device.TimeStamps = true;
                        device.Echo = true;
                        break;
                    case 0x86:
                        device.TimeStamps = false;
                        break;
                    case 0x87:
                        device.TimeStamps = true;
                        break;
                    case 0x88:
                        device.Echo = true;
                        break;
                    case 0x89:
                        device.Echo = false;
                        break;
                    case 0x92:
                        frame = new byte[] { 0x08, 0x92 }.Concat(Encoding.ASCII.GetBytes(FirmwareVersion)).ToArray();
                        break;
                }
                Send(id, frame);
                return;
            }
            for (int i = 0; i < devices.Count; i++)
            {
                if (i != id)
                {
                    Deliver(i, frame, 0);
                }
                else if (device.Echo)
                {
                    Deliver(i, frame, 0x02);
                }
            }
        }

        // Device i receives a bus frame: it sets the Tx bit as given, adds the completion code and,
        // while its timestamps are on, the millisecond counter.
        private void Deliver(int i, byte[] frame, byte tx)
        {
            List<byte> bytes = new List<byte>(frame);
            byte header = (byte)((frame[0] & 0xFC) | tx);
            if (CompletionCodeBuses.Contains((byte)(header & 0xF8)) && (header & 0x04) == 0)
            {
                bytes.Add(0x00);
            }
            if (devices[i].TimeStamps)
            {
                header |= 0x01;
                ushort ms = (ushort)clock.ElapsedMilliseconds;
                bytes.Add((byte)(ms >> 8));
                bytes.Add((byte)ms);
            }
            bytes[0] = header;
            Send(i, bytes);
        }

        private void Send(int id, IEnumerable<byte> bytes)
        {
            string line = "DATA " + id + " " + string.Join(" ", bytes.Select(b => b.ToString("X2")));
            foreach (Session session in sessions.Where(s => s.Open.Contains(id)))
            {
                Write(session, line);
            }
        }

        private static void Write(Session session, string line)
        {
            try
            {
                session.Writer.WriteLine(line);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static byte[] ParseHex(string text)
        {
            string hex = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
            if (hex.Length % 2 != 0 || !hex.All(Uri.IsHexDigit))
            {
                return null;
            }
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
