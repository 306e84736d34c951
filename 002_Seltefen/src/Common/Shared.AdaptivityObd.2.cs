/*
 * Builds enable flags for each cell of an OBD adaptivity grid and adds them to Plist by parameter
 * name. It can also schedule a delayed change notification for nine box properties. Cell flags
 * come either from the configured minimum coordinates or from a hex-derived bit mask.
 */
using Seltefen.Madium.SerialPortAPI;
using Seltefen.Models;
using Seltefen.Priv;
using Seltefen.ViewModels;
using System;
using System.Linq;
using System.Windows;

namespace Seltefen.Common
{
    public partial class Shared
    {
        public static bool IsAutotuning { get; private set; } = false;

        /// <summary>
        /// With reset false, cells at or below both minimum coordinates are forced true and the
        /// rest take their mask bit. With reset true, every cell takes its mask bit.
        /// </summary>
        public void AccodaMascheraBitOBD(bool reset)
        {
            // Nothing is queued while the autotune step is above zero.
            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) > 0)
            {
                return;
            }

            // Grid dimensions come from the first map whose Type is 5.
            Map map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 5);
            System.Collections.BitArray mask = null;
            // ABILTURBO_MASK picks which hex byte string fills the mask.
            if (Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
            {
                mask = new System.Collections.BitArray(SELTEFENConvert.StringHexToArrByte("FFFF00000000000000000000000000000000000000000000000000000000"));
            }
            else
            {
                mask = new System.Collections.BitArray(SELTEFENConvert.StringHexToArrByte("FFFFFFFF0000000000000000000000000000000000000000000000000000"));
            }
            // index is the row-major cell position, e.g. with xAxisLength 16, cell y=1, x=2 gives
            // index 18. It advances even when a cell has no parameter, keeping mask bits aligned
            // with the grid.
            int index = 0;
            int xCoord = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COORD_X_RPM_MIN.Value);
            int yCoord = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COORD_Y_VAC_MIN.Value);
            for (int y = 0; y < map.yAxisLength; y++)
            {
                for(int x = 0; x < map.xAxisLength; x++)
                {
                    // Names use two-digit padding: y=3, x=7 gives "MRISOBDEN03_07".
                    var item = Dispaccio.Instance.GetMessageParameter("MRISOBDEN" + y.ToString("00") + "_" + x.ToString("00"));
                    if (item != null)
                    {
                        // The comparisons are inclusive. With xCoord 2 and yCoord 1, cells x 0–2
                        // in rows 0–1 are forced true.
                        if (!reset && x <= xCoord && y <= yCoord)
                        {
                            Dispaccio.Instance.Plist.Add(item.Parameter.Name, true);
                        }
                        else
                        {
                            Dispaccio.Instance.Plist.Add(item.Parameter.Name, mask[index]);
                        }
                    }
                    index++;
                }
            }
        }

        public void RefreshAdatBoxOBD()
        {
            // The one-second wait runs off the calling thread. As a background thread, it does not
            // keep the process alive at exit.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(1000);
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_0.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_1.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_2.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_3.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_4.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_5.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_6.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_7.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_8.ForceUPropertyChangedEvent();
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
