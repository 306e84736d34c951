/*
 * Plays a warning beep while this flag is on: a low-priority background thread polls every 50 ms.
 * On each pass it reads the current RPM and vacuum pointers of the adaptive map and picks the
 * petrol or gas map table from STATO_ALIM. It beeps when the matching MRISMAPEN parameter is off
 * and the pointed cell holds 0. The ValueBool setter starts the poller and stops it through the
 * loopTh field, which the thread also reads.
 */
using Seltefen;
using Seltefen.Priv;
using System.Data;
using System.Threading;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYAUDIO_EX : ParametroEx
    {
        /// <summary>
        /// Written by the ValueBool setter and read by the polling thread; while it is false the
        /// loop keeps running but skips the check.
        /// </summary>
        private bool flag = false;

        private Thread CheckBeepTh;
        private bool loopTh = true;

        public ParametroEx_ADAPTIVITYAUDIO_EX() : base()
        {
            Description = "txt_511";
            Init();
            // This first thread is never started; an unstarted thread reports IsAlive false, so
            // the first true assignment replaces it with a configured one.
            CheckBeepTh = new Thread(CheckBeep);
        }

        public override bool ValueBool
        {
            get
            {
                return flag;
            }

            set
            {
                flag = value;
                if (flag)
                {
                    loopTh = true;
                    // If the previous poller is still alive, setting loopTh back to true keeps it
                    // looping, so at most one poller is started here.
                    if (!CheckBeepTh.IsAlive)
                    {
                        ThreadStart MethOnThread = new ThreadStart(CheckBeep);
                        CheckBeepTh = new Thread(MethOnThread);
                        CheckBeepTh.SetApartmentState(ApartmentState.STA);
                        CheckBeepTh.IsBackground = true;
                        CheckBeepTh.Priority = ThreadPriority.Lowest;
                        CheckBeepTh.Start();
                    }
                }
                else
                {
                    // The poller sees loopTh false at its next loop test, so it ends within about
                    // one 50 ms sleep.
                    loopTh = false;
                }
            }
        }

        private void CheckBeep()
        {
            while (loopTh)
            {
                if (flag)
                {
                    DataTable dt = null;
                    bool onoff = false;

                    int rpm = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);
                    int vac = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value);
                    if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0)
                    {
                        // STATO_ALIM equal to 0 selects the petrol table; any other value selects
                        // the gas table.
                        dt = Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.DataXGrid.ToTable();
                    }
                    else
                    {
                        dt = Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.DataXGrid.ToTable();
                    }
                    // The pointers are zero-padded to two digits, so vac 3 and rpm 12 give the
                    // name MRISMAPEN03_12.
                    string pn = "MRISMAPEN" + vac.ToString("00") + "_" + rpm.ToString("00");
                    Parametro p = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(pn);
                    if (p != null)
                    {
                        onoff = p.ValueBool;
                    }
                    // The row is vac and the column is rpm + 1, so rpm 0 reads column 1; a missing
                    // MRISMAPEN parameter counts as off.
                    if (!onoff && Common.SELTEFENConvert.ToInt32(dt.Rows[vac][rpm + 1]) == 0)
                    {
                        Dispaccio.Instance.CommonUseIntance.PlayBeep(1000, 200);
                    }
                }
                Thread.Sleep(50);
            }
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }

        public override bool Exist
        {
            get
            {
                return true;
            }
        }

    }
}
