/* Stand-in for the clock servers the game asks for the time: answers any HTTP request (origin or absolute form, as a proxy
   sees it) with 200 and the current UTC time as year:month:day:hour:minute:second, then closes the connection.
   Usage: ClockServer [PORT=8642] */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ClockServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8642;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on " + port);
            Serve(listener, () => DateTime.UtcNow, CancellationToken.None);
        }

        /* Serves on an already started listener until the token is cancelled. */
        internal static void Serve(TcpListener listener, Func<DateTime> now, CancellationToken cancellation)
        {
            while (!cancellation.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClientAsync(cancellation).AsTask().GetAwaiter().GetResult();
                }
                catch (Exception e) when (e is OperationCanceledException || e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                using (client)
                {
                    try
                    {
                        Answer(client.GetStream(), now());
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private static void Answer(NetworkStream stream, DateTime time)
        {
            stream.ReadTimeout = 5000;
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string line = reader.ReadLine();
            while (!string.IsNullOrEmpty(line))
            {
                line = reader.ReadLine();
            }
            string body = time.Year + ":" + time.Month + ":" + time.Day + ":" + time.Hour + ":" + time.Minute + ":" + time.Second + "\n";
            string head = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            byte[] bytes = Encoding.ASCII.GetBytes(head + body);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
