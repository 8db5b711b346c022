using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using DALTELIX.SMM;
using EisServer;
using NUnit.Framework;

namespace MMC.SMM.Tests
{
    /// <summary>
    /// Starts the EIS services stand-in as its own process, as the start command does, on the
    /// port of the snap-in's own configuration, for all tests. (Hosted in the test process, Mono's
    /// WCF client and server there stall now and then.)
    /// </summary>
    [SetUpFixture]
    public class Setup
    {
        public static int Port;
        private static Process server;
        private static readonly List<string> serverOutput = new List<string>();

        [OneTimeSetUp]
        public void StartServer()
        {
            // Under Mono a synchronous WCF call made on a thread with the Windows Forms
            // synchronization context can wait for a continuation posted to that same thread; the
            // console stand-in turns the context off the same way.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            Port = int.Parse(Common.Util.GetConfigSetting("ServiceEndpointPort", UtilSMM.DllPath, UtilSMM.DllFile));
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(UtilSMM.DllPath, "EisServer.exe") + "\" " + Port);
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            server.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
            {
                lock (serverOutput)
                    if (e.Data != null) serverOutput.Add(e.Data);
            };
            server.BeginOutputReadLine();
            for (int i = 0; i < 300 && ServerSaid("EIS stand-in on") == 0; i++)
                Thread.Sleep(100);
            Assert.That(ServerSaid("EIS stand-in on"), Is.EqualTo(1), "the EIS stand-in did not start");
        }

        [OneTimeTearDown]
        public void StopServer()
        {
            server.StandardInput.WriteLine();
            if (!server.WaitForExit(10000))
                server.Kill();
        }

        /// <summary>
        /// How many lines the server printed that contain text.
        /// </summary>
        public static int ServerSaid(string text)
        {
            lock (serverOutput)
                return serverOutput.FindAll(delegate(string line) { return line.Contains(text); }).Count;
        }

        /// <summary>
        /// An identifier no test used before.
        /// </summary>
        public static string NewId(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Does work through a client of the server's service metadata management of its own, as
        /// another administrator would.
        /// </summary>
        public static void AsOtherAdministrator(Action<MinoTia.EIS.IServiceMetadataManagement> work)
        {
            ChannelFactory<MinoTia.EIS.IServiceMetadataManagement> factory = new ChannelFactory<MinoTia.EIS.IServiceMetadataManagement>(EisHost.Binding(), "http://localhost:" + Port + "/ServiceMetadataManagement/win");
            try
            {
                work(factory.CreateChannel());
            }
            finally
            {
                factory.Close();
            }
        }
    }
}
