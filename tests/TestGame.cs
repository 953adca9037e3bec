/*
 * Gives every test a fresh save folder, an en-US culture, an online social state and captured
 * console output, and points the game's time server at a local HTTP listener whose reported time
 * is shifted by ServerOffset. Dispose restores the console and resets Host. Tests run one at a
 * time because all of this state is static.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test: its own save folder, a local time server whose clock can be set off, and what
    /// the stand-ins print.
    /// </summary>
    public abstract class TestGame : IDisposable
    {
        /// <summary>
        /// All tests share this listener, which starts once when the class is first used. Port 0
        /// lets the system pick a free port, and the constructor reads that port.
        /// </summary>
        private static readonly TcpListener Server = StartServer();
        private readonly StringWriter _output = new StringWriter();
        private readonly TextWriter _console = Console.Out;

        protected TestGame()
        {
            ServerOffset = TimeSpan.Zero;
            // A new folder for each test keeps saved profiles from carrying over between tests.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
            GameSettings.TimeServer = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)Server.LocalEndpoint).Port);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Social.Online = true;
            Console.SetOut(_output);
        }

        /// <summary>
        /// How far the time server's clock is from this machine's.
        /// </summary>
        protected static TimeSpan ServerOffset { get; set; }

        protected string Output
        {
            get { return _output.ToString(); }
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            Host.Reset();
        }

        private static TcpListener StartServer()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            // The thread runs in the background, so it never keeps the test process alive.
            new Thread(() =>
            {
                while (true)
                {
                    using (var client = server.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        // The request is read once and ignored. Every client gets the same empty
                        // 200 reply, whose Date header holds the current UTC time plus
                        // ServerOffset in RFC 1123 form, and then the connection closes.
                        stream.Read(new byte[4096], 0, 4096);
                        var answer = string.Format("HTTP/1.1 200 OK\r\nDate: {0:R}\r\nContent-Length: 0\r\nConnection: close\r\n\r\n", DateTime.UtcNow + ServerOffset);
                        stream.Write(Encoding.ASCII.GetBytes(answer));
                    }
                }
            }) { IsBackground = true }.Start();
            return server;
        }
    }
}
