// Stand-in for the device: the engine control unit at the other end of the serial line. It answers
// the frame protocol from its own memory, built from the program's data export (the same XML the
// program reads): one byte image per message, the map cells and axes, a flash memory holding the
// identity it reports. Frames and codes as ComunicationBase sends and reads them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Seltefen.Priv;

namespace EcuStandIn
{
    /// <summary>
    /// The unit. Start opens the port and answers on a background thread until Stop.
    /// </summary>
    public class EcuUnit
    {
        private const byte PcToEcu = 0x41, EcuToPc = 0x42, IdEcu = 0x02;
        private const byte EsitoOk = 0x00, EsitoNo = 0x01, EsitoKeyErr = 0xFD, EsitoGenErr = 0xFE, EsitoCkSum = 0xFF;
        private const byte CmdFlashData = 0x08, CmdChipErase = 0x8C, CmdSwitchConfig = 0xBA;
        private const int Portion = 128, IdentLength = 46, RebootMs = 2000;
        private static readonly byte[] ChipEraseKey = { 0xAA, 0x55, 0x0F, 0xF0, 0x03, 0xFC, 0x77, 0x88 };
        private static readonly Regex ErrorByte = new Regex(@"^(ERRSTATUS\d\d|ERRMEM\d\d|ERR_NUM|ERR_MEM_NUM|ERR_MEM_LAST)$");

        private class Slot { public byte[] Image; public int Position; public int Length; }

        private class MapMemory
        {
            public byte[] Cells, AxisX, AxisY;
            public string Read, Write, Erase, ReadX, WriteX, ReadY, WriteY;
        }

        private readonly Dictionary<byte, string> commandNames = new Dictionary<byte, string>();
        private readonly Dictionary<string, byte[]> readCommands = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, byte[]> writeCommands = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        private readonly Dictionary<string, MapMemory> maps = new Dictionary<string, MapMemory>();
        private readonly string password;
        private readonly int flashBase;
        private readonly byte[] flash;
        private byte[] switchConfig = new byte[0];
        private bool locked, programming;
        private int obdProtocol;
        private readonly List<int> storedDtc = new List<int> { 0x0301, 0x0420 }, pendingDtc = new List<int> { 0x0171 };
        private DateTime silentUntil = DateTime.MinValue;
        private SerialPort port;
        private Thread thread;
        private volatile bool running;

        /// <summary>
        /// Builds the unit from the data export. With a password the unit starts locked: it tells
        /// its identity with ESITO FD and answers nothing else until CMD_PSW_ACCESS gets the
        /// password.
        /// </summary>
        public EcuUnit(string dataXmlPath, string password = null)
        {
            XElement root = XDocument.Load(dataXmlPath).Root;
            Func<XElement, string, string> v = (e, n) => (string)e.Element(n);
            Func<string, IEnumerable<XElement>> rows = n => root.Descendants(n).Where(e => e.Element("Cod" + n) != null || n == "MessageParameter" || n == "Masking");

            var codes = rows("Command").ToDictionary(e => v(e, "CodCommand"), e => byte.Parse(v(e, "CommandCode"), NumberStyles.HexNumber));
            foreach (var c in codes) commandNames[c.Value] = c.Key;

            var parameterNames = rows("Parameter").ToDictionary(e => v(e, "CodParameter"), e => v(e, "Name"));
            var defaults = rows("Parameter").ToDictionary(e => v(e, "CodParameter"), e => v(e, "Default"));
            var messageParameters = rows("MessageParameter").Where(e => v(e, "CodParameter") != null)
                .GroupBy(e => v(e, "CodMessage") + "|" + v(e, "CodParameter")).Select(g => g.First()).ToList();
            var messageRead = new Dictionary<string, string>();
            foreach (var m in rows("Message"))
            {
                string cod = v(m, "CodMessage");
                var members = messageParameters.Where(e => v(e, "CodMessage") == cod).ToList();
                byte[] image = new byte[members.Count == 0 ? 0 : members.Max(e => (int)e.Element("Position") + (int)e.Element("Length"))];
                foreach (var e in members)
                {
                    var slot = new Slot { Image = image, Position = (int)e.Element("Position"), Length = (int)e.Element("Length") };
                    string name = parameterNames.TryGetValue(v(e, "CodParameter"), out string n) ? n : v(e, "CodParameter");
                    slots[name] = slot;
                    if (long.TryParse(defaults.GetValueOrDefault(v(e, "CodParameter")), out long d)) Set(name, d);
                }
                messageRead[cod] = v(m, "CodCommandRead");
                if (v(m, "CodCommandRead") != null) readCommands[v(m, "CodCommandRead")] = image;
                if (v(m, "CodCommandWrite") != null) writeCommands[v(m, "CodCommandWrite")] = image;
            }

            foreach (var m in rows("Map"))
            {
                int x = (int?)m.Element("xAxisLength") ?? 0, y = (int?)m.Element("yAxisLength") ?? 0;
                var map = new MapMemory
                {
                    Cells = Words(v(m, "DefaultData"), x, y),
                    AxisX = Words(v(m, "DefaultAxisX"), (int?)m.Element("xAxisConversionLength") ?? 0, 1, false),
                    AxisY = Words(v(m, "DefaultAxisY"), (int?)m.Element("yAxisConversionLength") ?? 0, 1, false),
                    Read = messageRead.GetValueOrDefault(v(m, "CodMap")), Write = v(m, "CodCommandWrite"), Erase = v(m, "CodCommandErase"),
                    ReadX = v(m, "CodCommandReadAxisX"), WriteX = v(m, "CodCommandWriteAxisX"),
                    ReadY = v(m, "CodCommandReadAxisY"), WriteY = v(m, "CodCommandWriteAxisY"),
                };
                maps[v(m, "CodMap")] = map;
            }

            // A serial number of its own and one error stored.
            for (int i = 0; i < 16; i++) Set("MCU_UID_" + i.ToString("00"), 0x30 + i * 7);
            Set("ERR_NUM", 1);
            Set("ERRMEM01", 0x21);

            // The car it reads: a warm engine at idle, and for each 32 PIDs a mask (VAL_PID_00,
            // _20 ..; highest bit the first PID) with a bit for every PID it has values of.
            Set("VAL_PID_04_A", 0x33);
            Set("VAL_PID_05_A", 0x7B);
            Set("VAL_PID_0C_A", 0x0C);
            Set("VAL_PID_0C_B", 0x80);
            for (int pid = 1; pid < 0x100; pid++)
            {
                string bits = "VAL_PID_" + ((pid - 1) & 0xE0).ToString("X2");
                if (slots.ContainsKey("VAL_PID_" + pid.ToString("X2") + "_A")) Set(bits, Get(bits) | 0x80000000L >> ((pid - 1) & 0x1F));
            }

            // The flash holds the firmware the unit runs: the oldest of its hardware, identity first.
            XElement mask = rows("Masking").First();
            string hardware = v(mask, "HardwareId");
            XElement firmware = rows("Firmware").Where(e => v(e, "HardwareId") == hardware).OrderBy(e => (DateTime)e.Element("Date")).First();
            string[] range = v(firmware, "MemoryToWrite").Replace("H", string.Empty).Split('-');
            flashBase = int.Parse(range[0], NumberStyles.HexNumber);
            flash = Enumerable.Repeat((byte)0xFF, int.Parse(range[1], NumberStyles.HexNumber) - flashBase + 1).ToArray();
            byte[] ident = Convert.FromHexString(v(firmware, "CodFirmware")).Concat(Encoding.ASCII.GetBytes(v(mask, "TextCode"))).ToArray();
            Array.Copy(ident, flash, ident.Length);

            this.password = password;
            locked = password != null;
        }

        public void Start(string portName)
        {
            port = new SerialPort(portName, 38400, Parity.None, 8, StopBits.One) { Handshake = Handshake.None, ReadTimeout = 50, WriteTimeout = 500 };
            port.Open();
            running = true;
            thread = new Thread(Loop) { IsBackground = true, Name = "EcuStandIn" };
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            thread?.Join();
            port?.Close();
        }

        private void Loop()
        {
            var buffer = new List<byte>();
            byte[] piece = new byte[512];
            while (running)
            {
                try
                {
                    int n = port.Read(piece, 0, piece.Length);
                    if (DateTime.UtcNow < silentUntil)
                    {
                        continue;   // rebooting after a flash: what arrives is lost
                    }
                    buffer.AddRange(MessageCipher.DecriptMsg(piece.Take(n).ToArray()));
                    while (buffer.Count > 0 && buffer[0] != PcToEcu) buffer.RemoveAt(0);
                    while (buffer.Count >= 3 && buffer.Count >= buffer[2] + 2)
                    {
                        byte[] frame = buffer.Take(buffer[2] + 2).ToArray();
                        buffer.RemoveRange(0, frame.Length);
                        byte[] wire = MessageCipher.CriptMsg(Answer(frame));
                        port.Write(wire, 0, wire.Length);
                        while (buffer.Count > 0 && buffer[0] != PcToEcu) buffer.RemoveAt(0);
                    }
                }
                catch (TimeoutException)
                {
                }
                catch (System.IO.IOException)
                {
                    break;   // the line is gone (the other end of the pty pair closed)
                }
            }
        }

        /// <summary>
        /// One request, one reply: 42 02 NB CMD ESITO data XOR.
        /// </summary>
        private byte[] Answer(byte[] frame)
        {
            byte cmd = frame[3];
            if (frame.Aggregate((a, b) => (byte)(a ^ b)) != 0)
            {
                return Reply(cmd, EsitoCkSum);
            }
            byte[] data = frame.Skip(4).Take(frame.Length - 5).ToArray();
            string name = commandNames.GetValueOrDefault(cmd);

            if (name == "CMD_READ_VERS")
            {
                return Reply(cmd, locked ? EsitoKeyErr : EsitoOk, Identity());
            }
            if (name == "CMD_PSW_ACCESS")
            {
                locked = locked && Encoding.ASCII.GetString(data) != password;
                return Reply(cmd, locked ? EsitoKeyErr : EsitoOk);
            }
            if (locked)
            {
                return Reply(cmd, EsitoKeyErr);
            }

            switch (name)
            {
                case "CMD_ECUM_PRO":
                    programming = true;
                    return Reply(cmd, EsitoOk);
                case "CMD_ECUM_ERS":
                    if (!programming) return Reply(cmd, EsitoNo);
                    Array.Fill(flash, (byte)0xFF);
                    return Reply(cmd, EsitoOk);
                case "CMD_ENDW_FLH":
                    programming = false;
                    silentUntil = DateTime.UtcNow.AddMilliseconds(RebootMs);
                    return Reply(cmd, EsitoOk);
                case "CMD_ER_INT_ER":
                    foreach (var s in slots.Where(s => ErrorByte.IsMatch(s.Key))) Set(s.Key, 0);
                    return Reply(cmd, EsitoOk);
                case "CMD_SAVE_RAM_COM":
                case "CMD_LOG_RES":
                    return Reply(cmd, EsitoOk);
            }

            if (cmd == CmdFlashData)
            {
                int address = (data[1] << 16 | data[2] << 8 | data[3]) - flashBase;
                if (!programming || address < 0 || address + data.Length - 4 > flash.Length) return Reply(cmd, EsitoNo);
                Array.Copy(data, 4, flash, address, data.Length - 4);
                return Reply(cmd, EsitoOk);
            }
            if (cmd == CmdChipErase)
            {
                if (!data.SequenceEqual(ChipEraseKey)) return Reply(cmd, EsitoNo);
                Array.Fill(flash, (byte)0xFF);
                return Reply(cmd, EsitoOk);
            }
            if (cmd == CmdSwitchConfig)
            {
                switchConfig = data;
                return Reply(cmd, EsitoOk);
            }

            foreach (var map in maps.Values)
            {
                byte[] answer = MapCommand(map, name, cmd, data);
                if (answer != null) return answer;
            }
            if (name != null && readCommands.TryGetValue(name, out byte[] image))
            {
                return Reply(cmd, EsitoOk, image);
            }
            if (name != null && writeCommands.TryGetValue(name, out image))
            {
                Array.Copy(data, image, Math.Min(data.Length, image.Length));
                AfterWrite(image);
                return Reply(cmd, EsitoOk, image);
            }
            return Reply(cmd, EsitoGenErr);
        }

        private byte[] MapCommand(MapMemory map, string name, byte cmd, byte[] data)
        {
            if (name == null) return null;
            if (name == map.Read) return PortionRead(cmd, map.Cells, data);
            if (name == map.Write) return PortionWrite(cmd, map.Cells, data);
            if (name == map.ReadX) return PortionRead(cmd, map.AxisX, data);
            if (name == map.WriteX) return PortionWrite(cmd, map.AxisX, data);
            if (name == map.ReadY) return PortionRead(cmd, map.AxisY, data);
            if (name == map.WriteY) return PortionWrite(cmd, map.AxisY, data);
            if (name == map.Erase)
            {
                Array.Clear(map.Cells);
                return Reply(cmd, EsitoOk);
            }
            return null;
        }

        private byte[] PortionRead(byte cmd, byte[] memory, byte[] data)
        {
            int start = data[0] * Portion;
            if (start >= memory.Length && memory.Length > 0) return Reply(cmd, EsitoNo);
            byte[] part = memory.Skip(start).Take(Portion).ToArray();
            return Reply(cmd, EsitoOk, new[] { data[0] }.Concat(part).ToArray());
        }

        private byte[] PortionWrite(byte cmd, byte[] memory, byte[] data)
        {
            int start = data[0] * Portion;
            if (start + data.Length - 1 > memory.Length) return Reply(cmd, EsitoNo);
            Array.Copy(data, 1, memory, start, data.Length - 1);
            return Reply(cmd, EsitoOk);
        }

        /// <summary>
        /// What the unit does on its own once a message is written: a forced switch is carried out
        /// and its flag drops, the requested power state becomes the state, OBD requests are
        /// answered in the same bytes.
        /// </summary>
        private void AfterWrite(byte[] image)
        {
            if (Is(image, "FORCE_SWIT_MASK")) Set("FORCE_SWIT_MASK", 0);
            if (Is(image, "STATO_COM") && slots.ContainsKey("STATO_ALIM")) Set("STATO_ALIM", Get("STATO_COM"));
            if (Is(image, "OBDINITPAR00")) AnswerObd();
        }

        /// <summary>
        /// OBD through the unit (one car ECU at 07E80000): PAR00 0 scans a protocol, 1 opens the
        /// ECU, 2 asks the freeze frame of a PID, 3 and 7 the stored and pending codes, 4 clears
        /// them, 9 asks service 09 (PID 0 the bitmap, PID 2 the VIN); anything else is refused
        /// (7F).
        /// </summary>
        private void AnswerObd()
        {
            const string vin = "GLXSTANDIN0000001";
            long service = Get("OBDINITPAR00"), pid = Get("OBDINITPAR01");
            bool iso = obdProtocol >= 4 && obdProtocol <= 8;
            switch (service)
            {
                case 0:
                    obdProtocol = (int)Get("OBDINITPAR02");
                    Set("OBDINITPAR03", 1);
                    for (int b = 0; b < 3; b++)
                    {
                        Set("OBDINITPAR" + (4 + b * 4).ToString("00"), 0x07);
                        Set("OBDINITPAR" + (5 + b * 4).ToString("00"), 0xE8);
                        Set("OBDINITPAR" + (6 + b * 4).ToString("00"), 0x00);
                        Set("OBDINITPAR" + (7 + b * 4).ToString("00"), 0x00);
                    }
                    break;
                case 1:
                    Set("OBDINITPAR00", 0x41);
                    Set("OBDINITPAR01", 0);
                    break;
                case 2 when pid == 2 || storedDtc.Count > 0 && slots.ContainsKey("VAL_PID_" + pid.ToString("X2") + "_A"):
                    // The frame frozen with the first stored code: the PID's live bytes in PAR03-06;
                    // PID 2 is that code (0000: none stored, no frame).
                    Set("OBDINITPAR00", 0x42);
                    for (int i = 0; i < 4; i++)
                    {
                        string name = "VAL_PID_" + pid.ToString("X2") + "_" + (char)('A' + i);
                        int code = storedDtc.FirstOrDefault();
                        Set("OBDINITPAR" + (3 + i).ToString("00"), pid == 2 ? (i == 0 ? code >> 8 : i == 1 ? code & 0xFF : 0) : slots.ContainsKey(name) ? Get(name) : 0);
                    }
                    break;
                case 3:
                case 7:
                    // Two bytes a code from PAR01, high byte first; a zero pair ends the list.
                    List<int> codes = service == 3 ? storedDtc : pendingDtc;
                    Set("OBDINITPAR00", 0x40 + service);
                    for (int k = 0; k < 17; k++)
                    {
                        Set("OBDINITPAR" + (1 + 2 * k).ToString("00"), k < codes.Count ? codes[k] >> 8 : 0);
                        Set("OBDINITPAR" + (2 + 2 * k).ToString("00"), k < codes.Count ? codes[k] & 0xFF : 0);
                    }
                    break;
                case 4:
                    storedDtc.Clear();
                    pendingDtc.Clear();
                    Set("OBDINITPAR00", 0x44);
                    break;
                case 9 when pid == 0:
                    Set(iso ? "OBDINITPAR02" : "OBDINITPAR03", 0x40);
                    break;
                case 9 when pid == 2:
                    Set("OBDINITPAR02", 0);
                    for (int k = 0; k < 5; k++)
                    {
                        for (int i = 0; i < 4 && k * 4 + i < vin.Length; i++)
                        {
                            Set("OBDINITPAR" + (3 + k * (iso ? 4 : 7) + i).ToString("00"), vin[k * 4 + i]);
                        }
                    }
                    break;
                default:
                    Set("OBDINITPAR00", 0x7F);
                    break;
            }
        }

        /// <summary>
        /// The identity at the start of the flash: 46 bytes of firmware ident, then the mask text.
        /// </summary>
        private byte[] Identity()
        {
            int end = IdentLength;
            while (end < flash.Length && end < IdentLength + 32 && flash[end] != 0xFF && flash[end] != 0) end++;
            return flash.Take(end).ToArray();
        }

        private bool Is(byte[] image, string name)
        {
            return slots.TryGetValue(name, out Slot s) && s.Image == image;
        }

        private long Get(string name)
        {
            Slot s = slots[name];
            long value = 0;
            for (int i = s.Length - 1; i >= 0; i--) value = value << 8 | s.Image[s.Position + i];
            return value;
        }

        private void Set(string name, long value)
        {
            if (!slots.TryGetValue(name, out Slot s)) return;
            for (int i = 0; i < s.Length; i++) s.Image[s.Position + i] = (byte)(value >> (8 * i));
        }

        /// <summary>
        /// Words (2 bytes, little-endian) from ';'-separated values: rows of count values, each
        /// row led by its axis value in map data (header).
        /// </summary>
        private static byte[] Words(string values, int count, int rows, bool header = true)
        {
            byte[] memory = new byte[count * rows * 2];
            string[] items = (values ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries);
            int width = count + (header ? 1 : 0);
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < count; c++)
                {
                    int i = r * width + c + (header ? 1 : 0), k = (r * count + c) * 2;
                    if (i < items.Length && decimal.TryParse(items[i], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d))
                    {
                        memory[k] = (byte)(int)d;
                        memory[k + 1] = (byte)((int)d >> 8);
                    }
                }
            }
            return memory;
        }

        private static byte[] Reply(byte cmd, byte esito, byte[] data = null)
        {
            data = data ?? new byte[0];
            byte[] reply = new byte[data.Length + 6];
            reply[0] = EcuToPc;
            reply[1] = IdEcu;
            reply[2] = (byte)(reply.Length - 2);
            reply[3] = cmd;
            reply[4] = esito;
            Array.Copy(data, 0, reply, 5, data.Length);
            reply[reply.Length - 1] = reply.Take(reply.Length - 1).Aggregate((byte)0, (a, b) => (byte)(a ^ b));
            return reply;
        }
    }
}
