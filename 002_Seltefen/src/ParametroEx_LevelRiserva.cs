/*
 * Gives the view a brush code for the level display. Init registers this object with two level
 * thresholds, the sensor type and the live level value, and Brush compares the live level
 * VAL_LEVEL with LEVEL1, returning 3 or 0.
 */
namespace Seltefen
{
    using Common;
    using Priv;
    using System;

    /// <summary>
    /// Classe custom parametro
    /// <para>SENS_LEVEL_LEV</para>
    /// </summary>
    public class ParametroEx_LevelRiserva : ParametroEx
    {
        /// <summary>
        /// Initialize load parameter event.
        /// </summary>
        public override void Init()
        {
            // The first and fourth thresholds are the ones subscribed to here; Brush itself reads
            // LEVEL1 and INV_MASK.
            Dispaccio.Instance.ViewModelOneInstance.SENS_LEVEL_LEV1.Subscribe(this);
            Dispaccio.Instance.ViewModelOneInstance.SENS_LEVEL_LEV4.Subscribe(this);
            Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Subscribe(this);
            Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Subscribe(this);
        }

        public int Brush
        {
            get
            {
                int result = 0;

                // INV_MASK reverses the comparison: with it set, a level above LEVEL1 gives 3, and
                // without it, a level below LEVEL1 gives 3. An equal level gives 0 either way,
                // e.g. VAL_LEVEL 200 with LEVEL1 200.
                if (Dispaccio.Instance.ViewModelOneInstance.INV_MASK.ValueBool)
                {
                    if (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value) > Dispaccio.Instance.ViewModelOneInstance.LEVEL1.ValueDouble)
                    {
                        result = 3;
                    }
                }
                else
                {
                    if (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value) < Dispaccio.Instance.ViewModelOneInstance.LEVEL1.ValueDouble)
                    {
                        result = 3;
                    }
                }

                return result;
            }
        }
    }
}
