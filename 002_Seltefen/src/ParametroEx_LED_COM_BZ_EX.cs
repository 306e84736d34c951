/*
 * Keeps a 16-bit setting whose range comes from the global parameter list, and owns bit 512 of the
 * shared Giotto.ElementToChange mask. Writing Value converts it with Convert.ToUInt16, then sets
 * ValueBool and calls ForceUPropertyChangedEvent. Setting ValueBool sets or clears bit 512 without
 * touching any other bit.
 */
using Seltefen.Priv;
using System;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_LED_COM_BZ_EX : ParametroEx
    {
        #region Declarations

        private ushort _sound;
        private bool _flag = false;
        public const int Position = 512;
        #endregion Declarations

        #region Constructors
        public ParametroEx_LED_COM_BZ_EX()
        {
            this.Init();
        }
        #endregion Constructors


        public override string Description
        {
            get => "Questo fa bzzz NO TRAD";
            set { }
        }
        public override bool Enabled
        {
            get => true;
        }

        public override object Value
        {
            get => _sound;
            set
            {
                // Convert.ToUInt16 accepts numbers or numeric strings and throws OverflowException
                // outside 0 to 65535.
                _sound = Convert.ToUInt16(value);
                this.ValueBool = true;
                ForceUPropertyChangedEvent();
            }
        }

        public int ValueMax
        {
            get
            {
                // Uses the first ParameterList entry, in list order, whose Name contains
                // "LED_COM_BZ"; at least one such entry must exist.
                return Dispaccio.Instance.ParameterList.FirstOrDefault(x => x.Name.Contains("LED_COM_BZ")).MaxValue.Value;
            }
        }

        public double ValueMin
        {
            get
            {
                // Same lookup as ValueMax, with the result converted to double.
                return Dispaccio.Instance.ParameterList.FirstOrDefault(x => x.Name.Contains("LED_COM_BZ")).MinValue.Value;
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
            }
        }
    }
}
