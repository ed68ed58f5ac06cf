// Stands in for the heat source (a dry-well or bath) that LANTAFEN.TempControllers drives: the
// device itself. It listens on a TCP port of this machine and answers the ASCII commands of
// AsciiTempControlService ("001:PV?" -> "001:F:PV?:23.000\r"); its temperature moves toward the
// target at Rate degrees Celsius per second, or back toward Ambient when not controlling. The
// probes of the measurement stand-in sit in it: it sets LANTAFEN.Module.SimulatedSource.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LANTAFEN.Module;

namespace Stubs.TempControllers
{
    public class VirtualBath : IDisposable
    {
        private readonly object locker = new object();
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private Timer timer;
        private DateTime last;
        private double temperature;
        private double target;
        private bool controlling = false;

        /// <summary>
        /// Degrees Celsius per second.
        /// </summary>
        public double Rate { get; set; }
        public double Ambient { get; set; }
        public string SN { get; set; }

        /// <summary>
        /// port 0 takes a free port (see Port).
        /// </summary>
        public VirtualBath(int port, double rate)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            Rate = rate;
            Ambient = 23.0;
            SN = "VB-0001";
            temperature = Ambient;
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public double Temperature
        {
            get { lock (locker) return temperature; }
        }

        public void Start()
        {
            listener.Start();
            last = DateTime.UtcNow;
            timer = new Timer(x => Advance(), null, 0, 100);
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Advance()
        {
            lock (locker)
            {
                DateTime now = DateTime.UtcNow;
                double step = Rate * (now - last).TotalSeconds;
                last = now;
                double goal = controlling ? target : Ambient;
                if (Math.Abs(goal - temperature) <= step) temperature = goal;
                else temperature += Math.Sign(goal - temperature) * step;
                SimulatedSource.Temperature = temperature;
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        /// <summary>
        /// Reads "<address>:<command>" ended by NUL, CR or LF and answers each.
        /// </summary>
        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StringBuilder line = new StringBuilder();
                int b;
                while ((b = stream.ReadByte()) >= 0)
                {
                    if (b != 0 && b != '\r' && b != '\n')
                    {
                        line.Append((char)b);
                        continue;
                    }
                    if (line.Length == 0) continue;
                    string request = line.ToString();
                    line.Length = 0;
                    int colon = request.IndexOf(':');
                    string address = colon < 0 ? "001" : request.Substring(0, colon);
                    string command = request.Substring(colon + 1);
                    string data = Answer(command);
                    string reply = string.Format("{0}:{1}:{2}:{3}\r", address, data != null ? "F" : "E", command, data);
                    byte[] bytes = Encoding.ASCII.GetBytes(reply);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception)
            {
                // The link was closed.
            }
            lock (clients) clients.Remove(client);
            client.Close();
        }

        private string Answer(string command)
        {
            string[] parts = command.Split(' ');
            double value;
            switch (parts[0])
            {
                case "IDN?":
                    return "VirtualBath," + SN;
                case "PV?":
                    return Temperature.ToString("0.000", CultureInfo.InvariantCulture);
                case "SP":
                    if (parts.Length < 2 || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return null;
                    lock (locker)
                    {
                        target = value;
                        controlling = true;
                    }
                    return "OK";
                case "CTRL":
                    lock (locker) controlling = parts.Length > 1 && parts[1] == "1";
                    return "OK";
            }
            return null;
        }

        public void Dispose()
        {
            listener.Stop();
            if (timer != null) timer.Dispose();
            lock (clients)
            {
                foreach (TcpClient client in clients) client.Close();
                clients.Clear();
            }
        }
    }
}
