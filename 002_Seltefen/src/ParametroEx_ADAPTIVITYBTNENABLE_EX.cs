/*
 * Decides whether the adaptivity action button is enabled and visible. The constructor appends
 * three names to the ParaNameList taken from ADAPTIVITYMAPSTAUS_EX. It also subscribes this object
 * to the map data of four map types. Enabled needs the map status to be 4, the client-tune mask to
 * be off and both expert difference maps to be present and empty. Enough of the nine petrol and
 * nine gas boxes must also be filled, with a lower threshold for Advanced users.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Linq;
using Seltefen.Common;

namespace Seltefen
{
	/// <summary>
	/// Custom
	/// </summary>
	public class ParametroEx_ADAPTIVITYBTNENABLE_EX : ParametroEx
  {
		public ParametroEx_ADAPTIVITYBTNENABLE_EX() : base()
  {
      // ParaNameList is replaced by the status parameter's list, then the three names below are
      // added to that list.
      ParaNameList = Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.ParaNameList;
      // Aggiungo
      ParaNameList.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString());
      ParaNameList.Add(ParametersNameList.STATO_ALIM.ToString());
      ParaNameList.Add(ParametersNameList.STATO_COM.ToString());

      // Only maps of the adaptive, gas, MM difference and VV mask types get this object as a
      // subscriber; other map types are ignored.
      foreach (Models.Map item in Dispaccio.Instance.Maps)
      {
          if (item.Type == (int)ParameterTypeMap.TYPE_ADAT ||
              item.Type == (int)ParameterTypeMap.TYPE_GAS ||
              item.Type == (int)ParameterTypeMap.EXPERT_MM_DIFF_MAP ||
              item.Type == (int)ParameterTypeMap.EXPERT_VV_MASK_MAP)
          {
              Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(item.Type).Subscribe(this);
          }
      }

      Init();
		}

        public override bool Enabled
        {
            get
            {
                bool ret = false;

                if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value) == 4 &&
                    !Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool)
                {
                    // verifica se cè una mappa nulla     
                    Models.Map MMdiff = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)ParameterTypeMap.EXPERT_MM_DIFF_MAP);
                    // A difference map that is not found keeps its isNull flag false below, so a
                    // missing map disables the button just like a non-empty one.
                    Models.Map VVdiff = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)ParameterTypeMap.EXPERT_VV_MASK_MAP);

                    int countBensize = 0;
                    int countGassize = 0;
                    // Boxes 0 to 8 are checked for each fuel; a box counts when its value is 2 or
                    // more, so each count ranges from 0 to 9.
                    for ( int i=0;i<9;i++)
                    {
                        if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYBENBOX_" + i).Value) >= 2)
                            countBensize++;
                        if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYGASBOX_" + i).Value) >= 2)
                            countGassize++;
                    }


                    bool isNullMMdiff = false;
                    bool isNullVVdiff = false;

                    if (MMdiff != null)
                    {
                        isNullMMdiff = MMdiff.IsEmptyOrZero();
                    }
                    if (VVdiff != null)
                    {
                        isNullVVdiff = VVdiff.IsEmptyOrZero();
                    }

                    // Both maps must be empty or all zero before the box counts matter.
                    if (isNullMMdiff == false || isNullVVdiff == false) //se c'è una mappa diversa da nulla
                        ret = false;
                    else if (countBensize >= 8) // minimo 8
                    {
                        // With petrol at 8 or more, gas needs 8, or 6 for an Advanced user; for
                        // example petrol 9 and gas 7 is enabled only from Advanced up.
                        if (countGassize >= 8) // minimo 8
                            ret = true;
                        else if ( Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Advanced &&
                                    countGassize >= 6 ) // Minimo 6 per gas se l'utetne è almeno advanced
                            ret = true;
                    }
                    else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Advanced &&
                                    countBensize >= 6 && countGassize >= 6)
                        // Minimo 6 per benzina se l'utetne è almeno advanced
                        ret = true;
                }
                return ret;
            }
        }


        public override bool Visible
        {
            get
            {
                // Function visibility
                return ((Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.Value) == 1
                        && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Advanced)
                        || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert);
            }
        }
    }
}
