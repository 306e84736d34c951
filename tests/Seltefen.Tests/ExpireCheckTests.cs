/*
 * Checks that Shared.CheckExpire reports expiry when the network date is past Execution.Scadenza.
 * A loopback listener on port 13 acts as the time server, and the settings point both ping and
 * time server at it. The changed settings are restored afterwards.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class ExpireCheckTests
    {
        [Fact]
        public void TheSoftwareIsExpiredOnceTheTimeServerDateHasPassedScadenza()
        {
            UserProfileSettings settings = Dispaccio.Instance.UserProfileSettingsInUse;
            DateTime? lastOnline = settings.LastOnlineDate;
            string pingAddress = settings.PingAddress, timeServer = settings.TimeServerAddress;
            // One day past Scadenza, so the served date is expired; the same value is expected in
            // LastOnlineDate.
            DateTime after = Execution.Scadenza.AddDays(1);
            // The time server and the ping target are this machine; the listener answers as a
            // daytime (port 13) server does: MJD, then "yy-MM-dd HH:mm:ss" from position 7.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 13);
            listener.Start();
            // Accepts a single client, writes one daytime line and closes.
            Task server = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    byte[] line = Encoding.ASCII.GetBytes("\n61000 " + after.ToString("yy-MM-dd HH:mm:ss") + " 00 0 0 000.0 UTC(NIST) * \n");
                    client.GetStream().Write(line, 0, line.Length);
                }
            });
            settings.PingAddress = "127.0.0.1";
            settings.TimeServerAddress = "127.0.0.1";
            try
            {
                // Runs against the loopback listener and records where the date came from in
                // ExpireCheckResult.
                bool expired = new Shared().CheckExpire();

                Assert.True(expired);
                Assert.Equal(EnumExpireCheckResult.OnlineDate, Dispaccio.Instance.ExpireCheckResult);
                Assert.Equal(after, settings.LastOnlineDate);
                // Waits up to 5 seconds, which confirms the check connected and the line was sent.
                Assert.True(server.Wait(5000));
            }
            finally
            {
                // Frees port 13 even when an assertion fails, then restores the settings,
                // including the LastOnlineDate that CheckExpire wrote.
                listener.Stop();
                settings.PingAddress = pingAddress;
                settings.TimeServerAddress = timeServer;
                settings.LastOnlineDate = lastOnline;
            }
        }
    }
}
