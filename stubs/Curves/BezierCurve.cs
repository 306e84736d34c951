// Stand-in for the vendor Curves library: the Bezier curve that Seltefen's LineSampleData fits
// to the sampled lines. Only the member it calls.
using System;

namespace Curves
{
    /// <summary>
    /// Bezier curves over control points given as interleaved x,y pairs.
    /// </summary>
    public static class BezierCurve
    {
        /// <summary>
        /// Fills outXY with cpts points of the Bezier curve whose control points are the
        /// controlXY.Length/2 pairs of controlXY, as interleaved x,y pairs, with t running evenly
        /// from 0 to 1. Each point is the sum of the control points weighted by the Bernstein
        /// polynomials of degree n = points - 1; the weights are worked out through logarithms so
        /// that long sample lines do not overflow the binomial coefficients.
        /// </summary>
        public static void Bezier2D(double[] controlXY, int cpts, double[] outXY)
        {
            int npts = controlXY.Length / 2;
            int n = npts - 1;
            // logBinom[i] = ln(n choose i)
            double[] logBinom = new double[npts];
            for (int i = 1; i < npts; i++)
                logBinom[i] = logBinom[i - 1] + Math.Log((double)(n - i + 1) / i);

            for (int j = 0; j < cpts; j++)
            {
                double t = cpts > 1 ? (double)j / (cpts - 1) : 0;
                double x = 0, y = 0;
                for (int i = 0; i < npts; i++)
                {
                    double basis;
                    if (t == 0)
                        basis = i == 0 ? 1 : 0;
                    else if (t == 1)
                        basis = i == n ? 1 : 0;
                    else
                        basis = Math.Exp(logBinom[i] + i * Math.Log(t) + (n - i) * Math.Log(1 - t));
                    x += basis * controlXY[2 * i];
                    y += basis * controlXY[2 * i + 1];
                }
                outXY[2 * j] = x;
                outXY[2 * j + 1] = y;
            }
        }
    }
}
