namespace GalneLix;

public partial class LambdaLabelsPanel : gcBase
{
	/// <summary>
	/// Holds three lambda labels and adds nothing beyond gcBase.
	/// </summary>
	public LambdaLabelsPanel()
	{
		InitializeComponent();
	}
}
