using System;
using Seltefen.Models;

namespace Seltefen.Common
{
    /// <summary>
    /// Outcome of a firmware update, filled in by WriteFirmware while it runs and sent once at the
    /// end: bld gives the Sentry scope the result, the old firmware's version and date, and the new
    /// firmware's code, version and date ("null" where none is known).
    /// </summary>
    public class SentryUpdateFirmwareResult
    {
        public EnumUpdateFirmwareResult result { get; set; }
        public Firmware NewFirmware { get; set; }
        public string OldFWVer { get; set; }
        public string OldFWDate { get; set; }

        /// <summary>
        /// Reads the members when Sentry runs it, so it reports the values set last.
        /// </summary>
        public Action<Sentry.Scope> bld
        {
            get
            {
                return scope =>
                {
                    scope.SetTag("Seltefen.FWUpdateResult", result.ToString());

                    scope.SetExtra("Seltefen.OldFWVer", OldFWVer);
                    scope.SetExtra("Seltefen.OldFWDate", OldFWDate);

                    scope.SetExtra("Seltefen.NewFWID", NewFirmware?.CodFirmware ?? "null");
                    scope.SetExtra("Seltefen.NewFWVer", NewFirmware?.Version ?? "null");
                    scope.SetExtra("Seltefen.NewFWDate", NewFirmware?.Date.ToString("yyyy-MM-dd") ?? "null");
                };
            }
        }
    }
}
