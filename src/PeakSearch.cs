using System;
using System.Linq;
namespace MIMOTestPlan
{
    /// <summary>
    /// Implements peak search algorithms on trace data
    /// </summary>
    public static class PeakSearch
    {
        private const double PeakThreshold = 3.0;

        /// <summary>
        /// Converts a power level in dBm to peak voltage
        /// </summary>
        /// <param name="dDbm">level in dBm</param>
        /// <returns>peak voltage</returns>
        public static double DbmToVpk(double dDbm)
        {
            // Remote data can sometimes get -9.9E+37, which messes up performance dramatically
            if (dDbm < -700.0)
                return 0.0;
            // Peak voltage across 50 ohms is sqrt(2 * 50 * P) with P in watts. For example, 0 dBm
            // is 1 mW, which gives sqrt(0.1), about 0.316 V.
            return Math.Sqrt(Math.Pow(10, dDbm/10) * (1E-3) * 2 * 50);
        }

        /// <summary>
        /// Converts an array of time or frequency domain voltage data to power in dBm
        /// </summary>
        /// <param name="data">array of time or frequency domain data</param>
        /// <param name="points">number of points in the data array</param>
        /// <param name="isComplex">true if the data holds I/Q pairs</param>
        /// <returns>an array of power levels in dBm</returns>
        public static float[] ToDBm(float[] data, int points, bool isComplex)
        {
            // The data array must hold points values, or 2*points values as interleaved I,Q pairs
            // when isComplex is true.
            float[] output = new float[points];
            int iIndex, iDataIndex = 0;
            double I, Q, mPwr;
            
            for (iIndex = 0; iIndex < points; iIndex++)
            {
                I = data[iDataIndex++];
                Q = 0.0;
                if (isComplex)
                    Q = data[iDataIndex++];
                mPwr =  I * I + Q * Q;
                try
                {
                    // Scaling by 500/50 adds 10 dB to 10*log10(I^2+Q^2). For example, I=0.1 and
                    // Q=0 gives 0 dBm. A zero point gives -Infinity, which is held at -1000.
                    output[iIndex] = (float)Math.Max(-1e3, 10.0*Math.Log10(mPwr*500.0/50.0));
                } catch
                {
                    output[iIndex] = mPwr > 1.0 ? 1e3f : -1e3f;
                }
            }       
            return output;
        }

        /// <summary>
        /// Finds the highest peak in a trace
        /// </summary>
        /// <param name="data">trace data</param>
        /// <returns>The index, or -1 if not found</returns>
        public static int FindPeak(float[] data)
        {
            int index = -1;
            if (data == null || data.Length == 0)
                return index;
            double yMax = double.MinValue;
            int iStop = data.Length, i;
            for (i = 0; i < iStop; ++i) 
            {
                // A strict comparison keeps the first index when several bins tie for the maximum.
                if (data[i] > yMax)
                {
                    yMax = data[i];
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// The range is inclusive. When searching left, iStart is the upper bound and iStop the
        /// lower.
        /// </summary>
        private static bool IsBinInRange(int iBin, int iStart, int iStop, int iDelta)
        {
            if (iDelta > 0)
                return (iBin >= iStart) && (iBin <= iStop);
            return (iBin >= iStop) && (iBin <= iStart);
        }

        /// <summary>
        /// Finds a peak passing quality checks
        /// It is the first peak that is greater or equal to the bins before and after 
        ///    AND greater or equal to all the bins until it is at least PeakThreshold
        /// </summary>
        /// <param name="data">trace data</param>
        /// <param name="index">starting index</param>
        /// <param name="iStart">lower limit</param>
        /// <param name="iStop">upper limit</param>
        /// <param name="iDelta">delta: 1 for search start to right, -1 for search to left</param>
        /// <param name="yMin">minimum y value</param>
        /// <param name="yMax">maximum y value</param>
        /// <returns>index of qualified peak, or -1 if not found</returns>
        public static int FindQualifiedPeak(float[] data, int index, int iStart, int iStop, int iDelta, double yMin, double yMax)
        {
            // Return -1 unless index is at least two bins short of iStop in the search direction.
            if ((iDelta < 0) && (index - iStop <= 1))
                return -1;
            if ((iDelta > 0) && (iStop - index <= 1))
                return -1;
            int iStep = index, iSearch, iStart2;
            while (IsBinInRange(iStep, iStart, iStop, iDelta))
            {
                int iStep0 = iStep;
                double yPeak = data[iStep];
                // This reads the bin behind iStep, so index - iDelta must be inside the array. A
                // candidate must be strictly above that bin.
                double yNext = data[iStep - iDelta];
                if ((yPeak < yMin) || (yPeak > yMax) || (yPeak <= yNext))
                {
                    // next index
                    iStep += iDelta;
                    // This guards against iDelta == 0, which would otherwise loop forever on the
                    // same bin.
                    if (iStep0 == iStep)
                        break;
                    continue;
                }
                if ((iStep != iStop) && (yPeak < data[iStep + iDelta]))
                {
                    // next index
                    iStep += iDelta;
                    if (iStep0 == iStep)
                        break;
                    continue;
                }
                // fetch lowest data
                bool fFiveDb = false, fLow = false;
                // Scan ahead until the level falls PeakThreshold below yPeak or a higher bin
                // appears.
                for (iSearch = iStep; iSearch != iStop; )
                {
                    iSearch += iDelta;
                    double ySearch = data[iSearch];
                    fFiveDb = (yPeak - ySearch) >= PeakThreshold;
                    if (!fLow)
                        fLow = (yPeak < ySearch);
                    if (fFiveDb || fLow)
                        break;
                }
                // Reaching iStop with no higher bin counts as a clear drop, even if the fall is
                // smaller than PeakThreshold.
                if (!fLow && (iSearch == iStop) && (iSearch != iStep))
                    fFiveDb = true;
                if (fLow)
                {
                    // Found a taller peak  - go there
                    iStep = iSearch - iDelta;
                }
                else if (fFiveDb)
                {
                    // Search other way
                    fFiveDb = fLow = false;
                    // Unlike the forward scan, reaching iStart without a drop does not qualify. A
                    // candidate at iStart itself never qualifies, because this loop does not run.
                    for (iSearch = iStep; iSearch != iStart; )
                    {
                        iSearch -= iDelta;
                        double ySearch = data[iSearch];
                        fFiveDb = (yPeak - ySearch) >= PeakThreshold;
                        if (!fLow)
                            fLow = (yPeak < ySearch);
                        if (fFiveDb || fLow)
                            break;
                    }
                    if (fFiveDb)
                        return iStep;
                }
                iStep += iDelta;
                if (iStep0 == iStep)
                    break;
            }
            return -1;
        }

        /// <summary>
        /// Finds the next smallest peak from peak at data[index]
        /// </summary>
        /// <param name="data">trace data</param>
        /// <param name="index">index of the current peak</param>
        /// <returns>index of next smallest peak, or -1 if not found</returns>
        public static int FindNextSmallerPeak(float[] data, int index)
        {
            int iCheck, foundIndex = -1;
            double dMinDelta = 0.0;
            // index must also be below data.Length, or the next line throws.
            if ((data == null) || (data.Length == 0) || (index < 0))
                return -1;
            double yPrevPeak = data[index];
            for (iCheck = index - 1;
                (iCheck = PeakSearch.FindQualifiedPeak(data, iCheck, iCheck,
                    0, -1, float.MinValue, float.MaxValue)) >= 0;
                    --iCheck)
            {
                double yBelow = data[iCheck];
                // Only strictly lower peaks count. Each search resumes one bin past the last
                // qualified peak.
                if (yBelow < yPrevPeak)
                {
                    if (foundIndex < 0)
                    {
                        dMinDelta = yPrevPeak - yBelow;
                        foundIndex = iCheck;
                    }
                    else if ((yPrevPeak - yBelow) < dMinDelta)
                    {
                        dMinDelta = yPrevPeak - yBelow;
                        foundIndex = iCheck;
                    }
                }
            }
            for (iCheck = index + 1;
                (iCheck = PeakSearch.FindQualifiedPeak(data, iCheck, iCheck,
                    data.Length - 1, 1, float.MinValue, float.MaxValue)) >= 0;
                    ++iCheck)
            {
                double yAbove = data[iCheck];
                if (yAbove < yPrevPeak)
                {
                    if (foundIndex < 0)
                    {
                        dMinDelta = yPrevPeak - yAbove;
                        foundIndex = iCheck;
                    }
                    else if ((yPrevPeak - yAbove) < dMinDelta)
                    {
                        dMinDelta = yPrevPeak - yAbove;
                        foundIndex = iCheck;
                    }
                }
            }
            return foundIndex;
        }
    }
}
