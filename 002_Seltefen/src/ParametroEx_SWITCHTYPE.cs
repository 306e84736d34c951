/*
 * Switch-type choice between options 0 and 1, stored in the user profile as SwitchTypeUI. Value
 * reads the profile directly, and writes go through recalculate, which saves the choice and sets
 * which of the PR083 and PR151 areas is visible. The constructor runs recalculate with the saved
 * value so the visibility matches it from the start.
 */
using System.Collections.Generic;
using System.Windows;
namespace Seltefen
{
    public class ParametroEx_SWITCHTYPE : ParametroEx
    {
        public Visibility PR083Visibility { get; set; }
        public Visibility PR151Visibility { get; set; } = Visibility.Collapsed;
        public ParametroEx_SWITCHTYPE()
        { 
            Description = "txt_636";

            Init();

            SetOptions();

            recalculate(Priv.Dispaccio.Instance.UserProfileSettingsInUse.SwitchTypeUI);
        }
        public override object Value
        {
            get => Priv.Dispaccio.Instance.UserProfileSettingsInUse.SwitchTypeUI;
            // The cast needs a boxed int; any other boxed type throws InvalidCastException.
            set => recalculate((int)value);
        }
        public override void SetOptions()
        {//LOCALIZABLE
            // Options is cleared before the two entries are added, so calling this again does not
            // fail on duplicate dictionary keys.
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("switch_000")));
            Options.Add(1, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("switch_001")));
        }
        /// <summary>
        /// Applies the choice and then shows the txt_637 alert.
        /// </summary>
        public override void SetValore(object Key)
        {
            Value = Key;
            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_637"), true);

        }
        public override bool Enabled => true;

        /// <summary>
        /// Key 1 shows PR151. Any other key, out of range ones included, is saved as 0 and shows
        /// PR083.
        /// </summary>
        public void recalculate(int key)
        {
            switch (key)
            {
                case 1:
                    {
                        PR083Visibility = Visibility.Collapsed;
                        PR151Visibility = Visibility.Visible;
                        Priv.Dispaccio.Instance.UserProfileSettingsInUse.SwitchTypeUI = 1;
                        break;
                    }
                default:
                    {
                        PR083Visibility = Visibility.Visible;
                        PR151Visibility = Visibility.Collapsed;
                        Priv.Dispaccio.Instance.UserProfileSettingsInUse.SwitchTypeUI = 0;
                        break;
                    }
            }
        }
    }
}
