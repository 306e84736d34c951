/*
 * Keeps an on/off 16-bit setting picked from a two-entry options table, and owns bit 256 of the
 * shared Giotto.ElementToChange mask. The constructor runs Init before SetOptions. SetValore maps
 * a chosen key to its ComboboxItemDefinition and writes that definition's Value through the Value
 * setter. The Value setter sets ValueBool, so any choice, including "OFF NO TRAD", marks bit 256
 * as changed.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Seltefen
{
    public class ParametroEx_LED_COM_PH_EX : ParametroEx
    {
        #region Declarations
        private ushort _light;
        private bool _flag = false;
        public const int Position = 256;
        #endregion Declarations

        #region Constructors
        public ParametroEx_LED_COM_PH_EX()
        {
            this.Init();
            SetOptions();
        }
        #endregion Constructors


        public override string Description
        {
            get => "Questo fa luce NO TRAD";
            set { }
        }
        public override bool Enabled
        {
            get => true;
        }

        public override void SetOptions()
        {
            // Replaces the whole table on each call, so repeated calls never add duplicate keys.
            Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Add("ON NO TRAD", new ComboboxItemDefinition("16"));
            Options.Add("OFF NO TRAD", new ComboboxItemDefinition("0"));
        }
        public override void SetValore(object Key)
        {
            // Key is compared with == on object, which is reference equality, so it must be the
            // same instance as an Options key; an unknown key yields a default pair.
            Value = Options.FirstOrDefault(x => x.Key == Key).Value.Value;
        }
        public override object Value
        {
            get => _light;
            set
            {
                // Convert.ToUInt16 turns the option text "16" into 16 and "0" into 0.
                _light = Convert.ToUInt16(value);
                this.ValueBool = true;
                ForceUPropertyChangedEvent();
            }
        }

        public int ValueMax
        {
            get
            {
                // Uses the first ParameterList entry whose Name contains "LED_COM_PH"; at least
                // one must exist.
                return Dispaccio.Instance.ParameterList.FirstOrDefault(x => x.Name.Contains("LED_COM_PH")).MaxValue.Value;
            }
        }

        public double ValueMin
        {
            get
            {
                return Dispaccio.Instance.ParameterList.FirstOrDefault(x => x.Name.Contains("LED_COM_PH")).MinValue.Value;
            }
        }
        public override bool ValueBool
        {
            get => _flag;
            set
            {
                if (value)
                {
                    Dispaccio.Instance.ViewModelOneInstance.Giotto.ElementToChange |= Position;
                }
                else
                {
                    Dispaccio.Instance.ViewModelOneInstance.Giotto.ElementToChange &= ~Position;
                }

                _flag = value;
                ForceUPropertyChangedEvent();
            }
        }
    }
}
