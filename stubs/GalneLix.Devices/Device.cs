// Stand-in for the USB hardware key (a device that GalneLix reads through StaticInfo.Dev).
// Only the members GalneLix calls. No key is ever found here, so nothing is unlocked and no
// expiry is ever extended.

namespace GalneLix.Devices
{
    /// <summary>
    /// The hardware key on a machine where none is plugged in: reading finds no key, it holds no
    /// serial port and an unlock code is never accepted.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// The serial port the key answers on, which the connection search leaves out; null while
        /// no key is found.
        /// </summary>
        public string ComPort { get; private set; }

        /// <summary>
        /// True while the key's port is being closed; there is no port, so never.
        /// </summary>
        public bool IsClosing { get; private set; }

        /// <summary>
        /// Looks for the key and reads it. None is present, so ComPort stays null.
        /// </summary>
        public void GetK()
        {
            ComPort = null;
        }

        /// <summary>
        /// Asked after a USB device was removed, to look for the key again soon; with no key
        /// there is nothing to look at again.
        /// </summary>
        public void ShortTimer()
        {
        }

        /// <summary>
        /// Takes the unlock code that extends the key's expiry. Without a key no code is accepted.
        /// </summary>
        public bool UpdateExpire(string code)
        {
            return false;
        }
    }
}
