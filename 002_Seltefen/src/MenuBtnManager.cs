/*
 * Supplies the flags that decide which menu buttons appear, each read live from
 * Priv.Dispaccio.Instance: the view model's map masks and hardware descriptions, the application
 * user level and the loaded map list. Most getters return false when the view model is null, but
 * HasFullMap returns true in that case, so the line-map and full-map flags behave as a pair.
 * Nothing is cached, so ForceUPropertyChangedEvent must be called to announce the map-related
 * flags after their underlying values change. The two integer properties are plain settable state
 * that starts at 2.
 */
using System.ComponentModel;
using System.Linq;

namespace Seltefen
{
    public class MenuBtnManager : INotifyPropertyChanged, IObserver
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        //utilizzate per declinare le icone delle tavole
        public MenuBtnManager()
        {
            MapLineBothAvail = 2;
            MapLineBothSelected = 2;
        }

        /// <summary>
        /// Plain auto-properties with no notification of their own, so setting them raises no
        /// PropertyChanged.
        /// </summary>
        public int MapLineBothAvail { get; set; }
        public int MapLineBothSelected { get; set; }

        /// <summary>
        /// True only when the view model and MAT_RETTA_MASK both exist and the mask's ValueBool is
        /// true.
        /// </summary>
        public bool HasLineMap
        {
            get
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK != null && Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool == true)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Complement of HasLineMap: a null view model or null mask gives true, and an existing
        /// mask gives the negation of ValueBool. So when ValueBool is true or false, exactly one of
        /// the two flags is true.
        /// </summary>
        public bool HasFullMap
        {
            get
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK != null)
                {
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool == false)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
        }

        public bool HasLambdaEmulation
        {
            get
            {
                //emulazione lambda anche se non presente hw
                if (Priv.Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // The Fentalia level enables emulation whatever the hardware. Other levels
                    // need at least one lambda output channel. A null Hardware makes the
                    // comparison false.
                    if(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                    {
                        return true;
                    }
                    else
                    {
                        // Reads MaskRead.Hardware, not FirmwareInUse.Hardware as HasOBD and
                        // HasLambda do, so FirmManager and MaskRead must be non-null here.
                        return Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.Hardware?.NumLambdaOutputChannels > 0 ;
                    }
                }
                return false;
            }
        }

        public bool HasContribMap
        {
            get
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // Searches Priv.Dispaccio.Instance.Maps rather than the view model, so Maps
                    // must be non-null. Any map whose Type equals MAPP_CONTRIB as an integer makes
                    // the flag true.
                    Models.Map tmpMap = Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.MAPP_CONTRIB);
                    if (tmpMap != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool ContribMapEnabled
        {
            get
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // MAXPWRMASK_EX and MaxPwr_EX must both exist, and ValueDouble must equal 10
                    // exactly: 10.0 gives true and 9.99 gives false. The mask is only tested for
                    // null; only MaxPwr_EX's value is read.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPWRMASK_EX != null && Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX != null && Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ValueDouble == 10d)
                    {
                        return true;
                    }
                }
                return false;
            }
        }


        public bool HasOBD
        {
            get
            {
                // No view model or a null Hardware gives false.
                return (Priv.Dispaccio.Instance.ViewModelOneInstance?.FirmManager.FirmwareInUse.Hardware?.OBD == true);
            }
        }

        public bool HasLambda
        {
            get
            {
                // A null view model or Hardware makes the lifted comparison false; one or more
                // input channels gives true.
                return Priv.Dispaccio.Instance.ViewModelOneInstance?.FirmManager.FirmwareInUse.Hardware?.NumLambdaInputChannels > 0;
            }
        }

        /// <summary>
        /// Announces HasFullMap, HasLineMap and ContribMapEnabled only. HasLambdaEmulation,
        /// HasContribMap, HasOBD and HasLambda get no notification from this call.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HasFullMap"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HasLineMap"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ContribMapEnabled"));
        }
    }
}
