/*
 * Heat-map view of one box range of an adaptivity map. A grid gets one rectangle per (x, y) cell,
 * each filled with a colour blended from white toward the RossoAcceso brush for positive values
 * and toward the GialloAcceso brush for negative ones. Zero gets its own colour, and flagged cells
 * are pulled halfway to grey. Two lines form a crosshair on the cell under the live map pointer.
 * When shown, the control builds the grid once, reads the scale limit, subscribes to the parameter
 * and the two pointer values and paints at once; when hidden it unsubscribes.
 */
using System;
using System.ComponentModel;
using System.Printing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.XPath;
using System.Xml.Xsl;
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;

namespace GalneLix
{
    public partial class ucBoxAdatRis : ucBase
    {
        /// <summary>
        /// Box description; its inclusive Xda..Xa and Yda..Ya bounds give the grid size and the
        /// names of the cells.
        /// </summary>
        private ParametroEx_ADAPTIVITYPORTIONBOX_EX p;
        /// <summary>
        /// Worker started by p_OnChange; only its liveness is checked, to avoid starting a second
        /// one.
        /// </summary>
        private System.Threading.Thread THR;
        /// <summary>
        /// Scale limit read from MAX_VAL_CORR_H each time the control is shown; 0 lets the data
        /// alone set the colour range.
        /// </summary>
        private int fondoscala = 0;

        /// <summary>
        /// Colours resolved once in FirstInit: the positive and negative end points, the white
        /// starting point, the zero colour and the grey used for flagged cells.
        /// </summary>
        private System.Windows.Media.SolidColorBrush bruPos;
        private System.Windows.Media.SolidColorBrush bruNeg;
        private System.Windows.Media.SolidColorBrush bruBianco;
        private System.Windows.Media.SolidColorBrush bruAzzurro;
        private System.Windows.Media.SolidColorBrush bruGrigio;

        public ucBoxAdatRis()
        {
            InitializeComponent();
        }
        private void FirstInit()
        {
            p = (ParametroEx_ADAPTIVITYPORTIONBOX_EX)Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(ParamName);
            // nc and nr are spans, not counts: the loops below run to <=, so Xda=2, Xa=5 gives
            // nc=3 and four columns.
            int nc = p.Xa - p.Xda;
            int nr = p.Ya - p.Yda;

            gridB.ColumnDefinitions.Clear();
            gridB.RowDefinitions.Clear();
            for (int c = 0; c <= nc; c++)
            {
                ColumnDefinition clm = new ColumnDefinition();
                clm.Width = new GridLength(1, GridUnitType.Star);
                gridB.ColumnDefinitions.Add(clm);
            }

            for (int r = 0; r <= nr; r++)
            {
                RowDefinition rw = new RowDefinition();
                rw.Height = new GridLength(1, GridUnitType.Star);
                gridB.RowDefinitions.Add(rw);
            }

            for (int c = 0; c <= nc; c++)
                for (int r = 0; r <= nr; r++)
                {
                    Rectangle rec = new Rectangle();
                    rec.StrokeThickness = 0;
                    // A small negative margin makes neighbouring rectangles overlap slightly, so
                    // no gap shows between cells.
                    rec.Margin = new Thickness(-0.3);
                    // Names use absolute indices, row first: y=1, x=3 gives rec_1_3. TR finds each
                    // cell by this exact name, so the two name formats must stay in step.
                    rec.Name = "rec_" + (r + p.Yda).ToString() + "_" + (c + p.Xda).ToString();
                    gridB.Children.Add(rec);
                    Grid.SetColumn(rec, c);
                    Grid.SetRow(rec, r);
                }

            BrushNameToBrushConverter brusC = new BrushNameToBrushConverter();
            bruPos = (SolidColorBrush)brusC.Convert("RossoAcceso", null, null, null);
            bruNeg = (SolidColorBrush)brusC.Convert("GialloAcceso", null, null, null);
            bruBianco = (SolidColorBrush)brusC.Convert("Bianco", null, null, null);
            bruAzzurro = (SolidColorBrush)brusC.Convert("AzzurroBinaco", null, null, null);
            bruGrigio = (SolidColorBrush)brusC.Convert("Grigio", null, null, null);
        }

        /// <summary>
        /// Places the crosshair at the centre of the pointer's cell. The cell width is the grid
        /// width divided by the cell count: a width of 400 with Xda=2, Xa=5 gives 100, and x=4 puts
        /// LineV at 100*2+50=250. LineH uses the same formula with heights. Outside the range both
        /// lines are hidden rather than collapsed, so the layout does not change.
        /// </summary>
        private void ADATMAPRPMPOINTER_EX_OnChange(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                int xratio = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);
                int yratio = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value);

                if (xratio >= p.Xda && xratio <= p.Xa && yratio >= p.Yda && yratio <= p.Ya)
                {
                    LineV.Visibility = System.Windows.Visibility.Visible;
                    LineH.Visibility = System.Windows.Visibility.Visible;

                    double w = mainGrid.ActualWidth / (p.Xa - p.Xda + 1);
                    LineV.X1 = w * (xratio - p.Xda) + w / 2;
                    LineV.X2 = LineV.X1;

                    w = mainGrid.ActualHeight / (p.Ya - p.Yda + 1);
                    LineH.Y1 = w * (yratio - p.Yda) + w / 2;
                    LineH.Y2 = LineH.Y1;
                }
                else
                {
                    LineV.Visibility = System.Windows.Visibility.Hidden;
                    LineH.Visibility = System.Windows.Visibility.Hidden;
                }
            }));
        }

        private void p_OnChange(object sender, EventArgs e)
        {
            try
            {
                // A new worker starts only when none exists or the last one has finished; a change
                // arriving while it is alive starts nothing, and any exception here is swallowed.
                if (THR == null || !THR.IsAlive)
                {
                    THR = new System.Threading.Thread(TR);
                    THR.IsBackground = true;
                    THR.SetApartmentState(ApartmentState.STA);
                    THR.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// TR only queues the repaint on the Dispatcher, so the painting itself runs on the UI
        /// thread and the worker ends once the work is queued.
        /// </summary>
        private void TR()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                //cerco il più alto e il più basso
                int maxS = -3000, maxI = 3000, val;

                System.Data.DataTable dTable = new System.Data.DataTable();
                try
                {
                    // Working on a copy keeps the scan independent of later changes to DataXGrid;
                    // if the copy throws, the empty table remains and the method returns without
                    // painting.
                    dTable = p.DataXGrid.Copy();
                }
                catch { }
                if (dTable.Rows.Count <= 0)
                    return;
                for (int r = 0; r < dTable.Rows.Count; r++)
                    for (int c = 1; c < dTable.Columns.Count; c++)
                    {
                        val = SELTEFENConvert.ToInt32(dTable.Rows[r][c]);
                        if (val > maxS)
                            maxS = val;
                        if (val < maxI)
                            maxI = val;
                    }

                // A nonzero limit widens the range to at least [-fondoscala, fondoscala]. With
                // fondoscala 100 and data between -20 and 40, maxS becomes 100 and maxI -100, so
                // colours stay pale instead of reaching their end points.
                if (fondoscala != 0)
                {
                    if (maxS < fondoscala) maxS = fondoscala;
                    if (maxI > fondoscala * -1) maxI = fondoscala * -1;
                }

                //differenze dal bianco
                double deltaB = (double)(bruPos.Color.B - bruBianco.Color.B) / maxS;
                // Per-unit step from white toward each end colour. For negatives maxI is below
                // zero: with white B=255, negative B=0 and maxI=-100, deltaBN is 2.55, and val=-50
                // gives 255-127.5, which rounds to 128.
                double deltaR = (double)(bruPos.Color.R - bruBianco.Color.R) / maxS;
                double deltaG = (double)(bruPos.Color.G - bruBianco.Color.G) / maxS;
                double deltaBN = (double)(bruNeg.Color.B - bruBianco.Color.B) / maxI;
                double deltaRN = (double)(bruNeg.Color.R - bruBianco.Color.R) / maxI;
                double deltaGN = (double)(bruNeg.Color.G - bruBianco.Color.G) / maxI;

                int B, R, G;
                ChildControls childCtrl = new ChildControls();
                ColorToBrushConverter brc = new ColorToBrushConverter();
                for (int r = p.Yda; r <= p.Ya; r++)
                    for (int Ci = p.Xda; Ci <= p.Xa; Ci++)
                    {
                        Rectangle rec = (Rectangle)childCtrl.GetChildControlByName(gridB, "rec_" + r.ToString() + "_" + Ci.ToString());
                        if (rec != null)
                        {
                            // Clamping keeps the blend between white and the end colour even if a
                            // looked-up value lies outside the scanned limits.
                            val = SELTEFENConvert.ToInt32(dTable.Rows[r][Ci + 1]);
                            if (val > maxS)
                                val = maxS;
                            if (val < maxI)
                                val = maxI;
                            if (val > 0)
                            {
                                B = (int)Math.Round(bruBianco.Color.B + val * deltaB);
                                R = (int)Math.Round(bruBianco.Color.R + val * deltaR);
                                G = (int)Math.Round(bruBianco.Color.G + val * deltaG);
                            }
                            else if (val < 0)
                            {
                                B = (int)Math.Round(bruBianco.Color.B + val * deltaBN);
                                R = (int)Math.Round(bruBianco.Color.R + val * deltaRN);
                                G = (int)Math.Round(bruBianco.Color.G + val * deltaGN);
                            }
                            else
                            {
                                // Exactly zero uses the separate zero colour rather than white.
                                B = bruAzzurro.Color.B;
                                R = bruAzzurro.Color.R;
                                G = bruAzzurro.Color.G;
                            }
                            // The flag name joins a map-type prefix, the row and the column with
                            // two digits each: MapType 5, y=3, x=12 gives MRISOBDEN03_12, and any
                            // other type gives MRISMAPEN03_12.
                            string n = "MRISMAPEN";
                            if (p.MapType == 5)
                                n = "MRISOBDEN";
                            if (SELTEFENConvert.ToBoolean(Dispaccio.Instance.GetMessageParameter(n + r.ToString("00") + "_" + Ci.ToString("00")).Valore))
                            {
                                // A true flag averages each channel with grey using integer
                                // division, halving the distance to grey.
                                B = (B + bruGrigio.Color.B) / 2;
                                R = (R + bruGrigio.Color.R) / 2;
                                G = (G + bruGrigio.Color.G) / 2;
                            }

                            // Builds an opaque ARGB hex string for the converter: R=255, G=128,
                            // B=0 gives FFFF8000.
                            rec.Fill = (SolidColorBrush)brc.Convert("FF" + R.ToString("X2") + G.ToString("X2") + B.ToString("X2"), null, null, null);
                        }
                    }
            }));
        }

        private void ucBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Se non si è negli strumenti di sviluppo allora va bene il caricamento
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            if ((bool)e.NewValue)
            {
                // Read on every show, so a changed limit applies from the next repaint.
                fondoscala = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MAX_VAL_CORR_H.Value);
                if (p == null)
                    FirstInit();
                // When the parameter reports Exist false, no events are hooked and the grid built
                // by FirstInit stays uncoloured.
                if (p.Exist)
                {
                    p.OnChange += p_OnChange;
                    p_OnChange(this, null);
                    Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.OnChange += ADATMAPRPMPOINTER_EX_OnChange;
                    Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.OnChange += ADATMAPRPMPOINTER_EX_OnChange;
                    ADATMAPRPMPOINTER_EX_OnChange(this, null);
                }
            }
            else
            {
                if (p.Exist)
                {
                    p.OnChange -= p_OnChange;
                    Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.OnChange -= ADATMAPRPMPOINTER_EX_OnChange;
                    Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.OnChange -= ADATMAPRPMPOINTER_EX_OnChange;
                }
            }
        }
    }
}
