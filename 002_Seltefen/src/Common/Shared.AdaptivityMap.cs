/*
 * Post-processes adaptivity grids held in the row and column table dataToUse of Map objects, and
 * adds helpers that queue per-cell enable flags, refresh nine view-model boxes after a delay and
 * find OBD PID slots by value. The grid routines share in-band values. -1000 marks an empty cell:
 * JoinaLeGriglie writes it where a source is not positive, and AppianaMappa and RiempiBuchiZeri
 * then skip it, produce it or turn it into 0. OttieniRettangoloMedie separately fills cells
 * holding a caller-chosen null value from neighbour averages. Most grid loops start at column 1,
 * so column 0 is left as it is. Rectangle helpers take a four-entry list of min column, max
 * column, min row and max row, and either zero everything outside it or extrapolate its edges
 * outward.
 */
using Seltefen.Common;
using Seltefen.Models;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;

namespace Seltefen.Common
{
	#region Shared
	/// <summary>
	/// Transversal utilities
	/// </summary>  
	public partial class Shared
	{
        #region PrivateMethods
        /// <summary>
        /// Fills cells equal to valNullo by repeated passes of MediaPorzione over four overlapping
        /// quadrants, each walked from its outer corner toward the grid centre so that freshly
        /// filled values feed the cells further in. The loop ends as soon as a pass meets no null
        /// cell. Returns false when 1001 passes run without clearing every null cell, for example
        /// when the whole grid holds valNullo.
        /// </summary>
        private bool OttieniRettangoloMedie(Map mp,int valNullo)
        {
            bool res = true;
            // Minimum summed neighbour weight a cell needs before it is overwritten; it drops by
            // one per pass, so the third pass uses 6 and the eighth and later passes use 1,
            // letting early passes fill only well-surrounded cells.
            int medMx = 8;
            int numAlto = 1000;
            // Count of null cells met during the current pass, summed by reference across the four
            // quadrant calls.
            int TotNull = 0;
            do
            {
                TotNull = 0;
                int startX;
                int endX;
                int startY;
                int endY;
                // Top-left quadrant: columns 1 to half the x length plus one, rows 0 to half the y
                // length plus one. With xAxisLength 16 the columns are 1..9 here and 16 down to 7
                // in the right-hand quadrants, so columns 7..9 are visited from both sides.
                startX = 1;
                endX = mp.xAxisLength / 2 + 1;
                startY = 0;
                endY = mp.yAxisLength / 2 + 1;
                MediaPorzione(mp, startX, endX, startY, endY, ref TotNull, medMx, valNullo);
                // Top-right quadrant, walked leftward from column xAxisLength; start is given
                // larger than end so MediaPorzione steps backward.
                endX = mp.xAxisLength / 2 - 1;
                startX = mp.xAxisLength;
                startY = 0;
                endY = mp.yAxisLength / 2 + 1;
                MediaPorzione(mp, startX, endX, startY, endY, ref TotNull, medMx, valNullo);
                // Bottom-left quadrant, with rows walked upward from yAxisLength - 1.
                startX = 1;
                endX = mp.xAxisLength / 2 + 1;
                endY = mp.yAxisLength / 2 - 1;
                startY = mp.yAxisLength - 1;
                MediaPorzione(mp, startX, endX, startY, endY, ref TotNull, medMx, valNullo);
                // Bottom-right quadrant, walked from the far column and last row toward the
                // centre.
                endX = mp.xAxisLength / 2 - 1;
                startX = mp.xAxisLength;
                endY = mp.yAxisLength / 2 - 1;
                startY = mp.yAxisLength - 1;
                MediaPorzione(mp, startX, endX, startY, endY, ref TotNull, medMx, valNullo);
                // Loosens the neighbour threshold for the next pass, never below 1.
                if (medMx > 1)
                    medMx--;
                numAlto--;
                // Once the pass budget is spent the result becomes false, and the loop condition
                // stops on the same check.
                if (numAlto < 0)
                    res = false;
            } while (TotNull != 0 && numAlto >= 0);
            return res;
        }

        /// <summary>
        /// Visits the rectangle from (startX, startY) toward (endX, endY), stepping backward on an
        /// axis whose start exceeds its end. Each cell equal to valnullo is replaced by a weighted
        /// mean of its 3x3 neighbours, clipped to this rectangle. Every written value is visible to
        /// the cells visited after it. TotNull rises for every null cell met, filled or not, and
        /// the returned count is the same number the caller reads through ref.
        /// </summary>
        private int MediaPorzione(Map mp, int startX, int endX, int startY, int endY, ref int TotNull, int medMx, int valnullo)
        {
            // Half-width of the neighbour window; 1 gives a 3x3 window.
            int valsquare = 1;

            int vettY = 1;
            if (startY > endY)
                vettY = -1;
            int vettX = 1;
            if (startX > endX)
                vettX = -1;
            for (int y = startY; (vettY > 0 && y <= endY) || (vettY <= 0 && y >= endY); y = y + vettY)
                for (int x = startX; ((vettX > 0 && x <= endX) || (vettX <= 0 && x >= endX)); x = x + vettX)
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][x]) == valnullo)
                    {
                        // Counted before any fill, so a pass that fills its last nulls still
                        // reports them and the caller runs one more pass.
                        TotNull++;
                        int startXR = x - valsquare;
                        int endXR = x + valsquare;
                        int startYR = y - valsquare;
                        int endYR = y + valsquare;
                        // Clips the window to the rectangle, using whichever of start and end is
                        // the lower bound on each axis.
                        if (startXR < (vettX > 0 ? startX : endX))
                            startXR = (vettX > 0 ? startX : endX);
                        if (endXR >= (vettX > 0 ? endX : startX))
                            endXR = (vettX > 0 ? endX : startX);
                        if (startYR < (vettY > 0 ? startY : endY))
                            startYR = (vettY > 0 ? startY : endY);
                        if (endYR >= (vettY > 0 ? endY : startY))
                            endYR = (vettY > 0 ? endY : startY);

                        // numpun is the total weight and media the weighted sum. Neighbours on the
                        // same row count twice and others once; null neighbours and the cell
                        // itself are skipped. Example: left 10, right 12 and one cell above at 20
                        // give numpun 5 and media 64, and 64/5 = 12.8 rounds to 13.
                        int numpun = 0;
                        int media = 0;
                        for (int Y = startYR; Y <= endYR; Y++)
                            for (int X = startXR; X <= endXR; X++)
                            {
                                int iMp = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[Y][X]);
                                if ((X != x || Y != y) && iMp != valnullo)
                                    if (Y == y)
                                    {
                                        numpun += 2;
                                        media += iMp * 2;
                                    }
                                    else
                                    {
                                        numpun += 1;
                                        media += iMp;
                                    }
                            }
                        // With too little known data around it the cell stays null for a later
                        // pass with a lower medMx. Math.Round on a decimal with 0 digits rounds
                        // halves to the even integer, so 12.5 becomes 12.
                        if (numpun >= medMx)
                            mp.dataToUse.Rows[y][x] = Math.Round(SELTEFENConvert.ToDecimal(media) / SELTEFENConvert.ToDecimal(numpun), 0);

                    }
            return TotNull;
        }

        /// <summary>
        /// Sets to 0 every cell outside the inclusive rectangle corners[0]..corners[1] in columns
        /// and corners[2]..corners[3] in rows, skipping column 0.
        /// </summary>
        private void PotaLaGriglia(Map mp, List<int> corners)
        {

            for (int y = 0; y < mp.dataToUse.Rows.Count; y++)
                for (int x = 1; x < mp.dataToUse.Columns.Count; x++)
                    if (x < corners[0] || x > corners[1] || y < corners[2] || y > corners[3])
                        mp.dataToUse.Rows[y][x] = 0;
        }

        /// <summary>
        /// Extends the data inside the rectangle named by corners outward by linear extrapolation,
        /// first above and below it across its columns, then left and right across every row.
        /// Because the rows are widened before the columns are handled, the corner areas are filled
        /// from the rows already extrapolated. The list passed in is changed: corners[2] and
        /// corners[3] end as 0 and the last row index.
        /// </summary>
        private void IncorniciaLaGriglia(Map mp, List<int> corners)
        {
            // Seeds for the running minimum and maximum of the edge deltas, replaced by the first
            // delta that is inside that range.
            int min = 1000;
            int max = -1000;
            decimal average = 0;
            int[] Delta = new int[1];
            // Above the rectangle: a per-column slope between the first inner row and the edge
            // row.
            if (corners[2] > 0)
            {
                Array.Resize(ref Delta, corners[1] - corners[0] + 1);
                for (int x = corners[0]; x <= corners[1]; x++)
                {
                    // The delta for one column is row corners[2]+1 minus row corners[2], so the
                    // rectangle needs at least two rows.
                    Delta[x - corners[0]] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[2] + 1][x]) - SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[2]][x]);
                    if (Delta[x - corners[0]] > max)
                        max = Delta[x - corners[0]];
                    if (Delta[x - corners[0]] < min)
                        min = Delta[x - corners[0]];
                    average += Delta[x - corners[0]];
                }
                average /= SELTEFENConvert.ToDecimal(corners[1] - corners[0] + 1);
                // Narrows the spread symmetrically around the mean by moving the bound farther
                // from the average to mirror the nearer one. Example: deltas 1, 2, 9 give average
                // 4, min 1 and max 9; 4-1 = 3 is not more than 9-4 = 5, so max becomes 7 and the 9
                // is clamped to 7.
                if (average - min > max - average)
                    min = (int)Math.Truncate(average - (max - average));
                else
                    max = (int)Math.Truncate(average + (average - min));
                for (int n = 0; n < Delta.Length; n++)
                {
                    if (Delta[n] > max)
                        Delta[n] = max;
                    if (Delta[n] < min)
                        Delta[n] = min;
                }
                // Here x is a row index and y a column index. k is the distance above the edge
                // row, so row corners[2] itself (k 0) keeps its value and row 0 lies corners[2]
                // slopes away.
                for (int x = 0; x <= corners[2]; x++)
                {
                    int k = corners[2] - x;
                    for (int y = corners[0]; y <= corners[1]; y++)
                        mp.dataToUse.Rows[x][y] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[2]][y]) - Delta[y - corners[0]] * k;
                }
            }
            // Below the rectangle, with the slope taken from the last inner row to the edge row
            // and added once per row of distance.
            if (corners[3] < mp.dataToUse.Rows.Count)
            {
                min = 1000;
                max = -1000;
                average = 0;
                Array.Resize(ref Delta, corners[1] - corners[0] + 1);
                for (int x = corners[0]; x <= corners[1]; x++)
                {
                    Delta[x - corners[0]] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[3]][x]) - SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[3] - 1][x]);
                    if (Delta[x - corners[0]] > max)
                        max = Delta[x - corners[0]];
                    if (Delta[x - corners[0]] < min)
                        min = Delta[x - corners[0]];
                    average += Delta[x - corners[0]];
                }
                average /= SELTEFENConvert.ToDecimal(corners[1] - corners[0] + 1);
                if (average - min > max - average)
                    min = (int)Math.Truncate(average - (max - average));
                else
                    max = (int)Math.Truncate(average + (average - min));
                for (int n = 0; n < Delta.Length; n++)
                {
                    if (Delta[n] > max)
                        Delta[n] = max;
                    if (Delta[n] < min)
                        Delta[n] = min;
                }
                for (int x = corners[3]; x < mp.dataToUse.Rows.Count; x++)
                {
                    // k is 0 on row corners[3], so the edge row is rewritten with its own value.
                    int k = x - corners[3];
                    for (int y = corners[0]; y <= corners[1]; y++)
                        mp.dataToUse.Rows[x][y] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[corners[3]][y]) + Delta[y - corners[0]] * k;
                }
            }
            // From here the rows span the whole table, so the left and right extensions also cover
            // the rows just filled above and below.
            corners[2] = 0;
            corners[3] = mp.dataToUse.Rows.Count - 1;
            // Left of the rectangle, only when there is at least one data column before
            // corners[0]; the per-row slope runs from column corners[0] to corners[0]+1.
            if (corners[0] > 1)
            {
                min = 1000;
                max = -1000;
                average = 0;
                Array.Resize(ref Delta, corners[3] - corners[2] + 1);
                for (int x = corners[2]; x <= corners[3]; x++)
                {
                    Delta[x - corners[2]] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[x][corners[0] + 1]) - SELTEFENConvert.ToInt32(mp.dataToUse.Rows[x][corners[0]]);
                    if (Delta[x - corners[2]] > max)
                        max = Delta[x - corners[2]];
                    if (Delta[x - corners[2]] < min)
                        min = Delta[x - corners[2]];
                    average += Delta[x - corners[2]];
                }
                average /= SELTEFENConvert.ToDecimal(corners[3] - corners[2] + 1);
                if (average - min > max - average)
                    min = (int)Math.Truncate(average - (max - average));
                else
                    max = (int)Math.Truncate(average + (average - min));
                for (int n = 0; n < Delta.Length; n++)
                {
                    if (Delta[n] > max)
                        Delta[n] = max;
                    if (Delta[n] < min)
                        Delta[n] = min;
                }
                for (int x = 1; x <= corners[0] - 1; x++)
                {
                    // Evaluates to corners[0] - x, the column distance from the edge, so column 1
                    // takes the largest step. Example: with corners[0] 4, column 1 gets k = 3.
                    int k = corners[0] - 1 - x + 1;
                    for (int y = corners[2]; y <= corners[3]; y++)
                        mp.dataToUse.Rows[y][x] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][corners[0]]) - Delta[y - corners[2]] * k;
                }
            }
            // Right of the rectangle, with the slope from column corners[1]-1 to corners[1] added
            // once per column beyond the edge.
            if (corners[1] < mp.dataToUse.Columns.Count)
            {
                min = 1000;
                max = -1000;
                average = 0;
                Array.Resize(ref Delta, corners[3] - corners[2] + 1);
                for (int x = corners[2]; x <= corners[3]; x++)
                {
                    Delta[x - corners[2]] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[x][corners[1]]) - SELTEFENConvert.ToInt32(mp.dataToUse.Rows[x][corners[1] - 1]);
                    if (Delta[x - corners[2]] > max)
                        max = Delta[x - corners[2]];
                    if (Delta[x - corners[2]] < min)
                        min = Delta[x - corners[2]];
                    average += Delta[x - corners[2]];
                }
                average /= SELTEFENConvert.ToDecimal(corners[3] - corners[2] + 1);
                if (average - min > max - average)
                    min = (int)Math.Truncate(average - (max - average));
                else
                    max = (int)Math.Truncate(average + (average - min));
                for (int n = 0; n < Delta.Length; n++)
                {
                    if (Delta[n] > max)
                        Delta[n] = max;
                    if (Delta[n] < min)
                        Delta[n] = min;
                }
                for (int x = corners[1] + 1; x < mp.dataToUse.Columns.Count; x++)
                {
                    int k = x - corners[1];
                    for (int y = corners[2]; y <= corners[3]; y++)
                        mp.dataToUse.Rows[y][x] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][corners[1]]) + Delta[y - corners[2]] * k;
                }
            }
        }

        /// <summary>
        /// Raises every value below 8 to 8, leaving column 0 aside.
        /// </summary>
        private void ImpostaMinimoGriglia(Map mp)
        {
            for (int y = 0; y < mp.dataToUse.Rows.Count; y++)
                for (int x = 1; x < mp.dataToUse.Columns.Count; x++)
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][x]) < 8)
                        mp.dataToUse.Rows[y][x] = 8;
        }

        /// <summary>
        /// Updates mIsto cell by cell from the difference between mGas and mBenz, walking mBenz's
        /// dimensions, so the three tables are expected to share them. Cells where either source is
        /// not positive become -1000, the empty marker that AppianaMappa and RiempiBuchiZeri treat
        /// specially.
        /// </summary>
        private void JoinaLeGriglie(Map mBenz, Map mGas, Map mIsto, int Toll, int FondoScala)
        {
            for (int y = 0; y < mBenz.dataToUse.Rows.Count; y++)
                for (int x = 1; x < mBenz.dataToUse.Columns.Count; x++)
                    if (SELTEFENConvert.ToInt32(mBenz.dataToUse.Rows[y][x]) > 0 && SELTEFENConvert.ToInt32(mGas.dataToUse.Rows[y][x]) > 0)
                    {
                        decimal diff = SELTEFENConvert.ToInt32(mGas.dataToUse.Rows[y][x]) - SELTEFENConvert.ToInt32(mBenz.dataToUse.Rows[y][x]);
                        // Differences within Toll leave the mIsto cell unchanged.
                        if (Math.Abs(diff) > Toll)
                        {
                            // Adds the relative difference scaled by 128 and truncated toward
                            // zero, then clamps the whole sum to plus or minus FondoScala.
                            // Example: benz 100, gas 110 and mIsto 5 give 10/100*128 = 12.8,
                            // truncated to 12, so the cell becomes 17.
                            int valAdd = SELTEFENConvert.ToInt32(mIsto.dataToUse.Rows[y][x]) + (int)Math.Truncate(diff / SELTEFENConvert.ToDecimal(mBenz.dataToUse.Rows[y][x]) * 128);
                            if (valAdd > FondoScala)
                                valAdd = FondoScala;
                            if (valAdd < FondoScala * -1)
                                valAdd = FondoScala * -1;
                            mIsto.dataToUse.Rows[y][x] = valAdd;
                        }
                    }
                    else
                        mIsto.dataToUse.Rows[y][x] = -1000;
        }

        /// <summary>
        /// Smooths the grid by limiting jumps between each non-empty cell and its neighbours within
        /// raggio, always changing the neighbour that lies farther from a reference level. Returns
        /// false and leaves the grid untouched when there is no non-empty cell or fewer than
        /// minPunti of them. Cells equal to -1000 are ignored and may also be produced here.
        /// </summary>
        private bool AppianaMappa(Map mp, int raggio, int maxSalto, int minPunti, bool mantieni, int valnull, bool centraAvalnull)
        {
            int numPt = 0;
            int media = 0;
            int startX;
            int startY;
            int endX = 0;
            int endY = 0;
            int columns = mp.dataToUse.Columns.Count;
            int rows = mp.dataToUse.Rows.Count;
            // calcolo media

            for (int y = 0; y < rows; y++)
                for (int x = 1; x < columns; x++)
                {
                    // First pass: sum and count of every cell that is not -1000.
                    int originalVal = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][x]);
                    if (originalVal != -1000)
                    { media += originalVal; numPt++; }
                }
            // applica confronto
            bool res = numPt > 0 && numPt >= minPunti;
            if (res)
            {
                // The reference is either valnull or the integer mean, which truncates toward
                // zero.
                if (centraAvalnull)
                    media = valnull;
                else
                    media = media / numPt;
                for (int y = 0; y < rows; y++)
                    for (int x = 1; x < columns; x++)
                    {
                        // Read at visit time, so a value already rewritten as a neighbour of an
                        // earlier cell is the one compared here.
                        int originalVal = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][x]);
                        if (originalVal != -1000)
                        {
                            // The window reaches raggio cells each way, clipped to rows 0..rows-1
                            // and columns 1..columns-1.
                            if (y - raggio < 0)
                                startY = 0;
                            else
                                startY = y - raggio;
                            if (y + raggio > rows - 1)
                                endY = rows - 1;
                            else
                                endY = y + raggio;

                            if (x - raggio < 1)
                                startX = 1;
                            else
                                startX = x - raggio;
                            if (x + raggio > columns - 1)
                                endX = columns - 1;
                            else
                                endX = x + raggio;
                            if (endX >= columns)
                                endX = columns - 1;
                            if (endY >= rows)
                                endY = rows - 1;
                            for (int y1 = startY; y1 <= endY; y1++)
                                for (int x1 = startX; x1 <= endX; x1++)
                                    if (y1 != y || x1 != x)
                                    {
                                        int curVal = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y1][x1]);
                                        // A neighbour is touched only if it differs from this cell
                                        // by more than maxSalto and sits farther from the
                                        // reference than this cell does.
                                        if (curVal != -1000 && Math.Abs(curVal - originalVal) > maxSalto)
                                            if (Math.Abs(curVal - media) > Math.Abs(originalVal - media))
                                            {
                                                // A neighbour more than twice maxSalto above this
                                                // cell is emptied to -1000, but only while the count
                                                // stays above minPunti and mantieni is false.
                                                // Otherwise, and for neighbours below this cell, it
                                                // is pulled to exactly maxSalto away. Example:
                                                // maxSalto 10, this cell 50, neighbour 75, reference
                                                // 40: 25 > 20, so the neighbour is emptied, or set
                                                // to 60 when emptying is not allowed.
                                                if ((curVal - originalVal) > (maxSalto * 2) && numPt > minPunti && mantieni == false)
                                                { mp.dataToUse.Rows[y1][x1] = -1000; numPt--; }
                                                else
                                                    if (originalVal > curVal)
                                                    mp.dataToUse.Rows[y1][x1] = originalVal - maxSalto;
                                                else
                                                    mp.dataToUse.Rows[y1][x1] = originalVal + maxSalto;
                                            }
                                    }
                        }
                    }
            }
            return res;
        }
        /// <summary>
        /// Turns each -1000 cell into 0 when every other cell within raggio is also empty; empty
        /// cells with any real neighbour stay -1000. The first pass marks candidates -1001 rather
        /// than 0 so that a marked cell still counts as empty for the cells checked after it, and
        /// the second pass converts the marks. With raggio 0 the window holds only the cell itself,
        /// so every empty cell becomes 0.
        /// </summary>
        private void RiempiBuchiZeri(Map mp, int raggio)
        {
            int startX;
            int startY;
            int endX = 0;
            int endY = 0;
            int columns = mp.dataToUse.Columns.Count;
            int rows = mp.dataToUse.Rows.Count;
            for (int y = 0; y < rows; y++)
                for (int x = 1; x < columns; x++)
                {
                    int originalVal = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][x]);
                    if (originalVal == -1000)
                    {
                        if (y - raggio < 0)
                            startY = 0;
                        else
                            startY = y - raggio;
                        if (y + raggio > rows - 1)
                            endY = rows - 1;
                        else
                            endY = y + raggio;

                        if (x - raggio < 1)
                            startX = 1;
                        else
                            startX = x - raggio;
                        if (x + raggio > columns - 1)
                            endX = columns - 1;
                        else
                            endX = x + raggio;
                        if (endX >= columns)
                            endX = columns - 1;
                        if (endY >= rows)
                            endY = rows - 1;
                        bool attivo = true;
                        for (int y1 = startY; y1 <= endY; y1++)
                            for (int x1 = startX; x1 <= endX; x1++)
                                if (y1 != y || x1 != x)
                                {
                                    int curVal = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y1][x1]);
                                    if (curVal != -1000 && curVal != -1001)
                                        attivo = false;
                                }
                        if (attivo)
                            mp.dataToUse.Rows[y][x] = -1001;

                    }
                }
            // Second pass: replaces the -1001 marks with 0.
            for (int y = 0; y < rows; y++)
                for (int x = 1; x < columns; x++)
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[y][x]) == -1001)
                        mp.dataToUse.Rows[y][x] = 0;
        }
        #endregion

        /// <summary>
        /// Queues the turbo mask enable parameters of the map
        /// </summary>
        /// <param name="reset"></param>
        public void AccodaMascheraBitMAP(bool reset)
        {
            // Nothing is queued while AUTOTUNESTEP is above 0.
            if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) > 0)
                return;
            // The first map of type AdaptMapIsto supplies the axis lengths of the grid walked
            // below.
            Map m = Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptMapIsto);
            // Per-cell fallback flags come from one of two fixed bit masks, chosen by
            // ABILTURBO_MASK. BitArray numbers bits from the first byte onward, least significant
            // bit first within each byte, and the grid must not have more cells than the mask has
            // bits.
            BitArray ibmaskturbo = Priv.Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool ? new BitArray(SELTEFENConvert.StringHexToArrByte("FFFF0000000000000000000000000000000000000000000000000000FFFF"))
                : new BitArray(SELTEFENConvert.StringHexToArrByte("FFFFFFFF000000000000000000000000000000000000000000000000FFFF"));
            int bitMaskIndex = 0;

            // Cells with col <= coor_x and row <= coor_y are forced on unless reset is set.
            int coor_x = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.COORD_X_RPM_MIN.Value);
            int coor_y = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.COORD_Y_VAC_MIN.Value);

            for (int row = 0; row < m.yAxisLength; row++)
                for (int col = 0; col < m.xAxisLength; col++)
                {
                    // Looks up the enable parameter named after the row and column, each written
                    // with two digits, such as MRISMAPEN03_12.
                    MessageParameter mmm = Priv.Dispaccio.Instance.GetMessageParameter("MRISMAPEN" + row.ToString("00") + "_" + col.ToString("00"));
                    if (mmm != null)
                    {
                        // For every cell whose parameter exists, a name and flag pair is added to
                        // Plist.
                        if (!reset && col <= coor_x && row <= coor_y)
                            Priv.Dispaccio.Instance.Plist.Add(mmm.Parameter.Name, true);
                        else
                        {
                            if (ibmaskturbo[bitMaskIndex])
                                Priv.Dispaccio.Instance.Plist.Add(mmm.Parameter.Name, true);
                            else
                                Priv.Dispaccio.Instance.Plist.Add(mmm.Parameter.Name, false);
                        }
                    }
                    // Advanced for every cell even when no parameter exists, so bit n always
                    // matches row * xAxisLength + col; with xAxisLength 16, row 1 col 2 reads bit
                    // 18.
                    bitMaskIndex++;
                }
        }

        /// <summary>
        /// after 3 seconds reload adatbox from old value 
        /// </summary>
        public void RefreshAdatBoxMap()
        {
            // Runs on a worker thread so the caller returns at once; after a 3-second delay it
            // forces property-changed notifications on boxes 0 to 8 from that thread.
            Thread t = new Thread(() =>
            {
                Thread.Sleep(3000);
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_0.ForceUPropertyChangedEvent();
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_1.ForceUPropertyChangedEvent();
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_2.ForceUPropertyChangedEvent();
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_3.ForceUPropertyChangedEvent();
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_4.ForceUPropertyChangedEvent();
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_5.ForceUPropertyChangedEvent();
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_6.ForceUPropertyChangedEvent();
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_7.ForceUPropertyChangedEvent();
                Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_8.ForceUPropertyChangedEvent();
            });
            // A background thread does not keep the process alive if the application exits during
            // the delay.
            t.IsBackground = true;
            // The apartment state has to be set before Start is called.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>
        /// Returns the byte array of settings parameters for the PID defined
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public byte[] OBDPIDData(int pid)
        {
            // Stays four zero bytes when no slot holds pid.
            byte[] res = new byte[4];
            // Scans slots 00 to 07 and takes the first whose _ABIL value equals pid, copying its
            // _VAL_A to _VAL_D values as bytes. Example: a pid in slot 3 reads OBD_PID03_VAL_A
            // through OBD_PID03_VAL_D.
            for (int i = 0; i < 8; i++)
            {
                Parametro p = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_ABIL");
                if (p != null && SELTEFENConvert.ToInt32(p.Value) == pid)
                {
                    res[0] = (byte)Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_A").Value;
                    res[1] = (byte)Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_B").Value;
                    res[2] = (byte)Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_C").Value;
                    res[3] = (byte)Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_D").Value;
                    break;
                }
            }
            return res;
        }


        /// <summary>
        /// Returns the zero base index for the PID requested, otherwise -1
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public int OBDPIDIndex(int pid)
        {
            // With no break, the loop keeps the last matching slot, so with pid in slots 1 and 5
            // the result is 5.
            int res = -1;
            for (int i = 0; i < 8; i++)
            {
                Parametro p = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_ABIL");
                if (p != null && SELTEFENConvert.ToInt32(p.Value) == pid)
                    res = i;
            }
            return res;
        }
        /// <summary>
        /// Returns the zero base index for the PID requested, otherwise -1
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public int OBDPIDDefaultIndex(int pid)
        {
            // Same scan as OBDPIDIndex, but it compares each slot's DefaultValue instead of its
            // current Value.
            int res = -1;
            for (int i = 0; i < 8; i++)
            {
                Parametro p = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_ABIL");
                if (p != null && SELTEFENConvert.ToInt32(p.DefaultValue) == pid)
                    res = i;
            }
            return res;
        }

        /// <summary>
        /// Returns the zero base index for the PID requested, otherwise -1
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public int OBDPIDIndexDATA3(int pid)
        {
            // Scans TABPIDREQOBD_08 to TABPIDREQOBD_15, so a match returns the last matching
            // number from 8 to 15, and -1 otherwise.
            int res = -1;
            for (int i = 8; i < 16; i++)
            {
                Parametro p = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABPIDREQOBD_" + i.ToString("00"));
                if (p != null && SELTEFENConvert.ToInt32(p.Value) == pid)
                    res = i;
            }
            return res;
        }
    }
    #endregion
}
