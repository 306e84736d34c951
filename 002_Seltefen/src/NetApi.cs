/*
 * Asks Windows, through NetGetJoinInformation in Netapi32.dll, whether the machine is joined to a
 * domain or a workgroup, and returns that name. Both public methods make the same call and keep
 * the name only when the join status matches the kind they want. They free the API's buffer in a
 * finally block. Neither returns null: a failed call or another status yields an empty string.
 */
namespace Seltefen
{
    using System;
    using System.Runtime.InteropServices;

    public class NetApi
    {
        private const int ErrorSuccess = 0;

        public static string GetJoinedDomain()
        {
            string domain = null;

            var lpNameBuffer = IntPtr.Zero;
            var jStatus = NetJoinStatus.NetSetupUnknownStatus;
            try

            {
                // A null server name queries the local machine, and both the return code and the
                // status must match, so a workgroup machine gives no domain.
                if (NetGetJoinInformation(null, out lpNameBuffer, out jStatus) == ErrorSuccess && jStatus == NetJoinStatus.NetSetupDomainName)

                {
                    domain = Marshal.PtrToStringAuto(lpNameBuffer);
                }
            }

            finally

            {
                // The buffer is allocated by the API and must go back through NetApiBufferFree,
                // even if the string conversion throws.
                if (lpNameBuffer != IntPtr.Zero)

                {
                    NetApiBufferFree(lpNameBuffer);
                }
            }

            if (domain == null)

            {
                domain = string.Empty;
            }

            return domain;
        }

        public static string GetWorkgroup()
        {
            string workgroup = null;

            var lpNameBuffer = IntPtr.Zero;
            var jStatus = NetJoinStatus.NetSetupUnknownStatus;
            try

            {
                if (NetGetJoinInformation(null, out lpNameBuffer, out jStatus) == ErrorSuccess && jStatus == NetJoinStatus.NetSetupWorkgroupName)

                {
                    workgroup = Marshal.PtrToStringAuto(lpNameBuffer);
                }
            }

            finally

            {
                if (lpNameBuffer != IntPtr.Zero)

                {
                    NetApiBufferFree(lpNameBuffer);
                }
            }

            if (workgroup == null)

            {
                workgroup = string.Empty;
            }

            return workgroup;
        }
        [DllImport("Netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr Buffer);

        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int NetGetJoinInformation(
            string server,

            out IntPtr domain,

            out NetJoinStatus status);

        /// <summary>
        /// Values mirror the Windows NETSETUP_JOIN_STATUS constants; only the workgroup and domain
        /// cases are read here.
        /// </summary>
        private enum NetJoinStatus
        {
            NetSetupUnknownStatus = 0,
            NetSetupUnjoined = 1,
            NetSetupWorkgroupName = 2,
            NetSetupDomainName = 3
        }

    }
}
