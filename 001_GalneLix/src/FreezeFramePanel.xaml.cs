/*
 * Switches a two-column layout between its left and right columns and sets btnFreeze's title to a
 * matching translated text. VerifyUserLevel resets to the left column. The freeze button swaps the
 * columns. Cancel goes back to the left column only when the right one is showing.
 */
using System;
using System.Windows;
using Seltefen.Priv;

namespace GalneLix;

public partial class FreezeFramePanel : gcBase
{
	public FreezeFramePanel()
	{
		InitializeComponent();
	}

	protected override void VerifyUserLevel()
	{
		// BeginInvoke queues the base check and the layout reset on the dispatcher's thread
		// instead of running them inline.
		base.Dispatcher.BeginInvoke(
		  (Action)delegate
		  {
			  base.VerifyUserLevel();
			  LeftColumn.Width = new GridLength(1.0, GridUnitType.Star);
			  RightColumn.Width = new GridLength(0.0, GridUnitType.Star);
			  btnFreeze.Tx.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_138");
		  });
	}

	private void FreezeFrame_OnBtnClick(object sender, EventArgs e)
	{
		// ActualWidth reflects the rendered layout, so the column currently drawn decides the
		// direction of the swap.
		if (LeftColumn.ActualWidth > 0.0)
		{
			LeftColumn.Width = new GridLength(0.0, GridUnitType.Star);
			RightColumn.Width = new GridLength(1.0, GridUnitType.Star);
			btnFreeze.Tx.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_399");
		}
		else
		{
			LeftColumn.Width = new GridLength(1.0, GridUnitType.Star);
			RightColumn.Width = new GridLength(0.0, GridUnitType.Star);
			btnFreeze.Tx.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_138");
		}
	}

	private void Cancella_OnBtnClick(object sender, EventArgs e)
	{
		// When the left column is already showing, nothing changes, including the button title.
		if (RightColumn.ActualWidth > 0.0)
		{
			LeftColumn.Width = new GridLength(1.0, GridUnitType.Star);
			RightColumn.Width = new GridLength(0.0, GridUnitType.Star);
		}
	}
}
