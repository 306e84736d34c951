/*
 * A ParametroEx that adds no parameter name of its own and holds a local boolean starting true.
 * Setting ValueBool stores it and calls ForceUPropertyChangedEvent; the item is always visible and
 * enabled.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_AUTOTUNE_CENTER_MAP_EX : ParametroEx
    {
        public ParametroEx_AUTOTUNE_CENTER_MAP_EX() : base()
        {
            this.Init();
        }

        public override string Description 
        { 
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_680");
            }
            // Assignments are ignored; the text is read as translation txt_680 on each get.
            set
            {

            }
        }
        private bool chkValue = true;

        public override bool ValueBool
        {
            get
            {
                return chkValue;
            }
            set
            {
                chkValue = value;
                ForceUPropertyChangedEvent();
            }
        }
        public override bool Visible { get { return true; } }
        public override bool Enabled { get { return true; } }
    }
}
