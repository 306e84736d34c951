using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class NextcloudTests
    {
        [Fact]
        public void TheReleaseListComesFromTheDistributionServerAndAMissingFileLeavesNothing()
        {
            // The distribution's server is a listener on this machine.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/share/";
            HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            Task serving = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext c = server.GetContext();
                    byte[] body = Encoding.ASCII.GetBytes("[latest]\r\nversion=1.6.16\r\n");
                    c.Response.StatusCode = c.Request.Url.AbsolutePath.EndsWith("_ReleaseList_SW0.ini") ? 200 : 404;
                    if (c.Response.StatusCode == 200)
                    {
                        c.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    c.Response.Close();
                }
            });
            Dispaccio d = Dispaccio.Instance;
            string urlReleaseList = d.DistributionInUse.URLReleaseList;
            d.DistributionInUse.URLReleaseList = url;
            string list = Path.GetTempFileName(), setup = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe");
            try
            {
                Assert.True(d.Nextcloud.DownloadFile("00FENTALIA_ReleaseList_SW0.ini", list, 4000, false));
                Assert.Equal("[latest]\r\nversion=1.6.16\r\n", File.ReadAllText(list));

                Assert.False(d.Nextcloud.DownloadFile("Setup.exe", setup, 4000, false));
                Assert.False(File.Exists(setup));
                Assert.True(serving.Wait(5000));
            }
            finally
            {
                d.DistributionInUse.URLReleaseList = urlReleaseList;
                server.Close();
                File.Delete(list);
            }
        }
    }
}
