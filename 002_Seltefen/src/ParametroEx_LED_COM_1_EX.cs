/*
 * Edits the colour of LED_COM_1 (described as "LED 1/4") and sends it as a 12-bit code. Reading
 * ValueColor picks a default colour from LED_COM_1's default value when none is set and recomputes
 * Value through ConvertColor. Assigning ValueColor stores the colour and marks the LED changed.
 * ValueBool sets or clears bit Position - 1 = 1 (mask 2) in Giotto.ElementToChange.
 */
using System;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_LED_COM_1_EX : ParametroEx
    {
        private ushort _color = 0;
        private bool _flag = false;
        public const int Position = 2;

        // LOCALIZABLE (NO TRANS)

        public ParametroEx_LED_COM_1_EX() : base()
        {
            Init();

        }

        private string _realcolor = string.Empty;

        public override string Description
        {
            get
            {
                return "LED 1/4 NO TRAD";
            }
            set { }
        }
        public override bool Enabled => true;
        public string ValueColor
        {
            get
            {
                if (_realcolor == string.Empty)
                {
                    // With no colour yet, it uses the table entry whose RealColorNumber equals
                    // LED_COM_1's default value. The default is expected to match an entry in the
                    // table.
                    _realcolor = Priv.Dispaccio.Instance.ViewModelOneInstance.Giotto.ColorDataList.FirstOrDefault(x => x.RealColorNumber == Convert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_1.DefaultValue)).Color;
                }

                ConvertColor();
                return _realcolor;
            }
            set
            {
                _realcolor = value;
                ValueBool = true;
                ForceUPropertyChangedEvent();

            }
        }
        /// <summary>
        /// Above INSTALLER30, or for a colour not in the table, the code is "0" plus the high digit
        /// of R, G and B, so "#FF00FFC8" gives "00FC" = 252. Otherwise the table code is used, so
        /// the same Aquamarine entry gives "00F3" = 243.
        /// </summary>
        private void ConvertColor()
        {
            string newValue = _realcolor.Remove(0, 1);
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > EnumUserLevel.INSTALLER30 || Priv.Dispaccio.Instance.ViewModelOneInstance.Giotto.ColorDataList.FirstOrDefault(x => x.Color == _realcolor) == null)
            {
                string a = _realcolor.Remove(0, 1);
                var a1 = a.Substring(0, 1);
                var a2 = a.Substring(2, 1);
                var a3 = a.Substring(4, 1);
                var a4 = a.Substring(6, 1);
                string newColor = "0" + a2 + a3 + a4;
                newValue = newColor;

            }
            else
            {
                newValue = Priv.Dispaccio.Instance.ViewModelOneInstance.Giotto.ColorDataList.FirstOrDefault(x => x.Color == _realcolor).RealColor;
            }

            Value = Convert.ToInt32(newValue, 16);
        }
        public override object Value
        {
            get => _color;
            set => _color = Convert.ToUInt16(value);
        }

        public override bool ValueBool
        {
            get => _flag;
            set
            {
                if (value)
                {
                    // Position 2 gives 1 << 1 = 2, so the other LEDs' bits in the shared mask are
                    // left unchanged.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.Giotto.ElementToChange = Priv.Dispaccio.Instance.ViewModelOneInstance.Giotto.ElementToChange | (1 << (Position - 1));
                }
                else
                {
                    Priv.Dispaccio.Instance.ViewModelOneInstance.Giotto.ElementToChange = Priv.Dispaccio.Instance.ViewModelOneInstance.Giotto.ElementToChange & ~(1 << (Position - 1));
                }
                _flag = value;
                ForceUPropertyChangedEvent();
            }
        }

    }
}
