/*
 * Drives an OBD connection indicator. Description switches between two translations by OBD_MASK.
 * Reading Brush while ValueBool is true starts a background poller every 250 ms. The poller sets
 * the shared brRet colour from the OBD communication status mask and calls ForceUpdateColors. When
 * ValueBool is false, Brush stops the poller and returns Silver.
 */
using Seltefen.Priv;
using System;
using System.Threading;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Custom
    /// </summary>
    public class ParametroEx_ADAPTIVITYOBDCONNECT_EX : ParametroEx
    {
        #region Data Members
        private Thread CheckOBD;
        private bool loopTh = false;
        /// <summary>
        /// Starts at DateTime.MinValue, so a status that is false from the start shows yellow at
        /// once instead of after 3 seconds.
        /// </summary>
        private DateTime lastObdCom = DateTime.MinValue;
        #endregion Data Members

        #region Constructor
        /// <summary>
        /// Costructor
        /// </summary>
        public ParametroEx_ADAPTIVITYOBDCONNECT_EX() : base()
        {
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.STATUSOBDCOM_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString());
            Init();
            CheckOBD = new Thread(CheckOBDCom);
        }
        #endregion Constructor

        #region Public Methods
        public override string Description
        {
            get
            {
                string desc = string.Empty;
                if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                {
                    desc = Dispaccio.Instance.GetTranslation("txt_348");
                }
                else
                {
                    desc = Dispaccio.Instance.GetTranslation("txt_328");
                }
                return desc;
            }
        }
        /// <summary>
        /// Shared colour name, written by the poller thread and by the Brush getter and returned by
        /// Brush.
        /// </summary>
        string brRet = "Silver";
        public string Brush
        {
            get
            {
                if (ValueBool)
                {
                    loopTh = true;
                    // A thread is created and started only when none is alive, so repeated reads
                    // of Brush do not stack pollers.
                    if (!CheckOBD.IsAlive)
                    {
                        var threadStart = new ThreadStart(CheckOBDCom);
                        CheckOBD = new Thread(threadStart);
                        CheckOBD.SetApartmentState(ApartmentState.STA);
                        CheckOBD.IsBackground = true;
                        CheckOBD.Priority = ThreadPriority.Lowest;

                        CheckOBD.Start();

                    }
                }
                else
                {
                    // Clearing loopTh ends the poller at its next loop test, within about 250 ms.
                    loopTh = false;
                    brRet = "Silver";
                }
                return brRet;
            }
        }

        private void CheckOBDCom()
        {
            while (loopTh)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.STATUSOBDCOM_MASK.ValueBool)
                {
                    lastObdCom = DateTime.Now;
                    brRet = "VerdeAcceso";
                }
                else
                {
                    // A dropped status keeps green for 3 seconds after the last true reading, then
                    // turns yellow.
                    if (lastObdCom.AddSeconds(3) < DateTime.Now)
                        brRet = "GialloAcceso";
                    else
                        brRet = "VerdeAcceso";
                }
                // Colours are pushed on every pass, even when brRet is unchanged.
                ForceUpdateColors();
                Thread.Sleep(250);
            }
        }
        #endregion Public Methods
    }
}
