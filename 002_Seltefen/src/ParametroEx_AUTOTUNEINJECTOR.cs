/*
 * Lets the user pick the injector for the auto-tune from InjectorList, stores the choice in
 * ApplicationStatus.TUNEMEMOINJ, and reports whether that injector's tune profile for the current
 * kit is 00 or 01. Options are keyed by injector code, and SetValore accepts only a code found in
 * the list. ValueBool resolves the stored code back through InjectorList and
 * InjectorKitTuneProfileList. The field is editable only at step 400.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_AUTOTUNEINJECTOR : ParametroEx
    {
        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNEINJECTOR()
        {
            this.Description = "txt_030";
            this.Init();
            SetOptions();
        }

        //#########################
        // PROPERTY
        //#########################
        public override object Value
        {
            // restituisco il valore di default
            get { return Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ; }
        }

        //#########################
        // METODI
        //#########################
        public override void SetOptions()
        {
            // effettuo la init
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();

            // reimposto
            Options.Clear();

            // ciclo su tutti gli iniettori presenti
            foreach (Models.Injector _itemInjector in Priv.Dispaccio.Instance.InjectorList)
            {
                // CodInjector is the key and Name is the label; two injectors with the same code
                // would make Dictionary.Add throw.
                Options.Add(_itemInjector.CodInjector, new ComboboxItemDefinition(_itemInjector.Name));
            }
        }

        /// <summary>
        /// The key is matched as text against CodInjector and then stored converted to int. An
        /// unknown key leaves TUNEMEMOINJ unchanged and raises no notification.
        /// </summary>
        public override void SetValore(object Key)
        {
            // effettu la ricerca
            Models.Injector _selectedInjector = Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => (x.CodInjector == Key.ToString()));

            // se trovato
            if (_selectedInjector != null)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ = Common.SELTEFENConvert.ToInt32(Key);

                // forzo
                this.ForceUPropertyChangedEvent();
            }
        }

        /// <summary>
        /// Blocks the calling thread for 300 ms, then copies ID_TIPO_INJ into TUNEMEMOINJ and
        /// raises the change notification, so Value then returns the injector type parameter's
        /// value.
        /// </summary>
        void ResetValue()
        {
            // ATTESA
            System.Threading.Thread.Sleep(300);

            // ASSEGNO
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value);

            // forzo
            this.ForceUPropertyChangedEvent();
        }

        //#########################
        // PROPERTY
        //#########################
        public override bool Enabled
        {
            get
            {
                // predisposizione
                bool _result = false;


                // rendo visibile lo step "400"
                if (Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) == 400)
                {
                    // Editable only at step 400, the step whose prompt is txt_432.
                    _result = true;
                }

                return _result;
            }
        }

        public String Brush
        {
            get
            {
                // Lit whenever Enabled is true.
                return Enabled ? "RossoAcceso" : "Transparent";
            }
        }

        /// <summary>
        /// Works only from the stored code: the injector must exist in InjectorList, and a profile
        /// must match both that code and FirmManager.KitCodKit. Any miss returns false, and the
        /// setter ignores what it is given.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                // valore
                bool _result = false;

                // effettuo un controllo per sapere se l'iniettore è di tipo filettato
                Models.Injector _selectedInjector = Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == Common.SELTEFENConvert.ToString( Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ));
                if (_selectedInjector != null)
                {
                    // cerco nella lista corretta
                    Models.InjectorKitTuneProfile _tempinjectorkittuneprofile = System.Linq.Enumerable.FirstOrDefault(Priv.Dispaccio.Instance.InjectorKitTuneProfileList, (Models.InjectorKitTuneProfile x) => x.CodInjector == Common.SELTEFENConvert.ToString(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ) && x.CodKit == Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit);
                    // CodTuneProfile is compared as text, so "00" or "01" give true, while "02" or
                    // "1" give false.
                    if (_tempinjectorkittuneprofile != null)
                    {
                        // restituisco solo se iniettore da avvitare
                        _result = (_tempinjectorkittuneprofile.CodTuneProfile == "00" || _tempinjectorkittuneprofile.CodTuneProfile == "01");
                    }
                }

                return _result;
            }

            set
            {
            }
        }
    }
}
