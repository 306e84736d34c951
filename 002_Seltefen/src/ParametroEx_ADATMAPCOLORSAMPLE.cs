/*
 * Stores whether the adaptive map shows its colour sample directly in ApplicationStatus instead of
 * in this parameter. SetValore routes the key through the Value setter, and that setter raises a
 * property-changed event.
 */
using Seltefen;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Custom
    /// </summary>
    public class ParametroEx_ADATMAPCOLORSAMPLE : ParametroEx
    {
        public ParametroEx_ADATMAPCOLORSAMPLE() : base()
        {
            Description = "txt_310";
            Init();
        }

        public override object Value
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdaptMapIsShowingColorSample;
            }

            set
            {
                // The key must be a boxed bool, because it is unboxed with a cast.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdaptMapIsShowingColorSample = (bool)value;
                // A property-changed event is raised after each assignment, even if the flag has
                // not changed.
                ForceUPropertyChangedEvent();
            }
        }

        public override void SetValore(object Key)
        {
            Value = Key;
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }
}
