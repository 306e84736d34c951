/*
 * Fits y = ax² + bx + c exactly through three points, then writes the fitted y for each row's x
 * into a table.
 */
namespace Seltefen
{
    using Seltefen.Common;
    using System;
    using System.Data;

    public class Parabola
    {
        public Parabola()
        { }

        public double[] XValues3Points { get; set; }
        public double[] YValues3Points { get; set; }

        public DataTable ValuesTable { get; set; }


        /// <summary>
        /// Needs three points with distinct x values and ValuesTable set; equal x values make the
        /// denominators zero, so the coefficients come out infinite or NaN.
        /// </summary>
        public void FillTable()
        {
            //Verticale
            double a = ((YValues3Points[1] - YValues3Points[0]) * (XValues3Points[0] - XValues3Points[2]) + (YValues3Points[2] - YValues3Points[0]) * (XValues3Points[1] - XValues3Points[0])) / ((XValues3Points[0] - XValues3Points[2]) * (Math.Pow(XValues3Points[1], 2) - Math.Pow(XValues3Points[0], 2)) +
                      (XValues3Points[1] - XValues3Points[0]) * (Math.Pow(XValues3Points[2], 2) - Math.Pow(XValues3Points[0], 2)));

            // For (0,1), (1,2), (2,5), a is 2/2 = 1, b is (2-1-1)/1 = 0 and c is 1, so y = x² + 1.
            double b = (YValues3Points[1] - YValues3Points[0] - a * (Math.Pow(XValues3Points[1], 2) - Math.Pow(XValues3Points[0], 2))) / (XValues3Points[1] - XValues3Points[0]);

            double c = YValues3Points[0] - a * Math.Pow(XValues3Points[0], 2) - b * XValues3Points[0];

            for (int i = 0; i < ValuesTable.Rows.Count; i++)
            {
                Double x = SELTEFENConvert.ToDouble(ValuesTable.Rows[i][0]);
                Double y = a * Math.Pow(x, 2) + b * x + c;

                // Column 1 of every row is overwritten with the fitted y for the x in column 0.
                ValuesTable.Rows[i][1] = y;
            }
        }
    }
}
