/*
 * Finds the cursor position in the lambda emulation table from the current RPM_EX and PRESS_MAP
 * readings. Each reading is compared against the 12 RPM and 4 vacuum scale parameters. Once a
 * PropertyChanged handler is attached, reading GetCursor subscribes this object to PERIOD_GM and
 * PRESS_MAP. ForceUPropertyChangedEvent then announces a GetCursor change, so a bound view
 * re-reads it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;


namespace Seltefen
{
    public class LambdaDataCross : INotifyPropertyChanged, IObserver
    {


        bool IsReading;

        public event PropertyChangedEventHandler PropertyChanged;


        public LambdaDataCross()
        {


            ConnectEvents();
        }


        bool eventConnected;

        /// <summary>
        /// Subscription is skipped until a handler is attached, and eventConnected makes it happen
        /// at most once.
        /// </summary>
        void ConnectEvents()
        {
            if (PropertyChanged != null && !eventConnected)
            {
                eventConnected = true;

                MessageParameter PAR = Priv.Dispaccio.Instance.GetMessageParameter("PERIOD_GM");
                if (PAR.Exist())
                    PAR.Subscribe(this);

                PAR = Priv.Dispaccio.Instance.GetMessageParameter("PRESS_MAP");
                if (PAR.Exist())
                    PAR.Subscribe(this);
            }
        }



        public KeyValuePair<int, int> GetCursor
        {
            get
            {
                ConnectEvents();

                int j = 0;
                int z = 0;

                int rpm = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                int map = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.Value);

                // The loop never breaks, so j ends as the last index whose scale value is at or
                // below rpm. With a scale of 1000, 2000, 3000 and so on, rpm 2500 gives j=1. If no
                // entry qualifies, j stays 0.
                for (int i = 0; i < 12; i++)
                {

                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SCALA_RPM_" + i.ToString("00")).Value) <= rpm)
                    {
                        j = i;
                    }                    
                }

                // Same rule for the four vacuum scale values against map.
                for (int i = 0; i < 4; i++)
                {

                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("SCALA_VAC_" + i.ToString("00")).Value) <= map)
                    {
                        z = i;
                    }
                }




                // The pair is (vacuum index, RPM index), both zero-based, without the +1 header
                // offset used by LambdaData's cell indexes.
                return new KeyValuePair<int,int>(z,j);
            }
        }

        #region IObserver Members

        public void ForceUPropertyChangedEvent()
        {
           if(PropertyChanged != null && !IsReading)
               PropertyChanged(this, new PropertyChangedEventArgs("GetCursor"));
        }

        #endregion
    }
}
