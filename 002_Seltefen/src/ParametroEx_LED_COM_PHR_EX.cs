/*
 * Keeps a 16-bit setting whose range comes from the global parameter list, and owns bit 256 of the
 * shared Giotto.ElementToChange mask. ParametroEx_LED_COM_PH_EX uses the same bit. Writing Value
 * converts it with Convert.ToUInt16, then sets ValueBool and calls ForceUPropertyChangedEvent.
 */
using Seltefen.Priv;
using System;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_LED_COM_PHR_EX : ParametroEx
    {
        #region Declarations

        private ushort _light;
        private bool _flag = false;
        /// <summary>
        /// Same bit value as ParametroEx_LED_COM_PH_EX, so setting either one's ValueBool false
        /// clears the mark for both.
        /// </summary>
        public const int Position = 256;
        #endregion Declarations

        #region Constructors
        public ParametroEx_LED_COM_PHR_EX()
        {
            this.Init();
        }
        #endregion Constructors


        public override string Description
        {
            get => "Questo legge luce NO TRAD";
            set { }
        }
        public override bool Enabled
        {
            get => true;
        }

        public override object Value
        {
            get => _light;
            set
            {
                _light = Convert.ToUInt16(value);
                this.ValueBool = true;
                ForceUPropertyChangedEvent();
            }
        }

        public int ValueMax
        {
            get
            {
                // Contains matches any name that holds "LED_COM_PH", so the first such
                // ParameterList entry in list order is used; one must exist.
                return Dispaccio.Instance.ParameterList.FirstOrDefault(x => x.Name.Contains("LED_COM_PH")).MaxValue.Value;
            }
        }

        public double ValueMin
        {
            get
            {
                // Same lookup as ValueMax, with the result converted to double.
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
