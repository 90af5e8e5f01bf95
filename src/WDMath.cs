using System;
using System.Windows.Forms;

namespace HRT2
{
    static class WDMath
    {
        /// <summary>
        /// Ratio of the mean squared step between successive rows to the mean squared distance from
        /// the centroid. Rows are points, with x in column 0 and y in column 1. Both sums are
        /// divided by n, although there are only n-1 steps. Example (0,0),(2,0): the centroid is
        /// (1,0), SD=(1+1)/2=1, SN=4/2=2, and the result is 2. No rows, or all points identical,
        /// gives 0/0, which is NaN.
        /// </summary>
        public static double calcSchoenerIndex(double[,] inputArray)              //does not include new points between every two old points (calculation different by 2/n2 if so)
        {
            double SN, SD, Xbar, Ybar;
            int i, maxValue;

            double[,] arrayRef = inputArray;

            maxValue = arrayRef.GetUpperBound(0) + 1;

            Xbar = Ybar = 0.0;

            for (i = 0; i < maxValue; i++)
            {
                Xbar += arrayRef[i, 0];
                Ybar += arrayRef[i, 1];
            }
            Xbar /= maxValue;
            Ybar /= maxValue;

            SD = 0.0;
            for (i = 0; i < maxValue; i++)
                SD += Math.Pow((arrayRef[i, 0] - Xbar), 2) + Math.Pow((arrayRef[i, 1] - Ybar), 2);
            SD = SD / maxValue;



            SN = 0.0;
            for (i = 0; i < maxValue - 1; i++)
            {
                SN += Math.Pow(arrayRef[i, 0] - arrayRef[i + 1, 0], 2) + Math.Pow(arrayRef[i, 1] - arrayRef[i + 1, 1], 2);
            }
            SN = SN / maxValue;
            return (SN / SD);

        }

        /// <summary>
        /// Sums the correlations between each point and the point before it: x with lagged x and y
        /// with lagged y, plus the absolute values of the cross terms x with lagged y and y with
        /// lagged x. The means are taken over the n-1 pairs, so at least two rows are needed. A
        /// column with no spread makes a denominator 0.
        /// </summary>
        public static double calcSwihartIndex(double[,] inputArray)                     //uses junllen index with 0's out
        {


            double jyys, jyxs, Xbar, Ybar, Xbarlag, Ybarlag, jxs, jys, jxys, xsxy, xysy, xysx;

            double junllenIndex;
            Xbarlag = Ybarlag = Xbar = Ybar = jyys = jyxs = 0.0;
            jxs = jys = jxys = xsxy = xysy = xysx = 0.0;


            double[,] arrayRef = inputArray;


            int i, maxValue;

            maxValue = arrayRef.GetUpperBound(0) + 1;

            for (i = 1; i < maxValue; i++)
            {
                Xbar += arrayRef[i, 0];
                Ybar += arrayRef[i, 1];
                Xbarlag += arrayRef[i - 1, 0];
                Ybarlag += arrayRef[i - 1, 1];
            }
            Xbar = Xbar / (maxValue - 1);
            Ybar = Ybar / (maxValue - 1);
            Xbarlag = Xbarlag / (maxValue - 1);
            Ybarlag = Ybarlag / (maxValue - 1);

            for (i = 1; i < maxValue; i++)
            {
                xsxy += Math.Pow((arrayRef[i, 0] - Xbar), 2);                       //all offset in x
                xysy += Math.Pow((arrayRef[i - 1, 0] - Xbarlag), 2);                //diag down to right offset in x
                jys += Math.Pow((arrayRef[i, 1] - Ybar), 2);                        //all offset in y

                xysx += Math.Pow((arrayRef[i - 1, 1] - Ybarlag), 2);                //diagonal down to the right offset in y
                jxs += (arrayRef[i, 0] - Xbar) * (arrayRef[i - 1, 0] - Xbarlag);    //all offset, all offset
                jxys += (arrayRef[i, 0] - Xbar) * (arrayRef[i - 1, 1] - Ybarlag);   //all offset in x (j lag in y, l)

                jyxs += (arrayRef[i, 1] - Ybar) * (arrayRef[i - 1, 0] - Xbarlag);   //all offset in y (j lag in x, k)
                jyys += (arrayRef[i, 1] - Ybar) * (arrayRef[i - 1, 1] - Ybarlag);   //all offset in y, lag pair in y

            }
            junllenIndex = jxs / Math.Pow(xsxy * xysy, .5) + jyys / Math.Pow(jys * xysx, .5) + Math.Abs(jxys / Math.Pow(xsxy * xysx, .5)) + Math.Abs(jyxs / Math.Pow(jys * xysy, .5));
            return (junllenIndex);

        }

        public static double distanceBetweenTwoCoordinates(double x1, double y1, double x2, double y2)
        {
            return (Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2)));

        }

        public static double normal(double x)      //normal distribution function to determine pixel values as a function of distance
        {
            // Bivariate standard normal density at distance x from the centre; for example,
            // normal(0)=1/(2π)≈0.159.
            return expx((Math.Pow(x, 2)) / (-2)) / (2 * Math.PI);
        }

        public static double normal2(double x)     //variance 2 (standard deviation 1.414)
        {
            // Bivariate normal with variance 2 per axis, so the peak is 1/(4π).
            return expx((Math.Pow(x, 2)) / (-4)) / (4 * Math.PI);
        }

        public static double expx(double x)
        {
            if (x < -1000)
                return (0);

            return (Math.Exp(x));
        }

        public static double lnx(double x)
        {
            if (x <= 0)
                return (-3.4E300);

            return Math.Log(x);
        }


    }
}
