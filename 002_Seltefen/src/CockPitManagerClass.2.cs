/*
 * Exposes read-only visibility flags for the cockpit, each recomputed on every read from the
 * shared Dispaccio singleton: the hardware of the firmware in use, the OBD mask, the user level
 * and Execution.Talneto. Nothing is cached, so a bound view only picks up a change when
 * PropertyChanged is raised. ForceUPropertyChangedEvent raises it for four of the flags;
 * ShowCorrOBD, ShowLambda2 and ShowLevelBtn are not included there.
 */
using System.ComponentModel;
using Seltefen.Priv;

namespace Seltefen
{
    public class CockPitManagerClass : INotifyPropertyChanged, IObserver
    {
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool ShowBank1
        {
            // A null Hardware gives false through the ?? fallback.
            get { return Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD ?? false; }
        }

        public bool ShowBank2
        {
            get
            {
                bool ret = false;
                // The second bank needs OBD hardware with more than four cylinders, for example
                // NCil 6 gives true and NCil 4 gives false. A null Hardware makes the lifted
                // comparison false.
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD ?? false)
                    if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.NCil > 4)
                        ret = true;
                return ret;
            }
        }

        public bool ShowCorrOBD
        {
            get { return Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD ?? false; }
        }

        public bool ShowLambda2
        {
            // With a null Hardware the lifted >= comparison is false, so at least two reported
            // input channels are required.
            get { return Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.NumLambdaInputChannels >= 2; }
        }

        public bool ShowLevelBtn
        {
            get 
            {
                // Always hidden when Talneto is set. Otherwise shown only when KeyUserLevel is 0.
                if (Execution.Talneto)
                    return false;

                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel == 0; 
            }
        }

        public bool ShowOBDExpert
        {
            get
            {
                // Needs both OBD hardware and a user level at or above Expert in the enum's order.
                if ((Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD ?? false) &&
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert)
                    return true;

                return false;
            }
        }

        public bool ShowBank2OnlyConnect
        {
            get
            {
                bool ret = false;
                // Same cylinder rule as ShowBank2, with the added condition that OBD_MASK is set.
                if (
                    (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD ?? false)
                    &&  Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                    )
                    if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.NCil > 4)
                        ret = true;
                return ret;
            }
        }


        public void ForceUPropertyChangedEvent()
        {
            // Raises one notification per flag so bindings re-read these four getters.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowBank1)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowBank2)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowOBDExpert)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowBank2OnlyConnect)));
        }
    }
}
