using System;
using System.Runtime.InteropServices;

namespace GalneLix
{
    /// <summary>
    /// Windows device-change notifications: the message and event codes windowBase reads in its
    /// window hook, and the registration that makes Windows send them for USB devices.
    /// </summary>
    public static class HwNotifications
    {
        /// <summary>
        /// Window messages.
        /// </summary>
        public enum WM
        {
            DEVICECHANGE = 0x0219,
        }

        /// <summary>
        /// Events carried in the wParam of WM_DEVICECHANGE.
        /// </summary>
        public enum DBT
        {
            DEVICEREMOVECOMPLETE = 0x8004,
        }

        public static class UsbNotification
        {
            private const int DbtDevtypDeviceinterface = 5;
            private const int DeviceNotifyWindowHandle = 0;
            /// <summary>
            /// Device interface class of every USB device.
            /// </summary>
            private static readonly Guid GuidDevinterfaceUSBDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

            [StructLayout(LayoutKind.Sequential)]
            private struct DevBroadcastDeviceinterface
            {
                internal int Size;
                internal int DeviceType;
                internal int Reserved;
                internal Guid ClassGuid;
                internal short Name;
            }

            [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

            /// <summary>
            /// Asks Windows to send WM_DEVICECHANGE to the given window when a USB device is
            /// plugged in or removed. The registration lasts as long as the window.
            /// </summary>
            public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
            {
                DevBroadcastDeviceinterface dbi = new DevBroadcastDeviceinterface
                {
                    DeviceType = DbtDevtypDeviceinterface,
                    Reserved = 0,
                    ClassGuid = GuidDevinterfaceUSBDevice,
                    Name = 0
                };
                dbi.Size = Marshal.SizeOf(dbi);

                IntPtr buffer = Marshal.AllocHGlobal(dbi.Size);
                try
                {
                    Marshal.StructureToPtr(dbi, buffer, false);
                    RegisterDeviceNotification(windowHandle, buffer, DeviceNotifyWindowHandle);
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
        }
    }
}
