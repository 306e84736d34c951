using System;

namespace Seltefen.Priv
{
    /// <summary>
    /// What this build is: Ver marks an unlocked developer build (plain logs and files, extra
    /// menus), Talneto the variant that hides the level button, Scadenza the fixed date on which
    /// the software expires. No setting, file or environment moves them.
    /// </summary>
    public static class Execution
    {
        public static readonly bool Ver = false;

        public static readonly bool Talneto = false;

        public static readonly DateTime Scadenza = new DateTime(2027, 12, 13, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The offline verdict: true (expired) once the system date has reached Scadenza.
        /// </summary>
        public static bool Environment => DateTime.UtcNow >= Scadenza;
    }
}
