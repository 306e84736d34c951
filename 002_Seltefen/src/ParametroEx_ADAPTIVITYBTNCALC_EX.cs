/*
 * Decides when the adaptivity calculation button may be used and when it is shown. It reads the
 * adaptivity status, the client-tune flag, the user level, the MAF and MAP data maps and the nine
 * ADAPTIVITYBENBOX_ and nine ADAPTIVITYGASBOX_ parameters. The constructor starts from the
 * adaptivity status parameter's name list and adds the client-tune and two state names. It then
 * subscribes this parameter to the data of each adaptive map type, and calls Init only after the
 * names and subscriptions are in place.
 */
using System.Linq;
using Seltefen.Priv;
using Seltefen.Models;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYBTNCALC_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYBTNCALC_EX()
            : base()
        {
            // The name list is taken from the adaptivity status parameter, so this button follows
            // the same source flags before its own three names are added.
            ParaNameList = Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.ParaNameList;

            ParaNameList.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.STATO_ALIM.ToString());
            ParaNameList.Add(ParametersNameList.STATO_COM.ToString());

            // Only maps of the four adaptive types (petrol, gas, Ris, Isto) are subscribed; every
            // other map in the list is skipped.
            foreach (Map map in Dispaccio.Instance.Maps)
            {
                if ((map.Type == (int)EnumMapType.AdaptMapBenz) || (map.Type == (int)EnumMapType.AdaptMapGas) || (map.Type == (int)EnumMapType.AdaptMapRis) || (map.Type == (int)EnumMapType.AdaptMapIsto))
                {
                    var par = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(map.Type);
                    par.Subscribe(this);
                }
            }

            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool result = false;

                // The button can be enabled only while the status is ACQ and client tune is off;
                // in any other state result stays false.
                if ((SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value) == (int)MAPSTATUS.ACQ)
                    && (!Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool))
                {
                    var m4 = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)MapType.MAFDATA);
                    var m3 = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)MapType.MAPDATA);

                    // Each loop pass checks box i of both fuels and counts boxes whose value is at
                    // least 2, so each sum lies between 0 and 9.
                    int sumBenz = 0;
                    int sumGas = 0;
                    for (int i = 0; i < 9; i++)
                    {
                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYBENBOX_" + i.ToString()).Value) >= 2)
                        {
                            sumBenz++;
                        }
                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYGASBOX_" + i.ToString()).Value) >= 2)
                        {
                            sumGas++;
                        }
                    }

                    bool iOK1 = false;
                    bool iOK2 = false;

                    // A missing MAF or MAP map leaves its flag false, which disables the button
                    // just as a map that is not empty-or-zero does.
                    if (m4 != null)
                    {
                        iOK1 = m4.IsEmptyOrZero();
                    }
                    if (m3 != null)
                    {
                        iOK2 = m3.IsEmptyOrZero();
                    }

                    // Both maps must be empty-or-zero. Then 8 or more boxes on each fuel enable
                    // the button for anyone. Otherwise user level 20 or above needs only 6 per
                    // fuel. Example: petrol 9, gas 7 gives false at level 10 and true at level 20;
                    // petrol 7, gas 6 at level 20 reaches the last branch and is true.
                    if ((!iOK1) || (!iOK2))
                    {
                        result = false;
                    }
                    else if(sumBenz >= 8)
                    {
                        if (sumGas >= 8)
                        {
                            result = true;
                        }
                        else if (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 20)
                            && (sumBenz >= 6) && (sumGas >= 6))
                        {
                            result = true;
                        }
                    }
                    else if(((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 20)
                            && (sumBenz >= 6) && (sumGas >= 6))
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        public override bool Visible
        {
            get
            {
                bool Vis = true;
                // Users at level 100 or above always see the button. Below that it is hidden in
                // STAZIONARIO, and hidden in SYNV or ACQ when client tune is on; any other status
                // leaves it visible.
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 100)
                {
                    switch (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value))
                    {
                        case (int)MAPSTATUS.STAZIONARIO:
                            Vis = false;
                            break;
                        case (int)MAPSTATUS.SYNV:
                        case (int)MAPSTATUS.ACQ:
                            if (Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool)
                                Vis = false;
                            break;
                    }
                }
                return Vis;
            }
        }

    }
}
