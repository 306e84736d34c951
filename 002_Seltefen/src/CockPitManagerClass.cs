/*
 * Exposes read-only flags for data binding that decide which cockpit elements are visible. Each
 * flag is computed afresh on every read from the hardware description of the firmware in use and
 * from the application status held by Priv.Dispaccio.Instance.ViewModelOneInstance. Nothing is
 * cached, so a bound view sees a change only after PropertyChanged is raised, which
 * ForceUPropertyChangedEvent does for four of the flags. The getters that read hardware need the
 * view model, its FirmManager and FirmwareInUse to be non-null. Only Hardware may be null, and
 * then each comparison on it comes out false.
 */
using System;
using System.ComponentModel;
using Seltefen.Priv;

namespace Seltefen
{
    public class CockPitManagerClass : INotifyPropertyChanged, IObserver
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Same test as ShowCorrOBD: true only when Hardware exists and reports OBD.
        /// </summary>
        public bool ShowBank1
        {
            get
            {
                return Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD == true;
            }
        }

        /// <summary>
        /// Needs OBD and NCil above 4, so NCil 6 gives true and 4 gives false. A null Hardware
        /// makes the lifted comparison false.
        /// </summary>
        public bool ShowBank2
        {
            get
            {
                bool ret = false;
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD == true)
                {
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.NCil > 4 ) 
                    {
                        ret = true;
                    }  
                }
                return ret;
            }
        }

        public bool ShowCorrOBD
        {
            get
            {
                return Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD == true;
            }
        }

        /// <summary>
        /// True when Hardware reports two or more lambda input channels; a null Hardware gives
        /// false.
        /// </summary>
        public bool ShowLambda2
        {
            get
            {
                return Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.NumLambdaInputChannels >= 2;
            }
        }

        public bool ShowLevelBtn
        {
            get
            {
                // Talneto hides the button whatever the level. Otherwise the button shows only
                // while KeyUserLevel is 0.
                if (Execution.Talneto == true)
                {
                    return false;
                }
                return Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel == 0;
            }
        }

        //mostra i pulsanti obd nella versione expert
        public bool ShowOBDExpert
        {
            get
            {
                // UserLevel is compared as its integer value. With OBD present, a level of 20 or
                // above gives true and 19 gives false.
                if ((Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD == true) && (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 20)
                {
                    return true;
                }
                return false;
            }
        }

        //mostra la il banco 2 se è connesso
        public bool ShowBank2OnlyConnect
        {
            get
            {
                bool ret = false;
                // Like ShowBank2, but OBD_MASK.ValueBool must also be true. OBD_MASK is evaluated
                // only when the OBD test passes, and it must be non-null then.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD == true && Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == true)
                {
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.NCil > 4 )
                    {
                        ret = true;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Raises change notifications for ShowBank1, ShowBank2, ShowOBDExpert and
        /// ShowBank2OnlyConnect only; ShowCorrOBD, ShowLambda2 and ShowLevelBtn are not announced
        /// by this call.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowBank1"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowBank2"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowOBDExpert"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowBank2OnlyConnect"));
        }
    }
}
