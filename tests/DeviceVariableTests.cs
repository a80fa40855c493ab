/*
 * Runs the OmegaEye controller against the device program over real HTTP on the loopback address.
 * DeviceFixture writes a device file to a temporary path, starts OmegaEyeDevice.exe under mono on
 * a free port and waits for its first output line. xUnit builds that fixture once for the class
 * and disposes it after the last test. Each test connects a new controller to that port, reads one
 * variable and either compares it with the file's values or checks the HResult through
 * OmegaEyeControllerTests.AssertError. The last two tests use their own ports: one accepts
 * connections but never answers, and on the other nothing listens.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Tests
{
    /// <summary>
    /// 試験用の装置ファイルで起動した OmegaEye 装置の代替
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        private readonly string file = Path.GetTempFileName();
        private readonly Process process;

        public DeviceFixture()
        {
            // Single quotes keep the JSON readable inside the C# string and are turned into double
            // quotes before writing. Only setting 3 exists, so any other SettingId makes the
            // device answer 404.
            File.WriteAllText(file, "{'version': '9.8.7', 'name': 'TEST-EYE', 'state': 'IDLE (ready)', 'settings': {'3': {'results': [1.5, 'NG', 2, 'OK'], 'data': ['a', 'b']}}}".Replace('\'', '"'));
            Port = DeviceVariableTests.FreePort();
            process = MonoProcess.Start("OmegaEyeDevice.exe", $"{Port} \"{file}\"");
            // The device prints this line only after its listener has started, so reading it
            // blocks until requests can be served.
            process.StandardOutput.ReadLine();
        }

        public int Port { get; }

        public void Dispose()
        {
            // Closing standard input ends the device's read loop and returns from its Main; its
            // serving thread is a background thread, so it does not keep the process alive.
            process.StandardInput.Close();
            process.WaitForExit();
            File.Delete(file);
        }
    }

    public class DeviceVariableTests : IClassFixture<DeviceFixture>
    {
        private readonly DeviceFixture device;

        public DeviceVariableTests(DeviceFixture device)
        {
            this.device = device;
        }

        /// <summary>
        /// Binding to port 0 lets the operating system pick an unused port; stopping the listener
        /// frees it again, so right after this call nothing listens on it until something binds it.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static OmegaEyeController Connect(int port, string option = "")
        {
            var controller = new OmegaEyeController();
            // The extra option is appended as is, so it has to start with a comma, as in
            // ",Timeout=200".
            controller.Connect("test", $"Uri=http://127.0.0.1:{port}/" + option);
            return controller;
        }

        [Fact]
        public void StatusIsTheStateTextAsSent()
        {
            // The state text comes back unchanged, spaces and parentheses included.
            Assert.Equal("IDLE (ready)", Connect(device.Port).AddVariable("@STATUS", "").Value);
        }

        [Fact]
        public void SystemInfoIsVersionAndName()
        {
            // The value is a two-element array, version first, then name.
            Assert.Equal(new[] { "9.8.7", "TEST-EYE" }, Connect(device.Port).AddVariable("@SYSTEM_INFO", "").Value);
        }

        [Fact]
        public void ResultsAreTheNewestCountOfTheSetting()
        {
            // The file lists results newest first as 1.5, "NG", 2, "OK"; Count=2 takes the first
            // two, and the numeric and string results keep their types.
            Assert.Equal(new object[] { 1.5, "NG" }, Connect(device.Port).AddVariable("RESULTS", "SettingId=3,Count=2").Value);
        }

        [Fact]
        public void LastResultIsTheDataOfTheSetting()
        {
            // LAST_RESULT returns the setting's data array, here "a" and "b".
            Assert.Equal(new[] { "a", "b" }, Connect(device.Port).AddVariable("LAST_RESULT", "SettingId=3").Value);
        }

        [Fact]
        public void SettingTheDeviceLacksIsItsHttpStatus()
        {
            var variable = Connect(device.Port).AddVariable("RESULTS", "SettingId=4");
            // Setting 4 is not in the file, so the device answers 404, and the expected HResult is
            // DeviceError combined bitwise with that status.
            OmegaEyeControllerTests.AssertError(ProviderErrorCode.DeviceError | (ProviderErrorCode)404, () => _ = variable.Value);
        }

        [Fact]
        public void DisconnectReleasesTheConnection()
        {
            var controller = Connect(device.Port);
            var variable = controller.AddVariable("@SYSTEM_INFO", "");
            // Reading once first shows that the connection worked before Disconnect.
            Assert.NotNull(variable.Value);

            controller.Disconnect();
            // The variable was created before Disconnect; reading it afterwards gives
            // CommunicationError.
            OmegaEyeControllerTests.AssertError(ProviderErrorCode.CommunicationError, () => _ = variable.Value);
        }

        [Fact]
        public void PeerThatNeverAnswersTimesOut()
        {
            // A started TcpListener lets connections complete without any AcceptTcpClient call, so
            // the request is sent but never answered.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // Timeout=200 keeps the wait short, and the expected code is TimeoutError rather
                // than CommunicationError.
                var variable = Connect(((IPEndPoint)listener.LocalEndpoint).Port, ",Timeout=200").AddVariable("@STATUS", "");
                OmegaEyeControllerTests.AssertError(ProviderErrorCode.TimeoutError, () => _ = variable.Value);
            }
            finally
            {
                // Stopping in finally frees the port even when the assertion fails.
                listener.Stop();
            }
        }

        [Fact]
        public void NothingListeningIsCommunicationError()
        {
            // FreePort has just released this port, so the connection is refused and the read
            // gives CommunicationError.
            var variable = Connect(FreePort()).AddVariable("LAST_RESULT", "SettingId=3");
            OmegaEyeControllerTests.AssertError(ProviderErrorCode.CommunicationError, () => _ = variable.Value);
        }
    }
}
