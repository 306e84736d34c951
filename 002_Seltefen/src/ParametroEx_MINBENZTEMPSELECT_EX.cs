#pragma warning disable CA1827, CA1826
namespace Seltefen
{
    using Common;
    using Models;
    using Priv;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Classe custom parametro
    /// <para></para>
    /// </summary>
    public class ParametroEx_MINBENZTEMPSELECT_EX : ParametroEx, INotifyPropertyChanged
    {
        public ParametroEx_MINBENZTEMPSELECT_EX()
        {

            ParaNameList.Add("MINBENZTEMPSELECT");

            // Inizializza il parametro impostando il valore del repository
            Init();
            //Setta le opzioni di selezione prima del caricamento della form.
            SetOptions();
        }

        /// <summary>
        /// This is the text shown beside the selection. An auto-property does not notify, so the
        /// SelectedValue setter raises the change by hand.
        /// </summary>
        public string DescriptionInfo { get; set; }

        /// <summary>
        /// Gets or sets Return or set the selected key value.<br/>
        /// This value is Bind from WPF form with a combobox <see cref="ComboboxEx"/>
        /// </summary>
        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                return base.SelectedValue;
            }

            set
            {
                // The base selection is stored first, then the text is rebuilt.
                base.SelectedValue = value;
                // Key "0" shows txt_572 followed by the kit default MINTEMPGAS and txt_022. Any
                // other key shows txt_573.
                if (value.Key.ToString() == "0")
                {
                    this.DescriptionInfo = Dispaccio.Instance.GetTranslation("txt_572") + $"{Dispaccio.Instance.ViewModelOneInstance.MINTEMPGAS.DefaultCurrentKitValue}{Dispaccio.Instance.GetTranslation("txt_022")}";
                }
                else
                {
                    this.DescriptionInfo = Dispaccio.Instance.GetTranslation("txt_573");
                }

                this.PropertyChangedCustom("DescriptionInfo");
            }
        }
    }
}
