namespace Seltefen
{
    using System;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Each process logs to Debug.txt in a folder under the roaming application data path.
    /// </summary>
    public static class DebugHelp
    {
        private const bool KeepDebugLogBackup = true;

        private const string debugfilename = "Debug.txt";
        private static readonly string filepath;
        private static readonly Process process;
        private static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

        static DebugHelp()
        {
            var directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fentalia_Debug");

            filepath = Path.Combine(directory, debugfilename);

            // Ensure directory exist
            Directory.CreateDirectory(directory);

            // A log left by an earlier run is renamed to "<last write time>_Debug.txt", so each
            // process starts with a fresh file.
            var fileFi = new FileInfo(filepath);

            // Move old logs if needed
            if (fileFi.Exists)
            {
                var bkpFilePath = Path.Combine(directory, $"{fileFi.LastWriteTime:yyyyMMddTHHmmssfff}_{fileFi.Name}");

                fileFi.MoveTo(bkpFilePath);
            }

            process = Process.GetCurrentProcess() ?? throw new ArgumentNullException("Unable to load the current process for the debug log");
            Console.WriteLine("Log di Debug del processo (" + process.ProcessName + ") salvato in: " + filepath);
        }

        /// <summary>
        ///     Debugs (breaks) into the Debugger if it is attached.
        ///     Has no effect if no debugger is attached.
        /// </summary>
        [DebuggerHidden]
        [Conditional("DEBUG")]
        public static void Break()
        {
            // Conditional("DEBUG") removes every call, including its argument evaluation, from
            // builds without the DEBUG symbol.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        ///     Debugs (breaks) into the Debugger if it is attached.
        ///     Has no effect if no debugger is attached.
        /// </summary>
        [DebuggerHidden]
        [Conditional("DEBUG")]
        public static void Break(Exception e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Log(0, "Exception", e.ToString());
                Debugger.Break();
            }
        }

        public static void AppendTextDebug(string text = "")
        {
            // Process caches its counters, so without Refresh the memory figure would stay at the
            // first value read.
            process.Refresh();

            // Each line holds local time, milliseconds since process start, private memory, then
            // the text.
            File.AppendAllText(filepath, $"{DateTime.Now:yyyy-MM-ddTHH:mm:ss.fff} [S: {(DateTime.UtcNow - process.StartTime.ToUniversalTime()).TotalMilliseconds} ms] [M: {SizeSuffix(process.PrivateMemorySize64)}] - {text}{Environment.NewLine}");
        }

        /// <summary>
        /// Formats a byte count in 1024-based units. For example, 1536 gives "1.5 KB", and
        /// 1,048,000 gives "1.0 MB" rather than "1,023.4 KB". Separators follow the current
        /// culture.
        /// </summary>
        private static string SizeSuffix(long value, int decimalPlaces = 1)
        {
            if (decimalPlaces < 0)
            {
                throw new ArgumentOutOfRangeException("decimalPlaces");
            }

            if (value < 0)
            {
                return "-" + SizeSuffix(-value, decimalPlaces);
            }

            if (value == 0)
            {
                return string.Format("{0:n" + decimalPlaces + "} bytes", 0);
            }

            //mag is 0 for bytes, 1 for KB, 2, for MB, etc.
            var mag = (int)Math.Log(value, 1024);

            //1L << (mag * 10) == 2 ^ (10 * mag) 
            //[i.e. the number of bytes in the unit corresponding to mag]
            var adjustedSize = (decimal)value / (1L << (mag * 10));

            //make adjustment when the value is large enough that
            //it would round up to 1000 or more
            if (Math.Round(adjustedSize, decimalPlaces) >= 1000)
            {
                mag += 1;
                adjustedSize /= 1024;
            }

            return string.Format("{0:n" + decimalPlaces + "} {1}",
                adjustedSize,
                SizeSuffixes[mag]);
        }
    }
}
