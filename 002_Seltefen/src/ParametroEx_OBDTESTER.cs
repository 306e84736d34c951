using System;
using Seltefen.Common;
using Seltefen.Priv;
namespace Seltefen
{

    /// <summary>
    /// OBD tester entry. It needs OBD hardware and a TABPIDREQOBD_00 parameter, and the Fentalia
    /// level always sees it.
    /// </summary>
    public class ParametroEx_OBDTESTER : ParametroEx
    {
        public ParametroEx_OBDTESTER()
        {
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            Init();
        }
        public override Boolean Visible
        {
            get
            {
                return (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD && Dispaccio.Instance.ViewModelOneInstance.TABPIDREQOBD_00.Exist)
                     || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
            }
        }
        public override Boolean Enabled
        {
            get
            {
                Boolean en = false;
                // On distributions that allow a no-password level, that level can never use the
                // tester, even when the mask is set.
                if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel 
                    && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.NoPassword)
                {
                    en = false;
                }
                else
                {
                    // A mandatory firmware update blocks the tester unless the user level is
                    // Fentalia.
                    en = (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType != EnumFirmwareUpdateType.Mandatory && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                         || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia;
                }

                return en;
            }
        }
    }
}
