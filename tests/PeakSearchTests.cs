/*
 * Checks PeakSearch's static level conversions and peak finders on small hand-made traces, with no
 * form involved. The shared trace has peaks of 10, 20 and 15 at indices 1, 4 and 7, so the
 * expected indices can be read straight off it.
 */
using MIMOTestPlan;
using Xunit;

namespace MIMOTestPlan.Tests
{
    public class PeakSearchTests
    {
        private static readonly float[] trace = { 0, 10, 0, 0, 20, 0, 0, 15, 0, 0 };

        [Fact]
        public void LevelsConvertBetweenDbmAndVolts()
        {
            // 0 dBm maps to 0.316228 V, and each factor of 10 in voltage is 20 dB, so 0.1 V gives
            // -10 dBm and 0.01 V gives -30 dBm.
            Assert.Equal(0.316228, PeakSearch.DbmToVpk(0), 6);
            Assert.Equal(0, PeakSearch.DbmToVpk(-9.9e37));
            // With true the input is read in pairs: 0.6 and 0.8 form one point of magnitude 1, ten
            // times 0.1, so +10 dBm.
            Assert.Equal(new float[] { -10, 10 }, PeakSearch.ToDBm(new float[] { 0.1f, 0, 0.6f, 0.8f }, 2, true), new FloatEqual());
            Assert.Equal(new float[] { -10, -30 }, PeakSearch.ToDBm(new float[] { 0.1f, 0.01f }, 2, false), new FloatEqual());
            Assert.Equal(0, PeakSearch.ToDBm(new[] { (float)PeakSearch.DbmToVpk(0) }, 1, false)[0], 4);
        }

        [Fact]
        public void PeaksAreFoundHighestFirstThenNextSmaller()
        {
            Assert.Equal(4, PeakSearch.FindPeak(trace));
            // On a flat top the first index is returned.
            Assert.Equal(1, PeakSearch.FindPeak(new float[] { 0, 5, 5, 0 }));
            Assert.Equal(7, PeakSearch.FindNextSmallerPeak(trace, 4));
            Assert.Equal(1, PeakSearch.FindNextSmallerPeak(trace, 7));
            // A peak as high as the current one does not count as smaller, so from index 4 the
            // search passes the other 20 and returns 7.
            Assert.Equal(7, PeakSearch.FindNextSmallerPeak(new float[] { 0, 20, 0, 0, 20, 0, 0, 15, 0, 0 }, 4));
            // In these cases the last two arguments bound the peak level: 0 to 12 admits only the
            // 10 at index 1, and 12 to 30 only the 20 at index 4.
            Assert.Equal(1, PeakSearch.FindQualifiedPeak(trace, 1, 0, 9, 1, 0, 12));
            Assert.Equal(4, PeakSearch.FindQualifiedPeak(trace, 1, 0, 9, 1, 12, 30));
        }

        [Fact]
        public void PeakSearchesReturnMinusOneWhenNothingQualifies()
        {
            Assert.Equal(-1, PeakSearch.FindPeak(new float[0]));
            Assert.Equal(-1, PeakSearch.FindNextSmallerPeak(null, 0));
            Assert.Equal(-1, PeakSearch.FindNextSmallerPeak(new float[] { 0, 0, 5, 0, 0 }, 2));
            Assert.Equal(-1, PeakSearch.FindQualifiedPeak(new float[] { 0, 1, 2, 1, 0 }, 1, 1, 4, 1, -100, 100));
            Assert.Equal(-1, PeakSearch.FindQualifiedPeak(trace, 8, 8, 9, 1, -100, 100));
        }

        private class FloatEqual : System.Collections.Generic.IEqualityComparer<float>
        {
            /// <summary>
            /// Values within 1e-4 are equal; the constant hash code makes every pair go through
            /// Equals.
            /// </summary>
            public bool Equals(float x, float y) { return System.Math.Abs(x - y) < 1e-4; }
            public int GetHashCode(float value) { return 0; }
        }
    }
}
