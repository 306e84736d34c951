/*
 * Handles the key-off toggle. Below Internal level it is disabled while OBDSWICTHTOBENZ,
 * OBDSELECTIVERESET or ABILERASEKEYON_MASK is active, but never while the toggle is on itself, so
 * it can always be switched off. Turning it on while FILO_RPM_MASK is set shows an alert instead
 * of writing a value.
 */
using Seltefen.Common;
using Seltefen.Priv;
namespace Seltefen
{
    public class ParametroEx_OBDSPIAKEYOFF : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDSPIAKEYOFF()
        {
            ParaNameList.Add(ParametersNameList.ABILERASEKEYOFF_MASK.ToString());
            Init();
        }
        #endregion Constructors

        public override bool Enabled
        {
            get
            {
                bool result = true;
                // When the toggle is already on, this check is skipped and the result stays true.
                if (!ValueBool)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.OBDSWICTHTOBENZ.ValueBool ||
                        Dispaccio.Instance.ViewModelOneInstance.OBDSELECTIVERESET.ValueBool ||
                        Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYON_MASK.ValueBool)
                        result = false;
                }
                return result || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Internal);
            }
        }

        public override void SetValore(object Key)
        {
            // base.SetValore is not called here, so nothing is written; if the
            // ABILERASEKEYOFF_MASK message parameter exists, it gets a change event with true.
            if (SELTEFENConvert.ToBoolean(Key) && Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_091"), true);
                Models.MessageParameter parametroMessageOff = Dispaccio.Instance.GetMessageParameter(ParametersNameList.ABILERASEKEYOFF_MASK.ToString());
                if (parametroMessageOff.Exist())
                    parametroMessageOff.DoChangeEvent(true);
            }
            else
            {
                base.SetValore(Key);
            }
        }
    }
}
