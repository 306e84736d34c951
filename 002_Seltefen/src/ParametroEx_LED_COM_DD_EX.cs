/*
 * Groups the shared LED_COM_DD parameter with the LED_COM_0 to 6 and BL names. Its colour logic
 * follows the LED 0 class: the default comes from LED_COM_0's default value, and ConvertColor
 * builds a 12-bit code from the table or from the ARGB digits. With Position 1 its ValueBool sets
 * and clears the same ElementToChange bit as LED 0 (mask 1).
 */
using System;
using System.Linq;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_LED_COM_DD_EX : ParametroEx
    {
        private ushort _color = 0;
        private bool _flag = false;
        public const int Position = 1;

        // LOCALIZABLE (NO TRANS)

        public ParametroEx_LED_COM_DD_EX() : base()
        {
            // The DD name and all nine LED names are added before Init runs, so Init already sees
            // the full list.
            ParaNameList.Add(ParametersNameList.LED_COM_DD.ToString());
            ParaNameList.Add(ParametersNameList.LED_COM_0.ToString());
            ParaNameList.Add(ParametersNameList.LED_COM_1.ToString());
            ParaNameList.Add(ParametersNameList.LED_COM_2.ToString());
            ParaNameList.Add(ParametersNameList.LED_COM_3.ToString());
            ParaNameList.Add(ParametersNameList.LED_COM_4.ToString());
            ParaNameList.Add(ParametersNameList.LED_COM_5.ToString());
            ParaNameList.Add(ParametersNameList.LED_COM_6.ToString());
            ParaNameList.Add(ParametersNameList.LED_COM_BL.ToString());
            Init();

        }

        private string _realcolor = string.Empty;

        public override string Description
        {
            get
            {
                return "LED 0 NO TRAD";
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
                    // The first read falls back to the table colour matching LED_COM_0's default
                    // value. That default must equal a RealColorNumber in the table.
                    _realcolor = Priv.Dispaccio.Instance.ViewModelOneInstance.Giotto.ColorDataList.FirstOrDefault(x => x.RealColorNumber == Convert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.LED_COM_0.DefaultValue)).Color;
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
        /// Above INSTALLER30, or for a colour missing from the table, the code is built from the
        /// high digits of R, G and B, so "#FFFFFFFF" gives "0FFF" = 4095. Otherwise it uses the
        /// table code for that colour.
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
                    // Position 1 gives 1 << 0 = 1, the same bit LED 0 uses. Clearing either flag
                    // clears it for both.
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
