/*
 * Drives the adaptivity freeze button, whose value mirrors the MON_ACQ_MAP_MASK flag. Its enabled
 * state depends on the adaptivity status and on whether the MAF and MAP data maps are
 * empty-or-zero. Like the calculation button, it subscribes to the data of the four adaptive map
 * types. It uses the status parameter's names plus client-tune and state names, so it is
 * re-evaluated when those change.
 */
using System.Linq;
using Seltefen.Priv;
using Seltefen.Models;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYBTNFREEZE_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYBTNFREEZE_EX()
            : base()
        {
            ParaNameList.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString());

            // From here the list is the status parameter's list, extended with the client-tune and
            // two state names.
            ParaNameList  = Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.ParaNameList;

            ParaNameList.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.STATO_ALIM.ToString());
            ParaNameList.Add(ParametersNameList.STATO_COM.ToString());

            foreach (Map map in Dispaccio.Instance.Maps)
            {
                if ((map.Type == (int)EnumMapType.AdaptMapBenz) || (map.Type == (int)EnumMapType.AdaptMapGas) || (map.Type == (int)EnumMapType.AdaptMapRis) || (map.Type == (int)EnumMapType.AdaptMapIsto))
                {
                    var par = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(map.Type);
                    par.Subscribe(this);
                }
            }

            Description = "txt_277";

            Init();
        }

        public override object Value
        {
            get
            {
                // The value is read straight from MON_ACQ_MAP_MASK, so the button always shows the
                // current acquisition-monitor flag. Writes go to the base value only.
                return Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        public override bool Enabled
        {
            get
            {
                bool result = false;
                // SYNV always enables the button and STAZIONARIO never does. Any status not
                // listed, including -1 from an unmatched flag combination, leaves it disabled.
                int AdaptType = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value);
                switch (AdaptType)
                {
                    case (int)MAPSTATUS.SYNV:
                        result = true;
                        break;
                    case (int)MAPSTATUS.STAZIONARIO:
                        result = false;
                        break;
                    case (int)MAPSTATUS.ACQ:
                        // In ACQ the rule is the reverse of the calculation button: the button is
                        // enabled when either data map is missing or holds data. Example: with
                        // both MAF and MAP present and empty-or-zero, iOK1 and iOK2 are true and
                        // result is false.
                        var m4 = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)MapType.MAFDATA);
                        var m3 = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)MapType.MAPDATA);

                        bool iOK1 = false;
                        bool iOK2 = false;

                        if (m4 != null)
                        {
                            iOK1 = m4.IsEmptyOrZero();
                        }
                        if (m3 != null)
                        {
                            iOK2 = m3.IsEmptyOrZero();
                        }

                        if ((!iOK1) || (!iOK2))
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                }
                return result;
            }
        }

        public override void SetValore(object Key)
        {
        }

    }
}
