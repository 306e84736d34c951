/*
 * Drives the selective-erase button. Calculate turns the OBD, power, request and erase inputs into
 * a state code from 1 to 6, and Enabled, Brush and BrushIcon derive availability and color names
 * from that code. The code is recalculated only while OBD_MASK is on and OBD_NUM_ECU is above
 * zero; otherwise the last stored code stays, starting at 1 from the constructor.
 * ForceUpdateColors is called at the end of every Calculate, whether or not the code changed.
 */
using System.Windows;
using System.Windows.Media;
using Seltefen.Common;
using Seltefen.Priv;
namespace Seltefen
{
    public class ParametroEx_OBDSELECTERRORBUTTON : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDSELECTERRORBUTTON()
        {
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            ParaNameList.Add(ParametersNameList.STATO_ALIM.ToString());
            ParaNameList.Add(ParametersNameList.STATUSREQ07_MASK.ToString());
            ParaNameList.Add(ParametersNameList.NUMLATENCYERROR.ToString());
            ParaNameList.Add(ParametersNameList.ERASEINVIATA_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ERASEESEGUITA_MASK.ToString());

            Init();
            // Starting at 1 limits Enabled to Internal-level users and keeps both color properties
            // at their defaults until Calculate stores another code.
            ValueInternal = 1;
        }
        #endregion Constructors


        protected override void Calculate()
        {

            if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0)
            {
                // Checks run in a fixed order and the first match wins; code 1 means neither
                // ABILERASESELECTERROR_MASK nor ABILOBDRETBENZ_MASK is on. For example, with one
                // enable mask on, STATO_ALIM 3, STATUSREQ07_MASK on and NUMLATENCYERROR 0, the
                // code is 4 whatever the erase masks say.
                if (!(Dispaccio.Instance.ViewModelOneInstance.ABILERASESELECTERROR_MASK.ValueBool ||
                        Dispaccio.Instance.ViewModelOneInstance.ABILOBDRETBENZ_MASK.ValueBool))
                {
                    ValueInternal = 1;
                }
                else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value)!=3)
                {
                    ValueInternal = 2; // alimentazione non inserita
                }
                else if(!Dispaccio.Instance.ViewModelOneInstance.STATUSREQ07_MASK.ValueBool)
                {
                    ValueInternal = 3; // errori non stazionari
                }
                else if(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NUMLATENCYERROR.Value)==0)
                {
                    ValueInternal = 4; // nessun errore memorizzato
                }
                else if (Dispaccio.Instance.ViewModelOneInstance.ERASEINVIATA_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ERASEESEGUITA_MASK.ValueBool)
                {
                    ValueInternal = 5;//Comunicazione effettuata con successo
                }
                else
                {
                    ValueInternal = 6;// attivazione in corso
                }
                
            }

            // This is also called when the OBD condition above is false and the code is left
            // unchanged.
            ForceUpdateColors();
        }


        public override bool Enabled
        {
            get
            {

                // Codes 2 to 6 enable the button for any user; code 1 or lower leaves it only to
                // users at Internal level or above.
                if(SELTEFENConvert.ToInt32(Value)>1)
                {
                    return true;
                }
                else
                {
                    return (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Internal);
                }

            }
        }

       

        public string Brush
        {
            get
            {
                string cl = "GrigioChiaro";

                // Codes 2 to 6 each map to a color name of their own; 1 and any other value give
                // GrigioChiaro.
                switch (SELTEFENConvert.ToInt32(Value))
                {
                    case 2:
                        {
                            cl = "RossoAcceso";
                            break;
                        }
                    case 3:
                        {
                            cl = "ViolaAcceso";
                            break;
                        }
                    case 4:
                        {
                            cl = "VerdeAcceso";
                            break;
                        }
                    case 5:
                        {
                            cl = "Azzurro";
                            break;
                        }
                    case 6:
                        {
                            cl = "GialloAcceso";
                            break;
                        }
                }
                return cl;
            }
        }

        public string BrushIcon
        {
            get
            {
                string cl = "Transparent";

                // Only codes 4, 5 and 6 give an icon color, using the same names Brush uses for
                // them; all other codes return Transparent.
                switch (SELTEFENConvert.ToInt32(Value))
                {
                    case 4:
                        {
                            cl = "VerdeAcceso";
                            break;
                        }
                    case 5:
                        {
                            cl = "Azzurro";
                            break;
                        }
                    case 6:
                        {
                            cl = "GialloAcceso";
                            break;
                        }
                }
                return cl;
            }
        }
    }
}
