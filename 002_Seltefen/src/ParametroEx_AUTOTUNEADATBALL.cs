/*
 * Computes, for one ball of the ADAT tune grid, whether any adaptation cell it covers holds a
 * value above zero, and exposes that flag read-only together with a highlight test. Calculate
 * picks the petrol or the gas adaptation map from TUNEADATCAMPTYPE and limits the rows to a count
 * read from ADABOXY1. It then scans the columns mapped to the ball and leaves the result in
 * ValueInternal, which Value returns. Balls 1 and 10 act as end balls that cover several columns,
 * and BorderBrush treats them the same way when it compares them with ADATMAPRPMPOINTER_EX.
 */
using System;
using System.Linq;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_AUTOTUNEADATBALL : ParametroEx
    {
        //#########################
        // CAMPI
        //#########################
        readonly int IdBall = -1;

        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNEADATBALL(int idBall)
        {
            // The ball number decides which columns Calculate reads: 1 means columns 1 and 2, 10
            // means column 11 onward, and any other n means column n + 1.
            this.IdBall = idBall;
            // PERIOD_GM is registered in ParaNameList before Init runs, the same order the ball
            // counter uses.
            this.ParaNameList.Add(ParametersNameList.PERIOD_GM.ToString());
            this.Init();
        }

        /// <summary>
        /// Only TUNEADATCAMPTYPE 1 (AdaptMapBenz) and 2 (AdaptMapGas) are scanned, and any other
        /// value forces false. If Maps holds no map of the chosen type, _result stays false. Each
        /// cell goes through SELTEFENConvert.ToInt32, and the ball counts as updated as soon as one
        /// cell reaches 1 or more.
        /// </summary>
        protected override void Calculate()
        {
            // predisposizione
            bool _result = false;

            // mappa di tipo 1
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATCAMPTYPE == 1)
            {
                // ottengo la mappa scelta
                Models.Map _selectedMap = System.Linq.Enumerable.FirstOrDefault(Priv.Dispaccio.Instance.Maps, x => x.Type == (int)EnumMapType.AdaptMapBenz);

                // se esiste
                if (_selectedMap != null)
                {
                    // numero
                    int _lastUsed = (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ADABOXY1.ValueDouble;

                    // patch per ADAT Tune
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
                        _lastUsed = 4;

                    // verifico le celle

                    // TESTA
                    if (IdBall == 1)
                    {
                        // Ball 1 covers columns 1 and 2. The break leaves only the row loop, so
                        // column 2 is still scanned after a hit in column 1, but _result never
                        // goes back to false.
                        for (int i = 1; i <= 2; i++)
                        {
                            // Rows run from 0 to _lastUsed inclusive. An ADABOXY1 reading of 3.9
                            // truncates to 3 and checks four rows, while ABILTURBO_MASK forces 4,
                            // which means five rows.
                            for (int j = 0; j <= _lastUsed; j++)
                            {
                                // se aggiornata uso
                                if (Common.SELTEFENConvert.ToInt32(_selectedMap.dataOriginalFromEcu.Rows[j][i]) > 0)
                                {
                                    // faccio uscire
                                    _result = true;

                                    // esco dal ciclo
                                    break;
                                }
                            }
                        }
                    }
                    // TARGET
                    else if (IdBall == 10)
                    {
                        // Ball 10 covers every column from 11 to the last one in the table; with
                        // 11 or fewer columns this loop does not run and the result stays false.
                        for (int i = 11; i < _selectedMap.dataOriginalFromEcu.Columns.Count; i++)
                        {
                            for (int j = 0; j <= _lastUsed; j++)
                            {
                                // se aggiornata uso
                                if (Common.SELTEFENConvert.ToInt32(_selectedMap.dataOriginalFromEcu.Rows[j][i]) > 0)
                                {
                                    // faccio uscire
                                    _result = true;

                                    // esco dal ciclo
                                    break;
                                }
                            }
                        }
                    }
                    // BALL
                    else
                    {
                        // Any other ball reads a single column, IdBall + 1: ball 4 checks column 5
                        // in rows 0 through _lastUsed.
                        for (int j = 0; j <= _lastUsed; j++)
                        {
                            // se aggiornata uso
                            if (Common.SELTEFENConvert.ToInt32(_selectedMap.dataOriginalFromEcu.Rows[j][IdBall + 1]) > 0)
                            {
                                // faccio uscire
                                _result = true;

                                // esco dal ciclo
                                break;
                            }
                        }
                    }
                }
            }
            else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATCAMPTYPE == 2)
            {

                // ottengo la mappa scelta
                Models.Map _selectedMap = System.Linq.Enumerable.FirstOrDefault(Priv.Dispaccio.Instance.Maps, x => x.Type == (int)EnumMapType.AdaptMapGas);

                // se esiste
                if (_selectedMap != null)
                {
                    // numero
                    int _lastUsed = (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ADABOXY1.ValueDouble;

                    // patch per ADAT Tune
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
                        _lastUsed = 4;

                    // verifico le celle

                    // TESTA
                    if (IdBall == 1)
                    {
                        // Same column scan as in the petrol branch, now over the gas adaptation
                        // map.
                        for (int i = 1; i <= 2; i++)
                        {
                            for (int j = 0; j <= _lastUsed; j++)
                            {
                                // se aggiornata uso
                                if (Common.SELTEFENConvert.ToInt32(_selectedMap.dataOriginalFromEcu.Rows[j][i]) > 0)
                                {
                                    // faccio uscire
                                    _result = true;

                                    // esco dal ciclo
                                    break;
                                }
                            }
                        }
                    }
                    // TARGET
                    else if (IdBall == 10)
                    {
                        // Same open-ended scan from column 11 as in the petrol branch.
                        for (int i = 11; i < _selectedMap.dataOriginalFromEcu.Columns.Count; i++)
                        {
                            for (int j = 0; j <= _lastUsed; j++)
                            {
                                // se aggiornata uso
                                if (Common.SELTEFENConvert.ToInt32(_selectedMap.dataOriginalFromEcu.Rows[j][i]) > 0)
                                {
                                    // faccio uscire
                                    _result = true;

                                    // esco dal ciclo
                                    break;
                                }
                            }
                        }
                    }
                    // BALL
                    else
                    {
                        // Single column IdBall + 1, as in the petrol branch.
                        for (int j = 0; j <= _lastUsed; j++)
                        {
                            // se aggiornata uso
                            if (Common.SELTEFENConvert.ToInt32(_selectedMap.dataOriginalFromEcu.Rows[j][IdBall + 1]) > 0)
                            {
                                // faccio uscire
                                _result = true;

                                // esco dal ciclo
                                break;
                            }
                        }
                    }


                }
            }
            else
            {
                // esco forzatamente
                ValueInternal = false;

                // Types other than 1 and 2 return here, before the shared save below.
                return;
            }


            // salvo
            ValueInternal = _result;
        }

        /// <summary>
        /// The setter drops the incoming value and only raises the change notification, so the flag
        /// can change only through Calculate.
        /// </summary>
        public override object Value
        {
            get { return ValueInternal; }
            set
            {
                /* Il salvataggio va disabilitato per effettuare una validazione manuale */

                // notifico
                this.ForceUPropertyChangedEvent();
            }
        }

        public override double ValueDouble
        {
            get
            {
                // Maps the flag to 1 when ValueBool is true and to 3 otherwise, never to 0 or 2.
                return (ValueBool == true) ? 1 : 3;
            }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled for any positive TUNEADATCAMPTYPE, including values above 2 for which
                // Calculate reports false.
                return (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATCAMPTYPE > 0);
            }
        }

        /// <summary>
        /// True when ADATMAPRPMPOINTER_EX points at this ball. Ball 1 also catches pointers of 1 or
        /// less, and ball 10 catches any pointer of 10 or more. So a pointer of 12 outlines ball 10
        /// and a pointer of 0 outlines ball 1.
        /// </summary>
        public bool BorderBrush
        {
            get
            {
                // predisposizione
                int _selected = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);

                // se indicata
                if (_selected == IdBall || (IdBall == 1 && _selected <= 1) || (IdBall == 10 && _selected >= 10))
                {
                    return true;
                }

                return false;
            }
        }
    }
}
