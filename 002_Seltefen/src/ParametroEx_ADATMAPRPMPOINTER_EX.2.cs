/*
 * Turns the engine speed RPM_EX into a column index of the main map, clamped to the map's width.
 */
using Seltefen.Common;
using Seltefen.Models;
using System.Linq;

namespace Seltefen
{
	/// <summary>
	/// Determina in che colonna della mappa di adaptivity si trova attualmente il motore.
	/// </summary>
	public class ParametroEx_ADATMAPRPMPOINTER_EX : ParametroEx
	{
        /// <summary>
        /// Stays 16 unless a Main map exists when the constructor runs; it is not reread later.
        /// </summary>
        private int mapCol = 16;
		#region Constructors and Destructor
		//-Constructors and Destructor --------------	
		public ParametroEx_ADATMAPRPMPOINTER_EX()
		{
			ParaNameList.Add(ParametersNameList.PERIOD_GM.ToString());
            var map = Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == EnumMapType.Main);
            if(map != null)
            {
                mapCol = map.xAxisLength;
            }

			Init();         
		}

		protected override void Calculate()
		{
			int Pointer = 0;			
			var rpmGm = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
			// The two integer-division scales meet at the threshold: 2815 gives 2815/256-2 = 8 and
			// 2816 gives 2816/512+3 = 8. Likewise, 1000 gives 1 and 4000 gives 10.
			if (rpmGm < 2816)
			{
				Pointer = (rpmGm / 256) - 2;
			}
			else
			{
				Pointer = (rpmGm / 512) + 3;
			}
            // 500 gives -1 and 10000 gives 22, so both ends are clamped, to 0 and to mapCol - 1.
            if (Pointer < 0)
            {
                Pointer = 0;
            }
            if (Pointer > mapCol - 1)
            {
                Pointer = mapCol - 1;
            }
			ValueInternal = Pointer;
		}				

		public override void SetValore(object Key)
		{
			
		}
		#endregion	

	}
}
