// Stand-in for the device: runs the engine control unit (EcuUnit) on a serial port, for example
// the unit's end of a socat pseudo-terminal pair (see README).
using System;

namespace EcuStandIn
{
    public static class Program
    {
        /// <summary>
        /// EcuStandIn &lt;port&gt; &lt;data export xml&gt; [--password &lt;8 characters&gt;]; runs until
        /// its input ends (Ctrl+D) or it is stopped.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: EcuStandIn <port> <data export xml> [--password <8 characters>]");
                return 2;
            }
            string password = args.Length > 3 && args[2] == "--password" ? args[3] : null;
            EcuUnit unit = new EcuUnit(args[1], password);
            unit.Start(args[0]);
            Console.WriteLine("EcuStandIn on " + args[0] + (password != null ? " (password required)" : string.Empty));
            while (Console.In.ReadLine() != null)
            {
            }
            unit.Stop();
            return 0;
        }
    }
}
