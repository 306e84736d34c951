using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Linq;

namespace Seltefen.Models.Rt
{
    /// <summary>
    /// Firmware state of the connected unit: the firmware and masking it was identified with, the
    /// newest firmware the data holds for its hardware, the version and dates it reports, the kit
    /// written in it and the progress of a firmware update.
    /// </summary>
    public class rtFirmwareManager : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private EnumFirmwareUpdateType _updateFirmwareType = EnumFirmwareUpdateType.None;
        private string _progressTradCode = string.Empty;
        private decimal _pbValue = 0;

        /// <summary>
        /// Set when the unit is identified (or a configuration file is loaded offline).
        /// </summary>
        public Firmware FirmwareInUse { get; set; }

        public Masking MaskRead { get; set; }

        /// <summary>
        /// Newest firmware by Date for the hardware of MaskRead (or of FirmwareInUse), set by Init.
        /// A firmware file chosen by hand lends it its RawFile.
        /// </summary>
        public Firmware FirmwareLastAvail { get; private set; }

        /// <summary>
        /// The firmware that was in use when the running update started.
        /// </summary>
        public Firmware FirmwareUpdateFrom { get; set; }

        /// <summary>
        /// True when the unit answers without an application firmware, so only an update can be
        /// done.
        /// </summary>
        public bool FirmwareMissed { get; set; }

        public bool IsUpdatingFirmware { get; set; }

        /// <summary>
        /// Bound by the update window, which closes when a finished flash sets it back to None.
        /// </summary>
        public EnumFirmwareUpdateType UpdateFirmwareType
        {
            get => _updateFirmwareType;
            set
            {
                _updateFirmwareType = value;
                OnPropertyChanged("UpdateFirmwareType");
            }
        }

        /// <summary>
        /// Translation code of the update step in progress.
        /// </summary>
        public string ProgressTradCode
        {
            get => _progressTradCode;
            set
            {
                _progressTradCode = value;
                OnPropertyChanged("ProgressTradCode");
            }
        }

        /// <summary>
        /// Progress of the update step, 0 to 100.
        /// </summary>
        public decimal PBValue
        {
            get => _pbValue;
            set
            {
                _pbValue = value;
                OnPropertyChanged("PBValue");
            }
        }

        /// <summary>
        /// The kit read from CONFIG_ECU: its code (empty when the data has no such kit), its name
        /// or text to show, and the number the unit holds.
        /// </summary>
        public string KitCodKit { get; set; } = string.Empty;

        public string KitVersion { get; set; } = string.Empty;

        public int KitConfigEcu { get; set; }

        /// <summary>
        /// Application version of the unit, "major.minor", from the CMD_READ_VERS reply kept in
        /// Dispaccio.MCUFWVers; null until a reply is kept.
        /// </summary>
        public string FirmwareReadVersion => ReadVersion(0);

        /// <summary>
        /// Application date from the same reply; DateTime.MinValue until a reply is kept.
        /// </summary>
        public DateTime FirmwareReadDate => ReadDate(0);

        public string FirmwareReadVerAndDate => VersionAndDate(0);

        /// <summary>
        /// Loader version and date, which the reply carries after the FE FE marker.
        /// </summary>
        public string LoaderReadVersion => ReadVersion(LoaderStart());

        public DateTime LoaderReadDate => ReadDate(LoaderStart());

        public string FirmwareReadLoadAndDate => VersionAndDate(LoaderStart());

        /// <summary>
        /// Runs when the parameters are built for the identified unit: looks up the newest
        /// firmware for its hardware and whether the unit needs it, mandatory when that firmware
        /// says so.
        /// </summary>
        public void Init()
        {
            int? hardwareId = MaskRead?.HardwareId ?? FirmwareInUse?.HardwareId;
            FirmwareLastAvail = hardwareId == null ? null : Dispaccio.Instance.FirmwarerList.Where(x => x.HardwareId == hardwareId).OrderByDescending(x => x.Date).FirstOrDefault();

            if (FirmwareInUse != null && FirmwareLastAvail != null && FirmwareLastAvail.Date > FirmwareInUse.Date)
            {
                UpdateFirmwareType = FirmwareLastAvail.UpdateMandatory ? EnumFirmwareUpdateType.Mandatory : EnumFirmwareUpdateType.Optional;
            }
            else
            {
                UpdateFirmwareType = EnumFirmwareUpdateType.None;
            }
        }

        /// <summary>
        /// The reply holds major, minor, day, month and a two-byte year in packed decimal (0x15 is
        /// 15), then the description, FE FE, and the loader in the same six bytes. -1 when there
        /// is no loader part.
        /// </summary>
        private static int LoaderStart()
        {
            byte[] reply = Dispaccio.Instance.MCUFWVers ?? new byte[0];
            for (int i = 6; i + 1 < reply.Length; i++)
            {
                if (reply[i] == 0xFE && reply[i + 1] == 0xFE)
                {
                    return i + 2;
                }
            }
            return -1;
        }

        private static int[] ReadSix(int start)
        {
            byte[] reply = Dispaccio.Instance.MCUFWVers ?? new byte[0];
            if (start < 0 || start + 6 > reply.Length)
            {
                return null;
            }
            int[] values = new int[6];
            for (int i = 0; i < 6; i++)
            {
                if (!int.TryParse(reply[start + i].ToString("X2"), out values[i]))
                {
                    return null;
                }
            }
            return values;
        }

        private static string ReadVersion(int start)
        {
            int[] values = ReadSix(start);
            return values == null ? null : values[0] + "." + values[1];
        }

        private static DateTime ReadDate(int start)
        {
            int[] values = ReadSix(start);
            int year = values == null ? 0 : values[4] * 100 + values[5];
            if (values == null || year < 1 || values[3] < 1 || values[3] > 12 || values[2] < 1 || values[2] > DateTime.DaysInMonth(year, values[3]))
            {
                return DateTime.MinValue;
            }
            return new DateTime(year, values[3], values[2]);
        }

        private static string VersionAndDate(int start)
        {
            string version = ReadVersion(start);
            return version == null ? null : version + " " + ReadDate(start).ToString("yyyy-MM-dd");
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
