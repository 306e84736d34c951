/*
 * Attachment paths are collected first; SendMailPopup then builds the message with a native array
 * of file descriptors, calls MAPISendMail, and frees that native memory whatever the call returns.
 * The attachment list is kept between calls, since nothing here empties it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GalneLix
{
    /// <summary>
    /// E-mail through the system's mail program (Simple MAPI of mapi32.dll): the attachments
    /// added, then the program's compose window with subject and text.
    /// </summary>
    public class MAPI
    {
        /// <summary>
        /// LOGON_UI lets MAPI ask for a logon when it needs one; DIALOG opens the compose window so
        /// the user edits and sends the message.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;

        private readonly List<string> attachments = new List<string>();

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        public void AddAttachment(string strAttachmentFileName)
        {
            attachments.Add(strAttachmentFileName);
        }

        /// <summary>
        /// Opens the mail program's window with the message ready; returns the MAPI result
        /// (0 sent, 1 cancelled by the user).
        /// </summary>
        public int SendMailPopup(string strSubject, string strBody)
        {
            MapiMessage msg = new MapiMessage();
            msg.subject = strSubject;
            msg.noteText = strBody;

            // The descriptors lie one after another in one native block: entry i starts at files +
            // i × size.
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            msg.fileCount = attachments.Count;
            // With no attachments a null pointer goes with a count of zero.
            msg.files = attachments.Count > 0 ? Marshal.AllocHGlobal(size * attachments.Count) : IntPtr.Zero;
            for (int i = 0; i < attachments.Count; i++)
            {
                MapiFileDesc file = new MapiFileDesc();
                // -1 lets the mail program place the attachment itself instead of at a position in
                // the text.
                file.position = -1;
                file.path = attachments[i];
                file.name = Path.GetFileName(attachments[i]);
                // false, because the block is new from AllocHGlobal and holds no structure to free
                // first.
                Marshal.StructureToPtr(file, msg.files + i * size, false);
            }

            try
            {
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                for (int i = 0; i < attachments.Count; i++)
                {
                    // Frees the ANSI strings that StructureToPtr allocated for path and name; this
                    // must come before the block itself is freed, or those strings are lost.
                    Marshal.DestroyStructure(msg.files + i * size, typeof(MapiFileDesc));
                }
                if (msg.files != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(msg.files);
                }
            }
        }

        /// <summary>
        /// Field order and types must keep to the native MapiMessage layout that MAPISendMail
        /// reads; the unused string fields stay null.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
