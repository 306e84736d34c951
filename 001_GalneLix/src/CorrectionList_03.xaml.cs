/*
 * Code-behind for a view whose column Col3 starts collapsed at runtime and is shown on each
 * Refresh only for users at level 30 or above.
 */
using System.ComponentModel;
using System.Windows;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per CorrectionList_03.xaml
    /// </summary>
    public partial class CorrectionList_03 : ViewBase
    {
        public CorrectionList_03()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Col3.Width = new GridLength(0, GridUnitType.Star);
            }
        }

        public override void Refresh()
        {
            // Levels below 30 give the column zero star width, hiding it; 30 and up give it 0.9
            // star.
            if ((int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 30)
            {
				Col3.Width = new GridLength(0, GridUnitType.Star); ;
            }
            else
            {
				Col3.Width = new GridLength(0.9, GridUnitType.Star);
			}

			base.Refresh();
        }
    }
}
