/*
 * Keeps the LED Engine colour setting as a colour string and a 16-bit number, and owns bit 32 of
 * the shared Giotto.ElementToChange mask. Reading ValueColor fills an empty colour from the
 * LED_COM_5 default, then ConvertColor rewrites Value. Writing ValueColor stores the string and
 * sets ValueBool, so the bit is marked even before Value is recomputed on the next read.
 */
using Seltefen.Priv;
using System;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_LED_COM_5_EX : ParametroEx
    {
        #region Declarations

        private ushort _color;
        private bool _flag = false;
        public const int Position = 32;
        private string _realcolor = string.Empty;
        #endregion Declarations

        #region Constructors
        public ParametroEx_LED_COM_5_EX()
        {
            this.Init();
        }
        #endregion Constructors


        public override string Description
        {
            get => "LED Engine NO TRAD";
            set { }
        }
        public override bool Enabled
        {
            get => true;
        }

        public string ValueColor
        {
            get
            {
                if (_realcolor == string.Empty)
                {
                    var l = Dispaccio.Instance.ViewModelOneInstance.Giotto.ColorDataList;
                    var s = Dispaccio.Instance.ViewModelOneInstance.LED_COM_5.DefaultValue;
                    // Needs a ColorDataList entry whose RealColorNumber equals the default parsed
                    // as an int; its Color is cached.
                    _realcolor = l.FirstOrDefault(x => x.RealColorNumber == Convert.ToInt32(s)).Color;
                }
                ConvertColor();
                return _realcolor;
            }
            set
            {
                _realcolor = value;
                this.ValueBool = true;
                ForceUPropertyChangedEvent();
            }
        }

        private void ConvertColor()
        {
            // At least seven characters must remain after dropping the first one, for the
            // Substring calls below.
            string s = _realcolor.Remove(0, 1);
            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel > 30
                || Dispaccio.Instance.ViewModelOneInstance.Giotto.ColorDataList.FirstOrDefault(x => x.Color == _realcolor) == null)
            {
                string b = s.Substring(2, 1);
                string c = s.Substring(4, 1);
                string d = s.Substring(6, 1);
                // Characters at indexes 2, 4 and 6 behind a "0": "FF1A2B3C" gives "0123", which is
                // 291.
                s = "0" + b + c + d;
            }
            else
            {
                s = Dispaccio.Instance.ViewModelOneInstance.Giotto.ColorDataList.FirstOrDefault(x => x.Color == _realcolor).RealColor;
            }

            // Convert.ToInt32 with base 16 throws FormatException on non-hex text.
            this.Value = Convert.ToInt32(s, 16);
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
                    // Sets bit 32 and keeps every other bit of ElementToChange as it was.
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
