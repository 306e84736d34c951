/*
 * Looks up view-model members by name through reflection and returns them typed, giving null (or
 * an empty list) when the name does not match or reflection throws. A map name is turned into an
 * integer key through Shared.GetEnumAsDictionary, and the key picks a map from the shared
 * Dispaccio.Instance.ViewModelOneInstance rather than from this object. Nested helpers hold a
 * three-state button model and a device list keyed by MacAddress that tracks presence across a
 * scan: ResetPresente, then Add for each device found, then RimuoviDispositiviMancanti.
 * CommandHandler sends every command to one shared executor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using MyAdaptmapApp.Seltefen.Models;
using static Seltefen.Priv.Dispaccio;
using System.ComponentModel;
using static Seltefen.DispaccioBASE;
using System.Windows.Media.Animation;
using static Seltefen.Priv.DispaccioDevice;
namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {
        /// <summary>
        /// Finds a public property by exact name, but only if its declared type's simple name is
        /// "Parametro", so a property declared with a subclass type is rejected. A null name, a
        /// missing property or any exception (for example, a throwing getter) gives null.
        /// </summary>
        public Parametro GetParametroByName(string PName)
        {
            Parametro p = null;
            try
            {
                if (PName != null)
                {
                    var theParameter = GetType().GetProperty(PName);
                    if (theParameter != null && theParameter.PropertyType.Name == "Parametro")
                    {
                        p = theParameter.GetValue(this) as Parametro;
                    }
                }
            }
            catch { }

            return p;
        }

        public MapsData GetMapsDataByName(string mapName)
        {
            var common = new Shared();
            // FirstOrDefault on the key/value pairs returns a default pair when no value equals
            // mapName, so an unknown or null name yields key 0 and therefore the Carburation map,
            // not null.
            int mapType = common.GetEnumAsDictionary<EnumMapType>().Where(x => x.Value == mapName).FirstOrDefault().Key;
            return GetMapsDataByType(mapType);
        }


        /// <summary>
        /// Keys 0 to 10 and 13 each select one map; 11, 12 and any other value return null. The map
        /// is read from the singleton's ViewModelOneInstance, so the result follows that instance
        /// even when this object is a different one.
        /// </summary>
        public MapsData GetMapsDataByType(int mapType)
        {
            MapsData theMap = null;
            switch (mapType)
            {
                case 1:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz;
                    break;
                case 2:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas;
                    break;
                case 4:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto;
                    break;
                case 3:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis;
                    break;
                case 6:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas;
                    break;
                case 5:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis;
                    break;
                case 0:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Carburation;
                    break;
                case 7:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line;
                    break;
                case 8:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampBenz;
                    break;
                case 9:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineCampGas;
                    break;
                case 10:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation;
                    break;
                case 13:
                    theMap = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Contribution;
                    break;
                default:
                    theMap = null;
                    break;
            }
            return theMap;
        }


        public CompData GetCompDataByName(string CName)
        {
            CompData C = null;
            try
            {
                // The suffix is appended to the given name, so "X" looks up the property "X_Data".
                // No type name is checked; the as-cast gives null when the value is not CompData.
                var theParameter = GetType().GetProperty(CName + "_Data");
                if (theParameter != null)
                {
                    C = theParameter.GetValue(this) as CompData;
                }

            }
            catch { }

            return C;
        }

        public ParametroEx GetParametroEXByName(string PName)
        {

            ParametroEx p = null;
            try
            {
                if (PName != null)
                {
                    var theParameter = this.GetType().GetProperty(PName);
                    // Only properties whose declared type directly derives from a class named
                    // ParametroEx match; a property declared as ParametroEx itself has a different
                    // base-type name and returns null.
                    if (theParameter != null && theParameter.PropertyType.BaseType != null && theParameter.PropertyType.BaseType.Name == "ParametroEx")
                    {
                        p = theParameter.GetValue(this) as ParametroEx;
                    }
                }

            }
            catch { }
            return p;
        }

        public ParametroAxis_X GetParametroAxis_X_ByName(string PName)
        {
            ParametroAxis_X p = null;
            try
            {
                if (PName != null)
                {
                    var theParameter = this.GetType().GetProperty(PName);
                    // Exact type-name match, as in GetParametroByName; a null name or an exception
                    // gives null.
                    if (theParameter != null && theParameter.PropertyType.Name == "ParametroAxis_X")
                    {
                        p = theParameter.GetValue(this) as ParametroAxis_X;

                    }
                }
            }
            catch { }

            return p;
        }

        public ParametroAxis_Y GetParametroAxis_Y_ByName(string PName)
        {
            ParametroAxis_Y p = null;
            try
            {
                if (PName != null)
                {
                    var theParameter = this.GetType().GetProperty(PName);
                    // Same lookup as the X-axis version, matching the type name ParametroAxis_Y.
                    if (theParameter != null && theParameter.PropertyType.Name == "ParametroAxis_Y")
                    {
                        p = theParameter.GetValue(this) as ParametroAxis_Y;
                    }
                }
            }
            catch { }


            return p;

        }

        /// <summary>
        /// Returns the BindingParameters list of a property whose declared type derives directly
        /// from DatagridBase. A null name, a null property value or a missing BaseType throws
        /// inside the try and falls back to the empty list created first.
        /// </summary>
        public List<string> GetGridBindingParametersByGridClassName(string gridClassName)
        {
            var l = new List<string>();
            try
            {
                var theParameter = this.GetType().GetProperty(gridClassName);
                if (theParameter != null && theParameter.PropertyType.BaseType.Name == "DatagridBase")
                {
                    l = (theParameter.GetValue(this) as DatagridBase).BindingParameters;
                }
            }
            catch { }
            return l;
        }

        public ICommand btnCommand
        {
            get
            {
                // Created lazily, so each read returns the same handler until the setter runs.
                if (_btnCommand == null)
                {
                    _btnCommand = new CommandHandler();
                }
                return _btnCommand;
            }
            set
            {
                // The assigned value is ignored; any set replaces the handler with a new
                // CommandHandler.
                _btnCommand = new CommandHandler();
            }
        }


        public class BottoneCollaudoBTClass : INotifyPropertyChanged
        {
            private string _testoBottone = "START";
            private bool _abilitazioneBottone = true;
            /// <summary>
            /// Left at its default of 0, which is STOP, matching the initial "START" text and
            /// enabled state.
            /// </summary>
            private ViewModelOne.EnumStatoEsecuzioneCollaudo _staPistolando;
            public event PropertyChangedEventHandler PropertyChanged;
            public void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }


            /// <summary>
            /// Steps through a fixed cycle: STOP becomes IN_ESECUZIONE with text "STOP", that
            /// becomes IN_ARRESTO with the button disabled, and IN_ARRESTO returns to STOP with
            /// "START" and enabled. Each setter raises its own PropertyChanged, so a single toggle
            /// raises three notifications.
            /// </summary>
            public void ToggleStatoBottone()
            {
                switch (StaPistolando)
                {
                    case ViewModelOne.EnumStatoEsecuzioneCollaudo.STOP:
                        StaPistolando = ViewModelOne.EnumStatoEsecuzioneCollaudo.IN_ESECUZIONE;
                        TestoBottone = "STOP";
                        Enabled = true;
                        break;

                    case ViewModelOne.EnumStatoEsecuzioneCollaudo.IN_ESECUZIONE:
                        StaPistolando = ViewModelOne.EnumStatoEsecuzioneCollaudo.IN_ARRESTO;
                        TestoBottone = "IN FASE DI ARRESTO";
                        Enabled = false;
                        break;

                    case ViewModelOne.EnumStatoEsecuzioneCollaudo.IN_ARRESTO:
                        StaPistolando = ViewModelOne.EnumStatoEsecuzioneCollaudo.STOP;
                        TestoBottone = "START";
                        Enabled = true;
                        break;
                }

            }
            public ViewModelOne.EnumStatoEsecuzioneCollaudo StaPistolando
            {
                get { return _staPistolando; }
                set
                {
                    _staPistolando = value;
                    OnPropertyChanged("StaPistolando");
                }
            }
            public string TestoBottone
            {
                get { return _testoBottone; }
                set
                {
                    _testoBottone = value;
                    OnPropertyChanged("TestoBottone");
                }
            }
            public bool Enabled
            {
                get { return _abilitazioneBottone; }
                set
                {
                    _abilitazioneBottone = value;
                    OnPropertyChanged("Enabled");
                }
            }

        }


        public enum EnumStatoEsecuzioneCollaudo
        {
            STOP = 0,
            IN_ESECUZIONE = 1,
            IN_ARRESTO = 2
        }

        /// <summary>
        /// Changes are signalled only by a PropertyChanged for "Items", not by collection-change
        /// events, and Items returns a new list each time it is read.
        /// </summary>
        public class ObsDispositivi : List<DispositivoBT>, INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public enum EnumStatus
            {
                InRicerca,
                Fermo
            }

            private ObservableCollection<DispositivoBT> bts = new ObservableCollection<DispositivoBT>();
            /// <summary>
            /// Starts as Fermo, so the first ResetPresente clears the presence flags.
            /// </summary>
            private EnumStatus status = EnumStatus.Fermo;

            /// <summary>
            /// Deduplicates by MacAddress and returns true only when a new device was appended. For
            /// a known device it marks it present and takes the incoming name when the stored name
            /// contains ':'. Any exception, such as a null disp or a null stored Name, returns
            /// false.
            /// </summary>
            public bool Add(DispositivoBT disp)
            {
                try
                {
                    var m = this.FirstOrDefault(x => x.MacAddress == disp.MacAddress);
                    if (m == null)
                    {
                        // Devices with an empty MacAddress are never marked present here. After
                        // ResetPresente clears their flag, RimuoviDispositiviMancanti removes them
                        // unless Presente is set elsewhere.
                        if (disp.MacAddress != string.Empty) disp.Presente = true;
                        base.Add(disp);
                    }
                    else
                    {
                        if (m.MacAddress != string.Empty) m.Presente = true;
                        if (m.Name.Contains(":")) m.Name = disp.Name;
                    }

                    // Raised for both new and existing devices, so bound views refresh even when
                    // only a name or flag changed.
                    OnPropertyChanged("Items");
                    return m == null ? true : false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Flags are cleared only when no scan is in progress. A second call during the same
            /// scan leaves devices already found by Add still marked present.
            /// </summary>
            public void ResetPresente()
            {
                if (status == EnumStatus.Fermo)
                {
                    ForEach(x => x.Presente = false);
                }
                status = EnumStatus.InRicerca;
            }
            public void RimuoviDispositiviMancanti()
            {
                // Uses a ToList snapshot because removing from a List while enumerating it
                // directly would throw InvalidOperationException. For example, with A and B
                // listed, ResetPresente then Add(A) leaves B unmarked, so only B is removed.
                foreach (DispositivoBT x in this.Where(x => x.Presente == false).ToList())
                {
                    Remove(x);
                }
                // Returning to Fermo lets the next ResetPresente clear the flags again.
                status = EnumStatus.Fermo;
                OnPropertyChanged("Items");
            }

            public List<DispositivoBT> Items
            {
                get
                {
                    try
                    {
                        // Returns a copy, so callers iterating it are unaffected by later Add or
                        // Remove calls; any exception while copying gives null.
                        return this.ToList();
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
        }
    }

    public class CommandHandler : ICommand
    {
        /// <summary>
        /// Always executable, so CanExecuteChanged never needs to fire; its add and remove
        /// accessors keep no subscribers.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }
        public void Execute(object parameter)
        {
            // The command parameter is passed unchanged to the shared ExecuteCommand, which
            // decides what action to run.
            Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand(parameter);
        }
    }
}
