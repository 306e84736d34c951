/*
 * Exposes flags for the menu buttons, each recomputed on every read from Dispaccio.Instance. The
 * map style comes from MAT_RETTA_MASK, the contribution map from the global Maps list and
 * MaxPwr_EX, and the lambda and OBD features from the hardware descriptions and the user level. A
 * null ViewModelOneInstance gives a fixed default rather than an exception.
 * ForceUPropertyChangedEvent notifies only the three map-related flags.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    public class MenuBtnManager : INotifyPropertyChanged, IObserver
    {
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        public MenuBtnManager()
        {
            // Both counters start at 2 here instead of their field default of 0; their setters
            // raise no notification.
            MapLineBothAvail = 2;
            MapLineBothSelected = 2;
        }

        private int MapLineBothAvailVar = 0;
        public int MapLineBothAvail
        {
            get { return MapLineBothAvailVar; }
            set { MapLineBothAvailVar = value; }
        }

        private int MapLineBothSelectedVar = 0;
        public int MapLineBothSelected
        {
            get { return MapLineBothSelectedVar; }
            set { MapLineBothSelectedVar = value; }
        }

        /// <summary>
        /// True only when the view model and the mask both exist and the mask is set.
        /// </summary>
        public bool HasLineMap
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK != null && Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Always the negation of HasLineMap: a missing view model or mask counts as a full map.
        /// </summary>
        public bool HasFullMap
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK != null)
                    {
                        if (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                            return true;
                        else
                            return false;
                    }
                    else
                        return true;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// Unlike HasOBD and HasLambda, this reads MaskRead.Hardware, not FirmwareInUse.Hardware,
        /// and gives false without a view model.
        /// </summary>
        public bool HasLambdaEmulation
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // The Fentalia level always gets lambda emulation. Otherwise at least one
                    // output channel is needed, and missing hardware gives false.
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                        return true;
                    else
                        return Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.Hardware?.NumLambdaOutputChannels > 0;
                }
                else
                    return false;
            }
        }

        public bool HasContribMap
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // Searches the global Maps list for any map of type MAPP_CONTRIB; the view
                    // model only has to be non-null.
                    if (Dispaccio.Instance.Maps.FirstOrDefault<Map>(x => x.Type == (int)EnumMapType.MAPP_CONTRIB) != null)
                        return true;
                }
                return false;
            }
        }

        public bool ContribMapEnabled
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // Only the presence of MAXPWRMASK_EX is checked, not its value. MaxPwr_EX must
                    // equal exactly 10.0, so 9.99 gives false.
                    if (Dispaccio.Instance.ViewModelOneInstance.MAXPWRMASK_EX != null && Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX != null && Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ValueDouble == 10.0)
                        return true;
                }
                return false;
            }
        }

        public bool HasOBD
        {
            // Null-conditionals on both the view model and Hardware fall back to false.
            get { return Dispaccio.Instance.ViewModelOneInstance?.FirmManager.FirmwareInUse.Hardware?.OBD ?? false; }
        }

        public bool HasLambda
        {
            // A null view model or Hardware makes the lifted comparison false; at least one input
            // channel gives true.
            get { return Dispaccio.Instance.ViewModelOneInstance?.FirmManager.FirmwareInUse.Hardware?.NumLambdaInputChannels > 0; }
        }



        /// <summary>
        /// HasLambdaEmulation, HasContribMap, HasOBD and HasLambda are not notified here.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasFullMap)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasLineMap)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ContribMapEnabled)));
        }
    }
}
