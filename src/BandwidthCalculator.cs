using System;

namespace HRT2
{
    /// <summary>
    /// Finds the bandwidth of a bivariate Gaussian kernel: the reference bandwidth (HREF), or the bandwidth
    /// with the least least-squares (LSCV) or biased (BCV) cross-validation score over a grid from
    /// 0.05*HREF to 2.00*HREF.
    /// </summary>
    class BandwidthCalculator
    {
        /// <summary>
        /// The grid runs from 0.05*HREF to 2.00*HREF in steps of 0.01*HREF, which gives 196
        /// candidate bandwidths.
        /// </summary>
        private const double MIN_PROPORTION_HREF = 0.05;
        private const double MAX_PROPORTION_HREF = 2.00;
        private const double STEP_PROPORTION_HREF = 0.01;

        private double[,] adXY;
        private int numberOfInputPoints;
        private double href; //The reference bandwidth
        private double h; //The bandwidth with the least score
        private double[,] profile; //bandwidth, score
        private bool minimized; //True if the least score lies inside the grid
        private bool errors;

        public double[,] InputCoordinates
        {
            set
            {
                adXY = value;
                // Rows are fixes, with x in column 0 and y in column 1. New input clears every
                // earlier result, so the calculate methods must be run again.
                numberOfInputPoints = adXY.GetUpperBound(0) + 1;
                href = h = 0;
                profile = null;
                minimized = errors = false;
            }
        }

        public double HREF
        {
            get { return href; }
        }

        public double Bandwidth
        {
            get { return h; }
        }

        public double[,] BandwidthProfile
        {
            get { return profile; }
        }

        public bool Minimized
        {
            get { return minimized; }
        }

        public bool Errors
        {
            get { return errors; }
        }

        /// <summary>
        /// HREF = sqrt((variance of x + variance of y) / 2) * n^(-1/6). Errors when there are
        /// fewer than two fixes or no spread.
        /// </summary>
        public void calculateHREF()
        {
            if (numberOfInputPoints < 2)
            {
                errors = true;
                return;
            }
            href = Math.Sqrt((HWUtils.calcVariance(adXY, 0) + HWUtils.calcVariance(adXY, 1)) / 2) * Math.Pow(numberOfInputPoints, -1.0 / 6);
            // Written as !(href > 0) so that NaN, which fails every comparison, also counts as an
            // error. Points with no spread give zero here.
            if (!(href > 0))
                errors = true;
            h = href;
        }

        public void calculateLSCV()
        {
            gridSearch(lscvScore);
        }

        public void calculateBCV()
        {
            gridSearch(bcvScore);
        }

        private void gridSearch(Func<double, double[], double> score)
        {
            // Each search recomputes HREF and resets h to it. On an error it returns before any
            // profile is built.
            calculateHREF();
            if (errors)
                return;

            //squared distances between each pair of fixes
            double[] squaredDistances = new double[numberOfInputPoints * (numberOfInputPoints - 1) / 2];
            // There is one entry per unordered pair, n(n-1)/2 in all, so 4 fixes give 6 distances.
            // Memory grows with the square of n.
            int k = 0;
            for (int i = 0; i < numberOfInputPoints; i++)
                for (int j = i + 1; j < numberOfInputPoints; j++)
                    squaredDistances[k++] = Math.Pow(adXY[i, 0] - adXY[j, 0], 2) + Math.Pow(adXY[i, 1] - adXY[j, 1], 2);

            // Rounded because (2.00 - 0.05) / 0.01 need not come out as exactly 195 in floating
            // point, and truncating could drop the last step. 195 + 1 = 196 steps.
            int steps = (int)Math.Round((MAX_PROPORTION_HREF - MIN_PROPORTION_HREF) / STEP_PROPORTION_HREF) + 1;
            profile = new double[steps, 2];
            int least = 0;
            for (k = 0; k < steps; k++)
            {
                profile[k, 0] = (MIN_PROPORTION_HREF + k * STEP_PROPORTION_HREF) * href;
                profile[k, 1] = score(profile[k, 0], squaredDistances);
                // The strict < keeps the smallest bandwidth among equal scores, and a NaN score
                // never becomes the least.
                if (profile[k, 1] < profile[least, 1])
                    least = k;
            }
            h = profile[least, 0];
            // A least score at either end of the grid means the true minimum may lie beyond it. In
            // that case minimized is false, while h still holds that end value.
            minimized = least > 0 && least < steps - 1;
        }

        /// <summary>
        /// LSCV(h) = 1/(n^2 h^2) * sum over i, j of normal2(d/h) - 2/(n(n-1) h^2) * sum over i != j of normal(d/h)
        /// </summary>
        private double lscvScore(double bandwidth, double[] squaredDistances)
        {
            double n = numberOfInputPoints;
            double convolution = 0, leaveOneOut = 0;
            foreach (double d2 in squaredDistances)
            {
                double d = Math.Sqrt(d2) / bandwidth;
                convolution += WDMath.normal2(d);
                leaveOneOut += WDMath.normal(d);
            }
            //each pair stands for i, j and j, i; the first sum also holds the n terms where i == j
            return (n * WDMath.normal2(0) + 2 * convolution) / (n * n * bandwidth * bandwidth)
                - 2 * (2 * leaveOneOut) / (n * (n - 1) * bandwidth * bandwidth);
        }

        /// <summary>
        /// BCV(h) = 1/(4 pi n h^2) + 1/(256 pi n^2 h^2) * sum over i != j of (D^2 - 16D + 32) exp(-D/4), D = d^2/h^2
        /// </summary>
        private double bcvScore(double bandwidth, double[] squaredDistances)
        {
            double n = numberOfInputPoints;
            double sum = 0;
            foreach (double d2 in squaredDistances)
            {
                // D is the squared distance in bandwidth units, so each term depends only on d/h.
                double D = d2 / (bandwidth * bandwidth);
                sum += (D * D - 16 * D + 32) * WDMath.expx(-D / 4);
            }
            // The sum covers unordered pairs, so it is doubled to count both i, j and j, i.
            return 1 / (4 * Math.PI * n * bandwidth * bandwidth)
                + 2 * sum / (256 * Math.PI * n * n * bandwidth * bandwidth);
        }
    }
}
