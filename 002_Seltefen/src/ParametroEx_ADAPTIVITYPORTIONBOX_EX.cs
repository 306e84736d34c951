using System.Data;
using System.Linq;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Una delle nove porzioni (3 x 3) di una mappa di adattivita': box 0..8 si legge per righe,
    /// colonna box % 3 (giri) e riga box / 3 (carico). MapType e' il tipo della mappa (1 benzina,
    /// 2 gas, 3 riserva, 5 riserva OBD, gli stessi numeri di EnumMapType). Value dice quanto la
    /// porzione e' appresa: 0 nessuna cella, 1 qualche cella, 2 almeno meta' delle celle.
    /// </summary>
    public class ParametroEx_ADAPTIVITYPORTIONBOX_EX : ParametroEx
    {
        readonly int Box;

        public ParametroEx_ADAPTIVITYPORTIONBOX_EX(int box, int mapType)
        {
            this.Box = box;
            this.MapType = mapType;
            SetLimit();
            Init();
        }

        /// <summary>
        /// Tipo della mappa: 1 benzina, 2 gas, 3 riserva, 5 riserva OBD.
        /// </summary>
        public int MapType { get; private set; }

        /// <summary>
        /// Prima e ultima colonna (indice di giri, senza la colonna di intestazione) della porzione.
        /// </summary>
        public int Xda { get; private set; }
        public int Xa { get; private set; }

        /// <summary>
        /// Prima e ultima riga (indice di carico) della porzione.
        /// </summary>
        public int Yda { get; private set; }
        public int Ya { get; private set; }

        private Models.Map MapOfBox
        {
            get
            {
                return Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == MapType);
            }
        }

        /// <summary>
        /// Divide la mappa in tre fasce di colonne e tre di righe, dalle dimensioni attuali della
        /// mappa; per esempio 16 colonne danno 0-4, 5-9 e 10-15.
        /// </summary>
        public void SetLimit()
        {
            Models.Map map = MapOfBox;
            if (map == null)
                return;

            int col = Box % 3;
            int row = Box / 3;
            Xda = col * map.xAxisLength / 3;
            Xa = (col + 1) * map.xAxisLength / 3 - 1;
            Yda = row * map.yAxisLength / 3;
            Ya = (row + 1) * map.yAxisLength / 3 - 1;

            PropertyChangedCustom("Xda");
            PropertyChangedCustom("Xa");
            PropertyChangedCustom("Yda");
            PropertyChangedCustom("Ya");
        }

        /// <summary>
        /// Dati della mappa in uso, con gli indici assoluti (colonna 0 = intestazione).
        /// </summary>
        public DataTable DataXGrid
        {
            get
            {
                return MapOfBox?.dataToUse;
            }
        }

        protected override void Calculate()
        {
            int level = 0;
            Models.Map map = MapOfBox;
            if (map != null && map.dataOriginalFromEcu != null)
            {
                int learned = 0;
                int cells = 0;
                for (int r = Yda; r <= Ya && r < map.dataOriginalFromEcu.Rows.Count; r++)
                {
                    // Column c + 1, because column 0 is the header.
                    for (int c = Xda; c <= Xa && c + 1 < map.dataOriginalFromEcu.Columns.Count; c++)
                    {
                        cells++;
                        if (SELTEFENConvert.ToInt32(map.dataOriginalFromEcu.Rows[r][c + 1]) != 0)
                            learned++;
                    }
                }

                if (learned > 0)
                    level = (learned * 2 >= cells) ? 2 : 1;
            }
            ValueInternal = level;
        }

        public override bool Exist
        {
            get
            {
                return MapOfBox != null;
            }
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Colore della porzione per nome: verde se appresa, giallo se in parte, trasparente se no.
        /// </summary>
        public string Brush
        {
            get
            {
                int level = SELTEFENConvert.ToInt32(Value);
                if (level == 2)
                {
                    return "VerdeAcceso";
                }
                else if (level == 1)
                {
                    return "GialloAcceso";
                }
                else
                {
                    return "Transparent";
                }
            }
            set
            {
            }
        }

        public override void ForceUPropertyChangedEvent()
        {
            base.ForceUPropertyChangedEvent();
            ForceUpdateColors();
            PropertyChangedCustom("DataXGrid");
        }
    }
}
