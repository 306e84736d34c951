/*
 * Post-processes two-dimensional maps stored in Map.dataToUse, working on each grid in place.
 * OttieniRettangoloMedie fills cells holding a null value by repeated weighted neighbour averages
 * through MediaPorzione. Other routines zero or extrapolate cells outside a rectangle, raise low
 * cells, merge two grids into a third, limit jumps between neighbouring cells and turn isolated
 * gaps into zero. In JoinaLeGriglie, AppianaMappa and RiempiBuchiZeri, the value -1000 marks a
 * cell with no value. The public members queue map-mask parameters, re-raise property-changed
 * events after a delay and look up OBD PID slots, all through Dispaccio.Instance.
 */
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections;
using Seltefen.Models;
using Seltefen.Priv;
using System.Linq;
using Buttons = System.Windows.MessageBoxButton;
using SystemImage = System.Windows.MessageBoxImage;
using Result = System.Windows.MessageBoxResult;
using System.Linq.Expressions;

namespace Seltefen.Common
{
    public class Shared
    {
        /// <summary>
        /// Static flag that any code can read but only members of Shared can set.
        /// </summary>
        public static bool IsInitializingOBD
        {
            get;
            private set;
        }

        /// <summary>
        /// Fills every cell equal to valNullo by splitting the grid into four overlapping quadrants
        /// and scanning each from its outer corner towards the centre with MediaPorzione. Passes
        /// repeat until one meets no null cell, and each pass lowers the neighbour weight a cell
        /// needs before it is filled. Returns true when the grid was cleared, or false when the
        /// attempt limit ran out first.
        /// </summary>
        private bool OttieniRettangoloMedie(Map mp, int valNullo)
        {
            bool Procedi = true;
            // Minimum summed neighbour weight for a fill: 8 on the first pass, then one less per
            // pass down to 1, so early passes fill only well-surrounded cells.
            int medMx = 8;
            // Decremented after each pass and checked for below zero, so at most 1001 passes run:
            // after pass 1000 it is 0, and after pass 1001 it is -1.
            int maxAttempt = 1000; // puo' essere un parametro
            int TotNull;
            do
            {
                // Counts null cells met in this pass, including those the same pass fills, so the
                // loop stops only after a later pass finds none left.
                TotNull = 0;
                int startX = 1;
                // Top-left quadrant, scanned left to right and top down: with xAxisLength 16 and
                // yAxisLength 12, columns 1..9 and rows 0..7.
                int endX = mp.xAxisLength / 2 + 1;
                int startY = 0;
                int endY = mp.yAxisLength / 2 + 1;
                MediaPorzione(mp, startX, endX, startY, endY, ref TotNull, medMx, valNullo);
                // Top-right quadrant, scanned right to left from column xAxisLength: with
                // xAxisLength 16, columns 16 down to 7, overlapping the first quadrant on columns
                // 7..9.
                endX = mp.xAxisLength / 2 - 1;
                startX = mp.xAxisLength;
                startY = 0;
                endY = mp.yAxisLength / 2 + 1;
                MediaPorzione(mp, startX, endX, startY, endY, ref TotNull, medMx, valNullo);
                startX = 1;
                endX = mp.xAxisLength / 2 + 1;
                // Bottom-left quadrant, scanned bottom up: with yAxisLength 12, rows 11 down to 5.
                endY = mp.yAxisLength / 2 - 1;
                startY = mp.yAxisLength - 1;
                MediaPorzione(mp, startX, endX, startY, endY, ref TotNull, medMx, valNullo);
                // Bottom-right quadrant, scanned from the last column and row back towards the
                // centre.
                endX = mp.xAxisLength / 2 - 1;
                startX = mp.xAxisLength;
                endY = mp.yAxisLength / 2 - 1;
                startY = mp.yAxisLength - 1;
                MediaPorzione(mp, startX, endX, startY, endY, ref TotNull, medMx, valNullo);
                // Keeps the required weight at 1 or more, so a cell with even a single valid
                // diagonal neighbour is filled in later passes.
                if (medMx > 1)
                {
                    medMx--;
                }
                maxAttempt--;
                if (maxAttempt < 0)
                {
                    Procedi = false;
                }
            } while (!(TotNull == 0 || maxAttempt < 0));
            // Only false when the loop ended because maxAttempt went below zero.
            return Procedi;
        }

        /// <summary>
        /// Walks the inclusive rectangle from startX/startY to endX/endY, in the direction those
        /// bounds imply. It replaces each cell equal to valnullo with the weighted, rounded mean of
        /// its valid neighbours in a 3x3 window clipped to the rectangle. It adds one to TotNull
        /// for every null cell it meets, filled or not, and returns the new total.
        /// </summary>
        private int MediaPorzione(Map mp, int startX, int endX, int startY, int endY, ref int TotNull, int medMx, int valnullo)
        {
            int internalX = 1;
            int internalY = 1;
            // A start past the end means the rows are walked upwards; the loop step becomes -1.
            if (startY > endY)
            {
                internalY = -1;
            }
            int internalW = 1;
            if (startX > endX)
            {
                internalW = -1;
            }

            // The condition stops only after passing endY in the chosen direction, so both startY
            // and endY are visited.
            for (int y = startY; !((internalY > 0 && y > endY) || (internalY < 0 && y < endY)); y += internalY)
            {
                for (int x = startX; !((internalW > 0 && x > endX) || (internalW < 0 && x < endX)); x += internalW)
                {
                    // Writes go straight into the grid, so a cell filled earlier in this scan
                    // already counts as a neighbour for the next ones, spreading values inward
                    // from the scan's corner.
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][x]) == valnullo)
                    {
                        TotNull += 1;
                        // internalX is always 1, so the window is one cell on each side, also for
                        // the rows in up and dw.
                        int sx = x - internalX;
                        int dx = x + internalX;
                        int up = y - internalX;
                        int dw = y + internalX;
                        // Clips the window to the rectangle; the lower bound is startX when
                        // scanning forward and endX when scanning backward, so it is always the
                        // smaller column.
                        if (sx < (internalW > 0 ? startX : endX))
                        {
                            sx = (internalW > 0 ? startX : endX);
                        }
                        if (dx > (internalW > 0 ? endX : startX))
                        {
                            dx = (internalW > 0 ? endX : startX);
                        }
                        if (up < (internalY > 0 ? startY : endY))
                        {
                            up = (internalY > 0 ? startY : endY);
                        }
                        if (dw > (internalY > 0 ? endY : startY))
                        {
                            dw = (internalY > 0 ? endY : startY);
                        }
                        // RetColSum adds up weights and RetValSum adds up weighted values; the
                        // centre cell and any null neighbour add nothing.
                        int RetColSum = 0;
                        int RetValSum = 0;
                        for (int dy = up; dy <= dw; dy++)
                        {
                            for (int dx1 = sx; dx1 <= dx; dx1++)
                            {
                                int totVal = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[dy][dx1]);
                                // ignora gli NULL e gli 0=INVALID 58CAT8
                                if (totVal != valnullo)
                                {
                                    // ignora la cella originale						
                                    if (!(dx1 == x && dy == y))
                                    {
                                        // incrocio
                                        if (dy == y)
                                        {
                                            // Neighbours in the same row count double, so the full
                                            // window weighs at most 2×2 + 6×1 = 10.
                                            RetColSum += 2;
                                            RetValSum += (totVal * 2);
                                        }
                                        else
                                        {
                                            RetColSum += 1;
                                            RetValSum += totVal;
                                        }
                                    }
                                }
                            }
                        }
                        // Cells without enough support stay null for a later pass: row neighbours
                        // 10 and 12 plus 11 and 13 above and below give 68/6, which fills only
                        // when medMx ≤ 6.
                        if (RetColSum >= medMx)
                        {
                            // Decimal Math.Round with no mode rounds halves to the even integer,
                            // so 68/6 = 11.33 gives 11 and 10.5 gives 10.
                            mp.dataToUse.Rows[y][x] = Math.Round(SELTEFENConvert.ToDecimal(RetValSum) / SELTEFENConvert.ToDecimal(RetColSum), 0);
                        }
                    }
                }
            }
            // Same total the caller already receives through the ref parameter.
            return TotNull;
        }

        /// <summary>
        /// Sets to 0 every cell outside the inclusive rectangle given by corners: [0] and [1] are
        /// the first and last column, [2] and [3] the first and last row. Column 0 is never
        /// touched.
        /// </summary>
        private void PotaLaGriglia(Map mp, List<int> corners)
        {
            for (int y = 0; y < mp.dataToUse.Rows.Count; y++)
            {
                for (int x = 1; x < mp.dataToUse.Columns.Count; x++)
                {
                    if (x < corners[0] || x > corners[1] || y < corners[2] || y > corners[3])
                    {
                        mp.dataToUse.Rows[y][x] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds cells outside the corners rectangle by linear extrapolation. For each side it
        /// takes the cell-to-cell differences along the rectangle's edge and limits them to a range
        /// symmetric about their average. It then steps outward from the edge by that difference
        /// per cell: top and bottom first, then left and right over the full height.
        /// </summary>
        private void IncorniciaLaGriglia(Map mp, List<int> corners)
        {
            // Starting bounds that the first measured difference replaces whenever it lies within
            // ±1000.
            Int32 min = 1000;
            Int32 max = -1000;
            decimal av = 0;
            // Holds one difference per edge cell; each side resizes it to the edge length before
            // use.
            int[] values = new int[1] { 0 };
            // UP
            if (corners[2] > 0)
            {
                // Runs only when rows exist above the rectangle.
                Array.Resize(ref values, corners[1] - corners[0] + 1);
                for (int x = corners[0]; x <= corners[1]; x++)
                {
                    // Per-column slope at the top edge: the first inner row minus the edge row.
                    values[x - corners[0]] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[2] + 1][x]) - SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[2]][x]);
                    if (values[x - corners[0]] > max)
                    {
                        max = values[x - corners[0]];
                    }
                    if (values[x - corners[0]] < min)
                    {
                        min = values[x - corners[0]];
                    }
                    av += values[x - corners[0]];
                }
                av /= SELTEFENConvert.ToDecimal(corners[1] - corners[0] + 1);
                // Shrinks the side farther from the average so that the range is symmetric:
                // differences {2,3,10} average 5, and since 5−2 is not above 10−5, max becomes
                // truncate(5+3) = 8. The values are then clamped to {2,3,8}.
                if ((av - min) > (max - av))
                {
                    min = (int)Math.Truncate(av - (max - av));
                }
                else
                {
                    max = (int)Math.Truncate(av + (av - min));
                }
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] > max)
                    {
                        values[i] = max;
                    }
                    if (values[i] < min)
                    {
                        values[i] = min;
                    }
                }
                // Rows from 0 down to the edge row take the edge value minus slope times distance:
                // the edge row has step 0 and stays, while two rows above it get edge − 2×slope.
                for (int y = 0; y <= corners[2]; y++)
                {
                    int step = corners[2] - y;
                    for (int x = corners[0]; x <= corners[1]; x++)
                    {
                        mp.dataToUse.Rows[y][x] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[2]][x]) - values[x - corners[0]] * step;
                    }
                }
            }
            // DW
            if (corners[3] < mp.dataToUse.Rows.Count)
            {
                // Resets the bounds and sum so that the top side's statistics do not carry over.
                min = 1000;
                max = -1000;
                av = 0;
                Array.Resize(ref values, corners[1] - corners[0] + 1);
                for (int x = corners[0]; x <= corners[1]; x++)
                {
                    // Per-column slope at the bottom edge: the edge row minus the row above it.
                    values[x - corners[0]] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[3]][x]) - SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[3] - 1][x]);
                    if (values[x - corners[0]] > max)
                    {
                        max = values[x - corners[0]];
                    }
                    if (values[x - corners[0]] < min)
                    {
                        min = values[x - corners[0]];
                    }
                    av += values[x - corners[0]];
                }
                av /= SELTEFENConvert.ToDecimal(corners[1] - corners[0] + 1);
                if ((av - min) > (max - av))
                {
                    min = (int)Math.Truncate(av - (max - av));
                }
                else
                {
                    max = (int)Math.Truncate(av + (av - min));
                }
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] > max)
                    {
                        values[i] = max;
                    }
                    if (values[i] < min)
                    {
                        values[i] = min;
                    }
                }
                // Rows from the edge row to the last row take edge + slope × distance, so the edge
                // itself is rewritten with its own value.
                for (int y = corners[3]; y < mp.dataToUse.Rows.Count; y++)
                {
                    int step = y - corners[3];
                    for (int x = corners[0]; x <= corners[1]; x++)
                    {
                        mp.dataToUse.Rows[y][x] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[3]][x]) + values[x - corners[0]] * step;
                    }
                }
            }
            //----------------------------------
            corners[2] = 0;
            // Changes the caller's corners list to cover all rows, so the left and right passes
            // below also extrapolate into the rows just rebuilt. Running top and bottom first is
            // what fills the corner regions.
            corners[3] = mp.dataToUse.Rows.Count - 1;
            // --------------------------
            // SINISTRA
            if (corners[0] > 1)
            {
                min = 1000;
                max = -1000;
                av = 0;
                // Left side runs only when columns exist between column 1 and the rectangle; one
                // difference per row over the full height.
                Array.Resize(ref values, corners[3] - corners[2] + 1);
                for (int y = corners[2]; y <= corners[3]; y++)
                {
                    // Per-row slope at the left edge: the column right of the edge minus the edge
                    // column.
                    values[y - corners[2]] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][corners[0] + 1]) - SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][corners[0]]);
                    if (values[y - corners[2]] > max)
                    {
                        max = values[y - corners[2]];
                    }
                    if (values[y - corners[2]] < min)
                    {
                        min = values[y - corners[2]];
                    }
                    av += values[y - corners[2]];
                }
                av /= SELTEFENConvert.ToDecimal(corners[3] - corners[2] + 1);
                if ((av - min) > (max - av))
                {
                    min = (int)Math.Truncate(av - (max - av));
                }
                else
                {
                    max = (int)Math.Truncate(av + (av - min));
                }
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] > max)
                    {
                        values[i] = max;
                    }
                    if (values[i] < min)
                    {
                        values[i] = min;
                    }
                }
                // Columns 1 to corners[0]−1 are rebuilt; column 0 is left alone.
                for (int x = 1; x <= (corners[0] - 1); x++)
                {
                    // Works out to corners[0] − x: with corners[0] = 4, column 1 gets edge −
                    // 3×slope.
                    int step = corners[0] - 1 - x + 1;
                    for (int y = corners[2]; y <= corners[3]; y++)
                    {
                        mp.dataToUse.Rows[y][x] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][corners[0]]) - values[y - corners[2]] * step;
                    }
                }
            }
            // DESTRA
            if (corners[1] < mp.dataToUse.Columns.Count)
            {
                min = 1000;
                max = -1000;
                av = 0;
                // Right side: per-row slope from the column left of the edge to the edge column.
                Array.Resize(ref values, corners[3] - corners[2] + 1);
                for (int y = corners[2]; y <= corners[3]; y++)
                {
                    values[y - corners[2]] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][corners[1]]) - SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][corners[1] - 1]);
                    if (values[y - corners[2]] > max)
                    {
                        max = values[y - corners[2]];
                    }
                    if (values[y - corners[2]] < min)
                    {
                        min = values[y - corners[2]];
                    }
                    av += values[y - corners[2]];
                }
                av /= SELTEFENConvert.ToDecimal(corners[3] - corners[2] + 1);
                if ((av - min) > (max - av))
                {
                    min = (int)Math.Truncate(av - (max - av));
                }
                else
                {
                    max = (int)Math.Truncate(av + (av - min));
                }
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] > max)
                    {
                        values[i] = max;
                    }
                    if (values[i] < min)
                    {
                        values[i] = min;
                    }
                }
                // Columns after corners[1] take edge + slope × distance, so the column next to the
                // edge gets edge + slope.
                for (int x = corners[1] + 1; x < mp.dataToUse.Columns.Count; x++)
                {
                    int step = x - corners[1];
                    for (int y = corners[2]; y <= corners[3]; y++)
                    {
                        mp.dataToUse.Rows[y][x] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][corners[1]]) + values[y - corners[2]] * step;
                    }
                }
            }
        }

        /// <summary>
        /// Raises every cell below 8 to 8, leaving column 0 alone.
        /// </summary>
        private void ImpostaMinimoGriglia(Map mp)
        {
            for (int y = 0; y < mp.dataToUse.Rows.Count; y++)
            {
                for (int x = 1; x < mp.dataToUse.Columns.Count; x++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][x]) < 8)
                    {
                        mp.dataToUse.Rows[y][x] = 8;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a correction to mIsto from how far mGas differs from mBenz, scaled to 128 per 100%
        /// of the mBenz value and clamped to ±FondoScala. Cells whose difference is within Toll
        /// keep their mIsto value. All three grids are walked over mBenz's dimensions.
        /// </summary>
        private void JoinaLeGriglie(Map mBenz, Map mGas, Map mIsto, int Toll, int FondoScala)
        {
            for (int y = 0; y < mBenz.dataToUse.Rows.Count; y++)
            {
                for (int x = 1; x < mBenz.dataToUse.Columns.Count; x++)
                {
                    if (SELTEFENConvert.ToInt32(mBenz.dataToUse.Rows[y][x]) > 0 && SELTEFENConvert.ToInt32(mGas.dataToUse.Rows[y][x]) > 0)
                    {
                        // Example: benz 100 and gas 110 with Toll 5 give Dif 10, and 10/100×128 =
                        // 12.8 truncates to 12 added to the cell.
                        decimal Dif = SELTEFENConvert.ToInt32(mGas.dataToUse.Rows[y][x]) - SELTEFENConvert.ToInt32(mBenz.dataToUse.Rows[y][x]);
                        if (Math.Abs(Dif) > Toll)
                        {
                            int Valore = SELTEFENConvert.ToInt32(mIsto.dataToUse.Rows[y][x]);
                            // Truncation goes toward zero, so −12.8 adds −12.
                            Valore += (int)Math.Truncate(Dif / SELTEFENConvert.ToDecimal(mBenz.dataToUse.Rows[y][x]) * 128);
                            if (Valore > FondoScala)
                            {
                                Valore = FondoScala;
                            }
                            if (Valore < FondoScala * -1)
                            {
                                Valore = FondoScala * -1;
                            }
                            mIsto.dataToUse.Rows[y][x] = Valore;
                        }
                    }
                    else
                    {
                        // When either source cell is 0 or below, the target gets the -1000
                        // no-value mark that AppianaMappa and RiempiBuchiZeri skip or fill.
                        mIsto.dataToUse.Rows[y][x] = -1000;
                    }
                }
            }
        }

        /// <summary>
        /// Limits jumps between cells within raggio of each other, in place. A neighbour that
        /// differs from a cell by more than maxSalto, and lies farther than that cell from the
        /// reference value, is pulled back to within maxSalto, or marked -1000 when removal is
        /// allowed. Returns whether at least minPunti valid cells remain.
        /// </summary>
        private bool AppianaMappa(Map mp, int raggio, int maxSalto, int minPunti, bool mantieni, int valnull, bool centraAvalnull)
        {
            // somma counts the valid cells. Both the mean and the minPunti checks use that count.
            Int32 somma = 0;
            // First holds the sum of valid cells, then becomes the reference value used to decide
            // which of two cells is the outlier.
            Int32 media = 0;
            Int32 sx;
            Int32 dx = 0;
            Int32 up;
            Int32 dw = 0;
            // x is the column count and y the row count; the loops below use px as the row index
            // and py as the column index.
            Int32 x = mp.dataToUse.Columns.Count;
            Int32 y = mp.dataToUse.Rows.Count;

            for (int px = 0; px < y; px++)
            {
                for (int py = 1; py < x; py++)
                {
                    int st = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[px][py]);
                    if (st != -1000) // ignora tutti i not a number
                    {
                        media += st;
                        somma++;
                    }
                }
            }

            // With too few valid cells nothing is changed and the same count check gives the
            // result.
            if(somma > 0 && somma >= minPunti)
			{
                if (centraAvalnull)
                {
                    media = valnull;
                }
                else
                {
                    // Integer division truncates: values 10, 11, 11 give 32/3 = 10.
                    media /= somma; // faccio la media
                }

                for (int px = 0; px < y; px++)
                {
                    for (int py = 1; py < x; py++)
                    {
                        int st = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[px][py]);
                        if (st != -1000) // ignora tutti i not a number
                        {
                            // Window of raggio cells each way, clipped to rows 0..y−1 and columns
                            // 1..x−1.
                            if (px - raggio < 0)
                            {
                                up = 0;
                            }
                            else
                            {
                                up = px - raggio;
                            }

                            if (px + raggio > y - 1)
                            {
                                dw = y - 1;
                            }
                            else
                            {
                                dw = px + raggio;
                            }

                            if (py - raggio < 1)
                            {
                                sx = 1;
                            }
                            else
                            {
                                sx = py - raggio;
                            }

                            if (py + raggio > x - 1)
                            {
                                dx = x - 1;
                            }
                            else
                            {
                                dx = py + raggio;
                            }
                            if (dx >= x)
                            {
                                dx = x - 1;
                            }
                            if (dw >= y)
                            {
                                dw = y - 1;
                            }

                            // Neighbours are changed in place, so cells visited later compare
                            // against already-limited values.
                            for (int ww = up; ww <= dw; ww++)
                            {
                                for (int kk = sx; kk <= dx; kk++)
                                {
                                    if (ww != px || kk != py)
                                    {
                                        int nt = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[ww][kk]);
                                        // With maxSalto 5 and a reference of 50, cell 48 against
                                        // neighbour 62 qualifies, since 14 > 5 and 12 > 2; against
                                        // neighbour 52 it does not.
                                        if (nt != -1000 && Math.Abs(nt - st) > maxSalto && Math.Abs(nt - media) > Math.Abs(st - media))
                                        {
                                            // Removal applies only to upward jumps above
                                            // 2×maxSalto, and only while somma exceeds minPunti,
                                            // so the count never drops below minPunti once this
                                            // branch is reached. In the example, 62 − 48 = 14 > 10
                                            // makes the neighbour -1000.
                                            if ((nt - st) > maxSalto * 2 && somma > minPunti && !mantieni)
                                            {
                                                mp.dataToUse.Rows[ww][kk] = -1000;
                                                somma--;
                                            }
                                            else
                                            {
                                                // Otherwise the neighbour is placed exactly maxSalto
                                                // away from the cell: neighbour 40 next to 48
                                                // becomes 43, and 62 with removal off becomes 53.
                                                if (st > nt)
                                                {
                                                    mp.dataToUse.Rows[ww][kk] = st - maxSalto;
                                                }
                                                else
                                                {
                                                    mp.dataToUse.Rows[ww][kk] = st + maxSalto;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // MIN ITEMS SOMMA = CELL NOT NAN
            return somma >= minPunti;
        }

        /// <summary>
        /// Turns each -1000 cell into 0 when no valid value lies within raggio around it; cells
        /// with a valid neighbour keep -1000. Example with raggio 1: a -1000 cell with a neighbour
        /// of 20 stays, while one surrounded only by -1000 cells becomes 0.
        /// </summary>
        private void RiempiBuchiZeri(Map mp, int raggio)
        {
            int sx;
            int dx = 0;
            int up;
            int dw = 0;
            int x = mp.dataToUse.Columns.Count;
            int y = mp.dataToUse.Rows.Count;

            // cerca e pareggia tutti i buchi
            for (int py = 0; py < y; py++)
            {
                for (int px = 1; px < x; px++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[py][px]) == -1000)
                    {
                        // Same window clipping as AppianaMappa: rows 0..y−1 and columns 1..x−1.
                        if (py - raggio < 0)
                        {
                            up = 0;
                        }
                        else
                        {
                            up = py - raggio;
                        }

                        if (py + raggio > y - 1)
                        {
                            dw = y - 1;
                        }
                        else
                        {
                            dw = py + raggio;
                        }

                        if (px - raggio < 1)
                        {
                            sx = 1;
                        }
                        else
                        {
                            sx = px - raggio;
                        }

                        if (px + raggio > x - 1)
                        {
                            dx = x - 1;
                        }
                        else
                        {
                            dx = px + raggio;
                        }
                        if (dx >= x)
                        {
                            dx = x - 1;
                        }
                        if (dw >= y)
                        {
                            dw = y - 1;
                        }

                        Boolean vuoto = true;
                        for (int ww = up; ww <= dw; ww++)
                        {
                            for (int kk = sx; kk <= dx; kk++)
                            {
                                if (ww != py || kk != px)
                                {
                                    int nt = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[ww][kk]);
                                    // -1001 counts as empty too, so a cell marked earlier in this
                                    // scan does not make its neighbours look filled; writing 0
                                    // directly would.
                                    if (nt != -1000 && nt != -1001)
                                    {
                                        vuoto = false;
                                    }
                                }
                            }

                        }
                        // Marked with the temporary -1001 instead of 0 for the reason above.
                        if (vuoto)
                        {
                            // non riempire le celle esterne
                            // perche' devono mantenere sempre il valore zero o minimo
                            mp.dataToUse.Rows[py][px] = (-1001);
                        }
                    }
                }
            }

            // converti i gli spazi temporanei in zero
            for (int py = 0; py < y; py++)
            {
                // Second pass turns the temporary marks into 0 once every decision has been made.
                for (int px = 1; px < x; px++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[py][px]) == -1001)
                    {
                        mp.dataToUse.Rows[py][px] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Queues one enable flag into Dispaccio.Instance.Plist for each cell of the AFR map, named
        /// MRISMAPEN followed by two-digit row and column. Cells inside the rectangle up to
        /// COORD_X_RPM_MIN and COORD_Y_VAC_MIN are set true unless reset is given; all other cells
        /// take a bit from a fixed mask. Does nothing while AUTOTUNESTEP is above 0.
        /// </summary>
        public void AccodaMascheraBitMAP(bool reset)
        {
            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) > 0)
            {
                return;
            }
            // aggiungi la maschera sulla bitmap 
            Map AFRMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == MapType.Afr);
            // The mask depends on ABILTURBO_MASK. BitArray built from bytes gives bit n from byte
            // n/8, lowest bit first.
            BitArray mask16 = null;
            if (Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
            {
                mask16 = new BitArray(SELTEFENConvert.StringHexToArrByte("FFFF0000000000000000000000000000000000000000000000000000FFFF"));
            }
            else
            {
                mask16 = new BitArray(SELTEFENConvert.StringHexToArrByte("FFFFFFFF000000000000000000000000000000000000000000000000FFFF"));
            }
            // Cell counter in row-major order, so the bit used for a cell is y × xAxisLength + x.
            int n = 0;
            // Inclusive upper column and row of the rectangle forced on when reset is false.
            int x2 = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COORD_X_RPM_MIN.Value);
            int y2 = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COORD_Y_VAC_MIN.Value);
            for (int y = 0; y < AFRMap.yAxisLength; y++)
            {
                for (int x = 0; x < AFRMap.xAxisLength; x++)
                {
                    // Example name for row 3, column 11: MRISMAPEN03_11.
                    MessageParameter par = Dispaccio.Instance.GetMessageParameter("MRISMAPEN" + y.ToString("00") + "_" + x.ToString("00"));
                    if (par != null)
                    {
                        if (!reset && x <= x2 && y <= y2)
                        {
                            Dispaccio.Instance.Plist.Add(par.Parameter.Name, (object)true);
                        }
                        else
                        {
                            Dispaccio.Instance.Plist.Add(par.Parameter.Name, mask16[n]);
                        }
                    }
                    // Advances even when no parameter exists for the cell, so later cells keep
                    // their matching mask bit.
                    n++;
                }
            }
        }

        /// <summary>
        /// Starts a background STA thread that waits 3 seconds and then forces a property-changed
        /// event on ADAPTIVITYRISBOX_0 to ADAPTIVITYRISBOX_8. The caller returns at once without
        /// waiting.
        /// </summary>
        public void RefreshAdatBoxMap()
        {
            System.Threading.Thread newThread = new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(3000);
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_0.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_1.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_2.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_3.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_4.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_5.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_6.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_7.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_8.ForceUPropertyChangedEvent();
            })
            {
                // Background, so this thread does not keep the process alive at exit.
                IsBackground = true
            };
            newThread.SetApartmentState(System.Threading.ApartmentState.STA);
            newThread.Start();
        }

        /// <summary>
        /// Returns the four data bytes VAL_A..VAL_D of the first slot, among OBD_PID00 to
        /// OBD_PID07, whose _ABIL value equals pid. Returns four zero bytes when no slot matches.
        /// </summary>
        public byte[] OBDPIDData(int pid)
        {
            byte[] resu = new byte[4];
            for (int i = 0; i < 8; i++)
            {
                Parametro par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_ABIL");
                if (par != null)
                {
                    if (SELTEFENConvert.ToInt32(par.Value) == pid)
                    {
                        resu[0] = (byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_A").Value;
                        resu[1] = (byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_B").Value;
                        resu[2] = (byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_C").Value;
                        resu[3] = (byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_D").Value;
                        // Stops at the first match, so with duplicate entries this reads the
                        // lowest slot, while OBDPIDIndex reports the highest.
                        break;
                    }
                }
            }
            return resu;
        }

        /// <summary>
        /// Index 0..7 of the last slot whose _ABIL value equals pid, or -1 when none matches or no
        /// such parameter exists.
        /// </summary>
        public int OBDPIDIndex(int pid)
        {
            int val = -1;
            for (int i = 0; i < 8; i++)
            {
                Parametro par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_ABIL");
                if (par != null)
                {
                    if (SELTEFENConvert.ToInt32(par.Value) == pid)
                    {
                        val = i;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Same search as OBDPIDIndex, but compares each slot's DefaultValue, so it finds the slot
        /// pid was configured for by default, whatever its current value.
        /// </summary>
        public int OBDPIDDefaultIndex(int pid)
        {
            int val = -1;
            for (int i = 0; i < 8; i++)
            {
                Parametro par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_ABIL");
                if (par != null)
                {
                    if (SELTEFENConvert.ToInt32(par.DefaultValue) == pid)
                    {
                        val = i;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Searches TABPIDREQOBD_08 to TABPIDREQOBD_15 and returns the last matching number in
        /// 8..15, not a zero-based position, or -1 when nothing matches.
        /// </summary>
        public int OBDPIDIndexDATA3(int pid)
        {
            int val = -1;

            for (int i = 8; i < 16; i++)
            {
                Parametro par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABPIDREQOBD_" + i.ToString("00"));
                if (par != null)
                {
                    if (SELTEFENConvert.ToInt32(par.Value) == pid)
                    {
                        val = i;
                    }
                }
            }
            return val;
        }
    }
}
