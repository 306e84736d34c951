/*
 * Checks Shared.CheckUpdateSW against a small HTTP server the test runs on this machine. The
 * constructor starts it on a free port, points the ping and update addresses of the user settings
 * at it, sets the program version and swaps in a CommonUse that collects alerts and agrees to
 * every prompt; Dispose stops the server and puts the shared values back. Every requested path is
 * recorded, so a test can check which files the update check asked for and in what order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// Check update (Shared.CheckUpdateSW) against the update server of the user settings: a
    /// listener on this machine serving the files it holds (404 for the rest).
    /// </summary>
    [Collection("Dispaccio")]
    public class NextcloudTests : IDisposable
    {
        /// <summary>
        /// Answers the battery check and every confirmation with true, so the update runs without a
        /// user, and keeps the alert texts.
        /// </summary>
        private class AvvisiCommonUse : CommonUse
        {
            public readonly List<string> Avvisi = new List<string>();

            public override void AlertMSGShow(string text, bool closeButton)
            {
                Avvisi.Add(text);
            }

            public override bool CheckBatteryForUpdate()
            {
                return true;
            }

            public override bool RequestConfirmMSGShow(string text, int btnType)
            {
                return true;
            }
        }

        private readonly Dispaccio d = Dispaccio.Instance;
        private readonly string cartella = Path.Combine(Path.GetTempPath(), "SeltefenUpdate_" + Guid.NewGuid().ToString("N"));
        private readonly AvvisiCommonUse commonUse = new AvvisiCommonUse();
        /// <summary>
        /// Field initializers run before the constructor, so these hold the shared folders,
        /// CommonUse, settings and version before the constructor changes them.
        /// </summary>
        private readonly Folders folders = Dispaccio.Instance.Folders;
        private readonly CommonUse commonUsePrima = Dispaccio.Instance.CommonUseIntance;
        private readonly UserProfileSettings prima = Dispaccio.Instance.UserProfileSettingsInUse;
        private readonly string semVer = Dispaccio.Instance.VersionSW.SemVer, commitDate = Dispaccio.Instance.VersionSW.CommitDate;
        private readonly HttpListener server = new HttpListener();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly List<string> richieste = new List<string>();
        /// <summary>
        /// The release list is named from the distribution code in use; the tests expect the update
        /// check to ask for exactly this name.
        /// </summary>
        private readonly string releaseList = Dispaccio.Instance.DistributionInUse.CodDistribution + "_ReleaseList_SW0.ini";

        public NextcloudTests()
        {
            // Binding to port 0 lets the system pick a free port; the probe is stopped so the HTTP
            // listener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext c = server.GetContext();
                    // Each request is answered from files by its path without the leading slash:
                    // 200 with the bytes when present, 404 otherwise.
                    string name = c.Request.Url.AbsolutePath.TrimStart('/');
                    richieste.Add(name);
                    c.Response.StatusCode = files.ContainsKey(name) ? 200 : 404;
                    if (files.ContainsKey(name))
                    {
                        c.Response.OutputStream.Write(files[name], 0, files[name].Length);
                    }
                    c.Response.Close();
                }
            });
            Directory.CreateDirectory(cartella);
            d.Folders = new Folders(cartella);
            d.CommonUseIntance = commonUse;
            // The ping and the update server are this machine; the errors are shown (FeedbackSWUpdate 2).
            d.UserProfileSettingsInUse = new UserProfileSettings { PingAddress = "127.0.0.1", UpdateServerAddress = "http://127.0.0.1:" + port + "/", FeedbackSWUpdate = 2 };
            // The program's version, as StartScreen sets it.
            d.VersionSW.SemVer = "1.0.0";
            // Version 1.0.0 is below the 1.0.1 the first test lists, so that release counts as
            // newer.
            d.VersionSW.CommitDate = "2026-08-01";
        }

        public void Dispose()
        {
            // Closing the listener ends IsListening and with it the serving loop.
            server.Close();
            d.Folders = folders;
            d.CommonUseIntance = commonUsePrima;
            d.UserProfileSettingsInUse = prima;
            d.VersionSW.SemVer = semVer;
            d.VersionSW.CommitDate = commitDate;
            Directory.Delete(cartella, true);
        }

        [Fact]
        public void CheckUpdateFindsANewerVersionInTheReleaseListAndDownloadsItsSetup()
        {
            byte[] setup = Encoding.ASCII.GetBytes("setup 1.0.1");
            // The sha256 value is the hex SHA-256 of the setup bytes, so the download passes the
            // hash check.
            files[releaseList] = Encoding.ASCII.GetBytes("[latest]\r\nversion=1.0.1\r\n[1.0.1]\r\nfileName=Setup_1.0.1.exe\r\nsha256="
                + Convert.ToHexString(SHA256.HashData(setup)) + "\r\ndate=2026-09-01\r\n");
            files["Setup_1.0.1.exe"] = setup;

            new Shared().CheckUpdateSW(true);

            // Exactly two requests: the release list first, then the setup it names.
            Assert.Equal(new[] { releaseList, "Setup_1.0.1.exe" }, richieste);
            // The setup passed the hash check and stays; the release list is gone.
            Assert.Equal(setup, File.ReadAllBytes(Path.Combine(d.Folders.FolderDownload, "Setup_1.0.1.exe")));
            Assert.False(File.Exists(Path.Combine(d.Folders.FolderDownload, releaseList)));
            // This "setup" is no program: the check ends where it starts it.
            Assert.EndsWith(" 0x80242004", commonUse.Avvisi[commonUse.Avvisi.Count - 1]);
        }

        [Fact]
        public void AMissingReleaseListEndsTheCheckWithItsErrorCode()
        {
            // With files empty the server answers 404 to the release list, and no other file is
            // asked for.
            new Shared().CheckUpdateSW(true);

            Assert.Equal(new[] { releaseList }, richieste);
            Assert.EndsWith(" 0x80244019", commonUse.Avvisi[commonUse.Avvisi.Count - 1]);
        }
    }
}
