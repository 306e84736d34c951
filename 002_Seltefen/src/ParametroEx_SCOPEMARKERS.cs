/*
 * Presents the scope's markers as combobox options keyed by marker time, rebuilding the list when
 * constructed and on each Calculate. The constructor subscribes to the scope and builds the
 * options directly, without registering names or calling Init. Visible depends on the options, so
 * the control is hidden while the scope has no markers.
 */
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
	public class ParametroEx_SCOPEMARKERS : ParametroEx
	{		
		#region Constructors and Destructor
		//-Constructors and Destructor --------------	
		public ParametroEx_SCOPEMARKERS()
		{
			Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.Subscribe(this);
			SetOptions();
		}					
		#endregion

		#region Public methods & properties
        protected override void Calculate()
		{		
			SetOptions();
		}

        public override string Description
        {
            get
            {                
                return Priv.Dispaccio.Instance.GetTranslation("txt_150");
            }
            set
            {

            }
        }

        public override void SetOptions()
        {
            var markOptions = new Dictionary<object, ComboboxItemDefinition>();
            markOptions.Clear();
            // Markers are taken in time order. A second marker with the same time throws on
            // Dictionary.Add and the empty catch skips it, so the earlier one keeps the entry.
            foreach (var mark in Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.OrderBy(x => x.Value))
            {
                try
                {
                    // From one hour up, the label is the TimeSpan text cut at its first '.'; for
                    // example, 01:02:03.5000000 becomes 01:02:03.
                    if (mark.Value.TotalHours >= 1)
                    {
                        string markText = mark.Value.ToString();
                        int dotIndex = markText.IndexOf('.');
                        if (dotIndex >= 0)
                        {
                            markText = markText.Remove(dotIndex);
                        }
                        markOptions.Add(mark.Value,
                            new ComboboxItemDefinition(markText + ": " + mark.Comment));
                    }
                    else
                    {
                        // Under one hour only zero-padded minutes and seconds are shown; for
                        // example, 5 min 7 s gives "05:07: " followed by the comment.
                        markOptions.Add(mark.Value, new ComboboxItemDefinition(mark.Value.Minutes.ToString().PadLeft(2, '0') + ":" +
                                                                               mark.Value.Seconds.ToString().PadLeft(2, '0') + ": " + mark.Comment));
                    }

                }
                catch
                {
                }
            }
            Options = markOptions;
        }
        

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }

        public override bool Visible
        {
            get
            {
                return Options.Count > 0;
            }
        }

        public void UpdateOptions()
        {
            ForceUpdateOptions();
        }
		#endregion	
	}
}
