/*
 * Checks the queue of pending parameter writes on the shared Dispaccio instance. Adding a name
 * that is already queued replaces its value and moves it to the end. An offline Execute writes the
 * queued values into the message parameters and empties the queue. The UseValueFromLoadedFile
 * marker resolves to the loaded file's value, or to the default file's value when the loaded one
 * is null.
 */
using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The Dispaccio collection makes xUnit run these tests one after another rather than in
    /// parallel, since they all change the one shared Dispaccio instance.
    /// </summary>
    [Collection("Dispaccio")]
    public class ParameterWriteQueueTests
    {
        [Fact]
        public void TheQueueKeepsTheLastValueOfANameAndOfflineExecuteAppliesItAndEmptiesTheQueue()
        {
            ViewModelOneWithoutWpf.Install();
            Dispaccio d = Dispaccio.Instance;

            // N_CIL is queued twice, so the queue must end with two entries and N_CIL=6 last: a
            // later write of a name replaces the earlier one.
            d.Plist.Add("N_CIL", 3);
            d.Plist.Add("ECU_VERGINE", 1);
            d.Plist.Add("N_CIL", 6);

            Assert.Equal(2, d.Plist.PList.Count);
            Assert.Equal(new KeyValuePair<string, object>("N_CIL", 6), d.Plist.PList.Last());

            // false runs the queue offline, so the values go straight into the message parameters.
            d.Plist.Execute(false);

            Assert.Empty(d.Plist.PList);
            Assert.Equal(6, SELTEFENConvert.ToInt32(d.GetMessageParameter("N_CIL").Valore));
        }

        [Fact]
        public void AMarkerTakesTheValueFromTheLoadedFileOrElseFromTheDefaultFile()
        {
            ViewModelOneWithoutWpf.Install();
            Dispaccio d = Dispaccio.Instance;
            var ncil = d.GetMessageParameter("N_CIL");
            var vergine = d.GetMessageParameter("ECU_VERGINE");
            // N_CIL has both sources set, which shows the loaded file wins. ECU_VERGINE has a null
            // loaded value, so its default of 1 must be used.
            ncil.ValoreFromDefaultFile = 4;
            ncil.ValoreFromLoadedFile = 8;
            vergine.ValoreFromDefaultFile = 1;
            vergine.ValoreFromLoadedFile = null;

            d.Plist.Add("N_CIL", EnumConstByte.UseValueFromLoadedFile);
            d.Plist.Add("ECU_VERGINE", EnumConstByte.UseValueFromLoadedFile);
            d.Plist.Execute(false);

            Assert.Equal(8, SELTEFENConvert.ToInt32(ncil.Valore));
            Assert.Equal(1, SELTEFENConvert.ToInt32(vergine.Valore));
        }
    }
}
