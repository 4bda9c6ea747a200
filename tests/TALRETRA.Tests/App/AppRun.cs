/*
 * Runs the test server and the app as separate dotnet processes, so tests drive the app through
 * its standard input and then check what it printed and what the server logged. The fixture starts
 * the server once and waits to learn its port. Each Run then starts a fresh app process that is
 * pointed at that server, with its state kept under the fixture's temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace TALRETRA.Tests.App
{
    /// <summary>The stand-in server, started once for the tests of a collection, on a free port of 127.0.0.1.</summary>
    public class ServerFixture : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _log = new StringBuilder();

        public ServerFixture() : this(new string[0])
        {
        }

        /// <summary>
        /// Port 0 leaves the choice of port to the server, which reports it on standard output; the
        /// options are appended after the fixture's own arguments.
        /// </summary>
        protected ServerFixture(params string[] options)
        {
            Folder = Directory.CreateTempSubdirectory("talretra-").FullName;
            CertificateFile = Path.Combine(Folder, "server.pem");
            _process = Start("Server.dll", new[] { "--port", "0", "--cert-out", CertificateFile }.Concat(options), null);
            var listening = new ManualResetEventSlim();
            _process.OutputDataReceived += (_, e) =>
            {
                lock (_log) _log.AppendLine(e.Data);
                if (e.Data?.StartsWith("listening https://127.0.0.1:") == true)
                {
                    Port = int.Parse(e.Data.Split(':').Last());
                    listening.Set();
                }
            };
            _process.ErrorDataReceived += (_, e) => { lock (_log) _log.AppendLine(e.Data); };
            // Reading starts only after both handlers are attached, so no early line is lost.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            Assert.True(listening.Wait(TimeSpan.FromSeconds(60)), "the server did not start: " + Log);
        }

        public string Folder { get; }

        public string CertificateFile { get; }

        public int Port { get; private set; }

        /// <summary>What the server logged: one line a request.</summary>
        public string Log { get { lock (_log) return _log.ToString(); } }

        /// <summary>Runs Drone Assist on the host runner with these commands and gives all it printed.</summary>
        public string RunApp(string state, params string[] commands) => Run("Host.dll", "nats", state, commands);

        public string RunGuardian(string state, params string[] commands) => Run("Host.dll", "guardian", state, commands);

        /// <summary>Runs Drone Assist with the tests' own settings object (tests/TALRETRA.TestApp): product check and drone registration on.</summary>
        public string RunWithTestSettings(string state, params string[] commands) => Run("TALRETRA.TestApp.dll", "nats", state, commands);

        /// <summary>
        /// Both outputs are drained asynchronously before any command is written, so a child that
        /// fills a pipe cannot stall while commands are sent. Closing input after quit ends the
        /// commands. After 240 seconds the whole process tree is killed. The result is all of
        /// standard output followed by all of standard error, not interleaved.
        /// </summary>
        private string Run(string dll, string app, string state, string[] commands)
        {
            var process = Start(dll, new[] { "--app", app, "--state", Path.Combine(Folder, state) }, this);
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            foreach (var command in commands.Append("quit"))
                process.StandardInput.WriteLine(command);
            process.StandardInput.Close();
            if (!process.WaitForExit(240_000))
                process.Kill(true);
            return output.Result + errors.Result;
        }

        public virtual void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill(true);
        }

        /// <summary>
        /// Input is UTF-8 without a byte order mark, so the first command reaches the app
        /// unprefixed. Only app runs get the server's certificate file and address; the port must
        /// already be known, which the constructor's wait ensures.
        /// </summary>
        private static Process Start(string dll, System.Collections.Generic.IEnumerable<string> args, ServerFixture server)
        {
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                StandardInputEncoding = new UTF8Encoding(false),
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, dll));
            foreach (var arg in args)
                info.ArgumentList.Add(arg);
            if (server != null)
            {
                info.Environment["SSL_CERT_FILE"] = server.CertificateFile;
                info.Environment["GUARDIAN_SERVER"] = "127.0.0.1:" + server.Port;
            }
            return Process.Start(info);
        }
    }
}
