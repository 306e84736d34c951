/*
 * Shows the last installer access as the Description text, taken from the first row of the
 * installer data grid. It shows --- when there is no grid, no rows or no valid date.
 */
using System;
using System.Data;

namespace Seltefen
{
    public class ParametroEx_LASTACCESS_EX : ParametroEx
    {
        #region Constructors and Destructor
        //-Constructors and Destructor --------------
        public ParametroEx_LASTACCESS_EX() : base()
        {
            Init();
        }

        public override string Description
        {
            get
            {
                string result = "---";
                if(Priv.Dispaccio.Instance.ViewModelOneInstance.InstallerDataGrid != null)
                {
                    DataTable tableXGridInstaller = Priv.Dispaccio.Instance.ViewModelOneInstance.InstallerDataGrid.DataXGrid.ToTable();
                    if(tableXGridInstaller.Rows.Count > 0)
                    {
                        // The value at row 0, column 1 is read as a date; DateTime.MinValue counts
                        // as no date, so the placeholder stays.
                        DateTime data = Common.SELTEFENConvert.ToDateTime(tableXGridInstaller.Rows[0][1]);
                        if (data != DateTime.MinValue)
                        {
                            // The short date and time use the current culture's formats.
                            result = data.ToShortDateString() + " " + data.ToShortTimeString();
                        }
                    }
                }

                return result;
            }
        }
    }
    #endregion
}
