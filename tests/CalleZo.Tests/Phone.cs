using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>The server replacement, started once for the tests on a free loopback port.</summary>
    public sealed class ServerFixture : IDisposable
    {
        readonly Process server;
        public string Url { get; }

        public ServerFixture()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}/";
            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Phone.Built("Server")}\" --urls {Url.TrimEnd('/')}")
            { RedirectStandardOutput = true, RedirectStandardError = true })!;
            server.OutputDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            using var http = new HttpClient();
            for (int i = 0; i < 100; i++)
            {
                try { if (http.GetStringAsync(Url + "health").Result == "ok") return; } catch { }
                Thread.Sleep(100);
            }
            throw new InvalidOperationException("server did not start");
        }

        public void Dispose()
        {
            try { server.Kill(true); } catch { }
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>A phone with its own data folder, run with typed commands as a user would.</summary>
    public sealed class Phone
    {
        readonly ServerFixture server;
        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "callezo-phone-" + Guid.NewGuid().ToString("N"));

        public Phone(ServerFixture server) { this.server = server; }

        public static string Built(string project)
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "CalleZo.sln"))) dir = Path.GetDirectoryName(dir)!;
            var config = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
            return Path.Combine(dir, "stubs", project, "bin", config, "net10.0", project + ".dll");
        }

        /// <summary>Starts the app on the phone, types the commands and gives what the phone printed.</summary>
        public string Run(params string[] commands)
        {
            using var session = Start();
            return session.Do(commands);
        }

        /// <summary>Starts the app on the phone for commands typed a few at a time.</summary>
        public Session Start(string extraArgs = "") => new Session(this, extraArgs);

        /// <summary>Puts a small picture (or any file) into the phone's gallery and gives its path.</summary>
        public string AddToGallery(string name)
        {
            var folder = Path.Combine(DataDir, "gallery");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            // A 1x1 PNG; other file types get bytes that only stand for their content.
            File.WriteAllBytes(path, name.EndsWith(".png") ? Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==") : new byte[64]);
            return path;
        }

        public sealed class Session : IDisposable
        {
            readonly Process device;

            internal Session(Phone phone, string extraArgs)
            {
                var info = new ProcessStartInfo("dotnet", $"\"{Built("Device")}\" --data \"{phone.DataDir}\" {extraArgs}")
                { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
                info.Environment["CALLEZO_API_URL"] = phone.server.Url;
                device = Process.Start(info)!;
                device.BeginErrorReadLine();
            }

            /// <summary>Types the commands and gives what the phone printed until it has done them all.</summary>
            public string Do(params string[] commands)
            {
                foreach (var c in commands) device.StandardInput.WriteLine(c);
                device.StandardInput.WriteLine("wait 0");
                var output = new System.Text.StringBuilder();
                var reading = System.Threading.Tasks.Task.Run(() =>
                {
                    string line;
                    while ((line = device.StandardOutput.ReadLine()) != null && line != "> wait 0") output.AppendLine(line);
                });
                Assert.True(reading.Wait(60000), "the phone did not answer: " + output);
                return output.ToString();
            }

            public void Dispose()
            {
                device.StandardInput.WriteLine("quit");
                if (!device.WaitForExit(30000)) device.Kill(true);
                device.Dispose();
            }
        }
    }
}
