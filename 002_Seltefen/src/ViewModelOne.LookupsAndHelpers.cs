/*
 * Gives the view model a three-state start/stop button model, a list of devices deduplicated by
 * MacAddress, and lookups that use reflection to fetch parameter, axis, grid and component objects
 * from the view model's own properties by name. Map lookups by name or by numeric type return map
 * data held on the view model instance reached through Dispaccio.Instance. The command exposed
 * here passes its execution on to a shared handler. A device scan runs ResetPresente, then Add for
 * each device found, then RimuoviDispositiviMancanti; these share the Presente flags and a private
 * scan status.
 */
using System; 
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Seltefen.Models;
using System.ComponentModel;
using Seltefen;
using Seltefen.Priv;
using System.Reflection;
using Seltefen.Common;

namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {

        /// <summary>
        /// States cycled by ToggleStatoBottone; the default value STOP matches the button's initial
        /// "START" text and enabled state.
        /// </summary>
        public enum EnumStatoEsecuzioneCollaudo { STOP, IN_ESECUZIONE, IN_ARRESTO };
        public class BottoneCollaudoBTClass : INotifyPropertyChanged
        {
            private EnumStatoEsecuzioneCollaudo _staPistolando;

            public event PropertyChangedEventHandler PropertyChanged;
            public void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }


            /// <summary>
            /// Cycles STOP to IN_ESECUZIONE to IN_ARRESTO and back to STOP. The label shows what
            /// the next press does, so it reads "STOP" while running. In IN_ARRESTO, Enabled is
            /// false, so the button stays disabled until another call returns it to STOP.
            /// </summary>
            public void ToggleStatoBottone()
            {
                switch (this.StaPistolando)
                {
                    case EnumStatoEsecuzioneCollaudo.STOP:
                        this.StaPistolando = EnumStatoEsecuzioneCollaudo.IN_ESECUZIONE;
                        this.TestoBottone = "STOP";
                        this.Enabled = true;
                        break;


                    case EnumStatoEsecuzioneCollaudo.IN_ESECUZIONE:
                        this.StaPistolando = EnumStatoEsecuzioneCollaudo.IN_ARRESTO;
                        this.TestoBottone = "IN FASE DI ARRESTO";
                        this.Enabled = false;
                        break;

                    case EnumStatoEsecuzioneCollaudo.IN_ARRESTO:
                        this.StaPistolando = EnumStatoEsecuzioneCollaudo.STOP;
                        this.TestoBottone = "START";
                        this.Enabled = true;
                        break;
                }


            }


            public EnumStatoEsecuzioneCollaudo StaPistolando
            {
                get { return _staPistolando; }
                set
                {
                    _staPistolando = value;
                    OnPropertyChanged("StaPistolando");

                }
            }
            private string _testoBottone = "START";
            public String TestoBottone
            {
                get { return _testoBottone; }
                set
                {
                    _testoBottone = value;
                    OnPropertyChanged("TestoBottone");

                }
            }
            private bool _abilitazioneBottone = true;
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

        /// <summary>
        /// Derives from List, so the list itself raises no change events; consumers learn of
        /// changes only through the "Items" PropertyChanged notification raised by Add and
        /// RimuoviDispositiviMancanti.
        /// </summary>
        public class ObsDispositivi : List<DispositivoBT>,INotifyPropertyChanged
        {
            private ObservableCollection<DispositivoBT> bts = new ObservableCollection<DispositivoBT>();
            public event PropertyChangedEventHandler PropertyChanged;
            public void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
           

            /// <summary>
            /// Returns true only when a new device is appended. When a device with the same
            /// MacAddress is already stored, that stored object is kept and updated, and the method
            /// returns false. Any exception also yields false.
            /// </summary>
            public bool Add(DispositivoBT disp)
            {
                try
                {
                    DispositivoBT d = this.FirstOrDefault(x => x.MacAddress == disp.MacAddress);
                    if(d == null)
                    {
                        // A device with an empty MacAddress is appended without being marked
                        // present. A later device with an empty MacAddress matches this one, so it
                        // is not appended.
                        if(disp.MacAddress != string.Empty)
                        {
                            disp.Presente = true;
                        }

                        base.Add(disp);
                    }
                    else
                    {
                        if(d.MacAddress != string.Empty)
                        {
                            d.Presente = true;
                        }
                       
                        // The stored name is replaced only when it contains a colon. For example,
                        // a stored Name "X:Y" becomes the incoming device's name, while a stored
                        // "Sensor" is kept. A null stored Name throws here, and the catch turns
                        // that into false.
                        if (d.Name.Contains(":"))
                        {
                            d.Name = disp.Name;
                        }

                    }
                    OnPropertyChanged("Items");
                    return (d == null);
                }
                catch (Exception)
                {
                   
                    return false;
                }
                

            }

            public enum EnumStatus:int { InRicerca,Fermo};

            private EnumStatus status = EnumStatus.Fermo; 
            /// <summary>
            /// Flags are cleared only when status is Fermo. Repeated calls during one scan
            /// therefore do not wipe the flags already set by that scan's Add calls.
            /// </summary>
            public void ResetPresente()
            {
                if(status == EnumStatus.Fermo)
                {
                    this.ForEach(x => {
                       
                        x.Presente = false;
                    });
                }
                status = EnumStatus.InRicerca;
            }

            /// <summary>
            /// Removes every device not marked present since the last reset. The candidates are
            /// copied with ToList first, because removing items while enumerating the list itself
            /// would throw. Setting status back to Fermo lets the next ResetPresente clear the
            /// flags again.
            /// </summary>
            public void RimuoviDispositiviMancanti()
            {
                List<DispositivoBT> ls = this.Where(x => x.Presente == false).ToList();
                foreach (DispositivoBT disp in ls)
                {
                    this.Remove(disp);
                }
                status = EnumStatus.Fermo;
                OnPropertyChanged("Items");
            }

            /// <summary>
            /// Returns a fresh copy on each read, so a binding gets a new list reference every time
            /// "Items" is notified.
            /// </summary>
            public List<DispositivoBT> Items
            { 
                get {
                    try
                    {
                        return this.ToList();
                    }
                    catch (Exception)
                    {
                        
                        return null;
                    }
                    
                }
            }

          

        }


        /// <summary>
        /// Looks up a public instance property with exactly this name on the runtime type. The
        /// value is returned only when the property's type name is exactly "Parametro", so a
        /// property typed as a subclass does not match. A null name, a missing property or any
        /// exception gives null.
        /// </summary>
        public Parametro GetParametroByName(string PName)
        {
            Parametro p = null;
            try
            {
                if (PName != null)
                {
                    PropertyInfo pInf = this.GetType().GetProperty(PName);
                    if ((pInf != null ? pInf.PropertyType.Name : null) == "Parametro")
                    {
                        p = (Parametro)pInf.GetValue(this);
                    }
                }
            }
            catch {
            }
            return p;
        }

        public MapsData GetMapsDataByName(string mapName)
        {
            var s = new Shared();

            // Finds the enum key whose dictionary value equals mapName, then resolves it through
            // GetMapsDataByType.
            EnumMapType mt = (EnumMapType)s.GetEnumAsDictionary<EnumMapType>().Where(x => x.Value == mapName).FirstOrDefault().Key;
            return this.GetMapsDataByType((int)mt);
        }

        /// <summary>
        /// Reads from Dispaccio.Instance.ViewModelOneInstance rather than this, so the result
        /// always comes from that shared instance. A type with no case returns null.
        /// </summary>
        public MapsData GetMapsDataByType(int mapType)
        {
            MapsData m = null;

            switch (mapType)
            {
                case (int)EnumMapType.ADAPT_BENZ:
                    m = Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz;
                    break;

                case (int)EnumMapType.ADAPT_GAS:
                    m = Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas;
                    break;

                case (int)EnumMapType.ADAPT_ISTO:
                    m = Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto;
                    
                    break;

                case (int)EnumMapType.ADAPT_RIS:
                    m = Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis;

                    break;

                case (int)EnumMapType.ADAPT_OBD_GAS:
                    m = Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas;
                    break;

                case (int)EnumMapType.ADAPT_OBD_RIS:
                    m = Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis;
                    break;


                case (int)EnumMapType.CARBURATION:
                    m = Dispaccio.Instance.ViewModelOneInstance.Carburation;
                    break;

                case (int)EnumMapType.LINEARITA:
                    m = Dispaccio.Instance.ViewModelOneInstance.Line;
                    break;


                case (int)EnumMapType.LINEARITA_BENZ:
                    m = Dispaccio.Instance.ViewModelOneInstance.LineCampBenz;
                    break;


                case (int)EnumMapType.LINEARITA_GAS:
                    m = Dispaccio.Instance.ViewModelOneInstance.LineCampGas;
                    break;

                case (int)EnumMapType.LINEARITA_CARBURATION:
                    m = Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation;
                    break;

                case (int)EnumMapType.CONTRIBUTIONS:
                    m = Dispaccio.Instance.ViewModelOneInstance.Contribution;
                    break;

                default:
                    m = null;
                    break;
            }
            return m;
        }

        /// <summary>
        /// The property name gets "_Data" appended; for example, "Pump" looks up "Pump_Data". The
        /// type is not checked first, so a property of another type fails the cast, and the catch
        /// returns null.
        /// </summary>
        public CompData GetCompDataByName(string CName)
        {
            CompData c = null;
            try
            {
                PropertyInfo pInf = this.GetType().GetProperty(CName + "_Data");
                if (pInf != null)
                {
                    c = (CompData)pInf.GetValue(this);
                }
            }
            catch
            {
            }


            return c;
        }

        public ParametroEx GetParametroEXByName(string PName)
        {
            ParametroEx p = null;
            try
            {
                if (PName != null)
                {
                    PropertyInfo pInf = this.GetType().GetProperty(PName);
                    // The match is on the name of the property type's direct base class. Only
                    // properties whose type derives directly from a class named ParametroEx are
                    // returned; a property declared as ParametroEx itself does not match.
                    if ((pInf != null ? pInf.PropertyType.BaseType?.Name : null) == "ParametroEx")
                    {
                        p = (ParametroEx)pInf.GetValue(this);
                    }
                }
            }
            catch {
            }
            return p;
        }

        /// <summary>
        /// Uses the same exact-type-name lookup as GetParametroByName, but for ParametroAxis_X; a
        /// null name, a missing property or a failure gives null.
        /// </summary>
        public ParametroAxis_X GetParametroAxis_X_ByName(string PName)
        {
            ParametroAxis_X p = null;
            try
            {
                if (PName != null)
                {
                    PropertyInfo pInf = this.GetType().GetProperty(PName);
                    if ((pInf != null ? pInf.PropertyType.Name : null) == "ParametroAxis_X")
                    {
                        p = (ParametroAxis_X)pInf.GetValue(this);
                    }
                }
            }
            catch
            {
            }
            return p;
        }


        /// <summary>
        /// Uses the same exact-type-name lookup for ParametroAxis_Y, with the same null result when
        /// nothing matches.
        /// </summary>
        public ParametroAxis_Y GetParametroAxis_Y_ByName(string PName)
        {
            ParametroAxis_Y p = null;
            try
            {
                if (PName != null)
                {
                    PropertyInfo pInf = this.GetType().GetProperty(PName);
                    if ((pInf != null ? pInf.PropertyType.Name : null) == "ParametroAxis_Y")
                    {
                        p = (ParametroAxis_Y)pInf.GetValue(this);
                    }
                }
            }
            catch
            {
            }
            return p;
        }

        /// <summary>
        /// Gives an empty list, not null, when the property is missing or does not derive directly
        /// from DatagridBase. A property typed as object has a null BaseType; that throws, and the
        /// catch keeps the empty list. On a match, the grid's own BindingParameters list is
        /// returned.
        /// </summary>
        public List<string> GetGridBindingParametersByGridClassName(string gridClassName)
        {
            List<string> p = new List<string>();
            try
            {
                PropertyInfo pInf = this.GetType().GetProperty(gridClassName);
                if ((pInf != null ? pInf.PropertyType.BaseType.Name : null) == "DatagridBase")
                {
                    p = ((DatagridBase)pInf.GetValue(this)).BindingParameters;
                }
            }
            catch
            {
            }
            return p;
        }




        /// <summary>
        /// Creates the handler lazily on first read. The setter ignores the assigned value and
        /// installs a fresh CommandHandler.
        /// </summary>
        public ICommand btnCommand
        {
            get
            {
                return _btnCommand ?? (_btnCommand = new CommandHandler());
            }
            set
            {
                this._btnCommand = new CommandHandler();
            }
        }
    }
        
    /// <summary>
    /// CanExecute is always true, and the CanExecuteChanged accessors discard handlers, so the
    /// command never reports itself disabled. Execute hands the parameter to
    /// Dispaccio.Instance.CommonUseIntance.ExecuteCommand.
    /// </summary>
    public class CommandHandler : ICommand
    {
        public bool CanExecute(object parameter) { return true; }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand(parameter);
        }
    }

}
