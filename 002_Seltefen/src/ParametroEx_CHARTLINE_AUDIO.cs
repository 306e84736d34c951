using Seltefen.Priv;
using System.Threading;

namespace Seltefen
{
    /// <summary>
    /// Audio della mappa
    /// </summary>
    public class ParametroEx_CHARTLINE_AUDIO : ParametroEx
    {
        private Thread CheckBeepTh;
        private bool loopTh = true;
        private bool flag;

        /// <summary>
        /// istanza nuovo parametro audio
        /// </summary>
        public ParametroEx_CHARTLINE_AUDIO()
        {
            Description = "txt_511";
            Init();

            // The thread is created here but not started. The ValueBool setter starts the beep
            // loop, replacing this thread when it has to.
            CheckBeepTh = new Thread(CheckBeep);
        }

        /// <summary>
        /// Set or Get bool
        /// </summary>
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
                    try
                    {
                        // A new loop starts only when the previous thread has ended, so turning on
                        // repeatedly does not start a second beeping thread. A loop still running
                        // after a quick off and on keeps going.
                        loopTh = true;
                        if (!CheckBeepTh.IsAlive)
                        {
                            ThreadStart th = new ThreadStart(CheckBeep);
                            CheckBeepTh = new Thread(th);
                            CheckBeepTh.SetApartmentState(ApartmentState.STA);
                            CheckBeepTh.IsBackground = true;
                            CheckBeepTh.Priority = ThreadPriority.Lowest;
                            CheckBeepTh.Start();
                        }
                    }
                    catch
                    {
                        ;
                    }
                }
                else
                {
                    // The loop stops at its next check, after the current sleep or beep, unless
                    // the audio is turned on again first.
                    loopTh = false;
                }
            }
        }

        /// <summary>
        /// check beep
        /// </summary>
        private void CheckBeep()
        {
            try
            {
                while (loopTh)
                {
                    // It beeps only while the audio is on, acquisition is enabled, MAPVACMODE is
                    // on and the line table row has no value yet.
                    if (flag && Dispaccio.Instance.ViewModelOneInstance.ABILACQVACUM.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.LineTableData.RowHasValue
                        && Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                    {
                        Dispaccio.Instance.CommonUseIntance.PlayBeep(1000, 200);
                    }

                    // This polls about 20 times a second.
                    Thread.Sleep(50);
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Abilitato
        /// </summary>
        public override bool Enabled
        {
            // This setting is always enabled.
            get
            {
                return true;
            }
        }
    }
}
