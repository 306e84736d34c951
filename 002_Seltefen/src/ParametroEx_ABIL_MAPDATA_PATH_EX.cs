using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Abilita la scia dei pallini sulla mappa di carburazione. Il valore e' solo locale; ogni
    /// scrittura avvisa MapsView tramite PropertyChanged.
    /// </summary>
    public class ParametroEx_ABIL_MAPDATA_PATH_EX : ParametroEx
    {
        private bool AbilPath = false;

        public ParametroEx_ABIL_MAPDATA_PATH_EX()
        {
            Init();
        }

        public override string Description
        {
            get { return "Scia pallini NO TRAD"; }
            // Assignments are ignored, so the text is fixed.
            set { }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override object Value
        {
            set { AbilPath = SELTEFENConvert.ToBoolean(value); ForceUPropertyChangedEvent(); }
            get { return AbilPath; }
        }

        public override bool ValueBool
        {
            set { Value = value; }
            get { return AbilPath; }
        }
    }
}
