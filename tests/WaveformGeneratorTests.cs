using System;
using System.Linq;
using CommonFunctions;
using Xunit;

namespace AFGTouchUI.Tests
{
    public class WaveformGeneratorTests
    {
        // A triangle is the ramp of symmetry 0.5; a symmetry of 0 starts each cycle at the low
        // value and falls from just below the top.
        [Theory]
        [InlineData(SignalType.IncreaseRamp, 0.5, new[] { 0, 0.2, 0.4, 0.6, 0.8, 1, 0.8, 0.6, 0.4, 0.2 })]
        [InlineData(SignalType.Triangle, 0.5, new[] { 0, 0.2, 0.4, 0.6, 0.8, 1, 0.8, 0.6, 0.4, 0.2 })]
        [InlineData(SignalType.IncreaseRamp, 0, new[] { 0, 0.9, 0.8, 0.7, 0.6, 0.5, 0.4, 0.3, 0.2, 0.1 })]
        public void RampRisesThenFalls(SignalType signal, double dSymmetry, double[] adExpected)
        {
            double[] adSamples = new double[10];

            WaveformGenerator.CreateWaveformSamples(signal, 10, adSamples, 0.5, 1, 1, 0.5, 0, 50, 0, 0, dSymmetry, 0, 0, 1);

            Assert.Equal(adExpected, adSamples.Select(d => Math.Round(d, 6)));
        }

        [Fact]
        public void ExponentialBelowOneCycleDrawsNothing()
        {
            double[] adSamples = new double[100];

            WaveformGenerator.CreateExponentialSignal("Increase", -1, adSamples, 100, 1.0, 1, 0, 0.5, 0, 0, 0);

            Assert.All(adSamples, d => Assert.Equal(0, d));
        }

        // With the level as standard deviation, 38 % of a normal lies within half the level, and
        // the 32 % beyond the level is redrawn evenly inside it: 54 % in all.
        [Fact]
        public void NoiseIsNormalWithTheLevelAsDeviation()
        {
            double[] adSamples = new double[16384];

            WaveformGenerator.GenerateGaussianNoise(adSamples, 16384, 1, 0);

            Assert.InRange(adSamples.Count(d => Math.Abs(d) < 0.5) / 16384.0, 0.50, 0.60);
        }

        // Bit 1 reads the carrier half a table ahead of i, in every run of ones.
        [Fact]
        public void PSKShiftsEveryRunOfOnes()
        {
            double[] adCarrier = Enumerable.Range(0, 8).Select(i => (double)i).ToArray(), adResult = new double[8];

            WaveformGenerator.DDSGeneratorPSK(8, adCarrier, new double[] { 1, 1, 0, 0, 1, 1, 0, 0 }, adResult, 0, 0, 0, 180);

            Assert.Equal(new double[] { 4, 5, 2, 3, 0, 1, 6, 7 }, adResult);
        }

        // A constant mark steps 16 table positions per sample over the whole buffer, with no jump
        // where the accumulator passes 2^32.
        [Fact]
        public void FSKAccumulatorRunsWithoutJumps()
        {
            double[] adCarrier = Enumerable.Range(0, 16384).Select(i => (double)i).ToArray(), adResult = new double[16384];

            WaveformGenerator.DDSGeneratorFSK(16384, adCarrier, Enumerable.Repeat(1.0, 16384).ToArray(), adResult, 0, 0, 1, 0);

            Assert.All(Enumerable.Range(0, 16383), i => Assert.Equal(16, (adResult[i + 1] - adResult[i] + 16383) % 16383));
        }

        [Fact]
        public void PMPhaseOf360IsPhase0()
        {
            double[] adCarrier = new double[100], adModulation = new double[100], adAt0 = new double[100], adAt360 = new double[100];
            WaveformGenerator.CreateSineCosine(SignalType.Sine, 100, adCarrier, 1, 0, 1, 0, 0);
            WaveformGenerator.CreateSineCosine(SignalType.Sine, 100, adModulation, 1, 0, 1, 0, 0);

            WaveformGenerator.DDSGeneratorPM(100, adCarrier, adModulation, adAt0, 0, 0, 0, 90);
            WaveformGenerator.DDSGeneratorPM(100, adCarrier, adModulation, adAt360, 0, 0, 360, 90);

            Assert.Equal(adAt0, adAt360);
        }

        // The modulating wave is built with the depth as its amplitude, as the preview does; the
        // envelope peak is then (1 + depth) / 2.2 of the carrier: 50 % gives 1.5 / 2.2.
        [Fact]
        public void AMPeakFollowsTheDepth()
        {
            double[] adCarrier = new double[1000], adModulation = new double[1000], adResult = new double[1000];
            WaveformGenerator.CreateSineCosine(SignalType.Sine, 1000, adCarrier, 1, 0, 1, 0, 0);
            WaveformGenerator.CreateSineCosine(SignalType.Sine, 1000, adModulation, 0.5, 0, 1, 0, 0);

            WaveformGenerator.DDSGeneratorAM(1000, adCarrier, adModulation, adResult, 16000, 1000, 0, 50, 0);

            Assert.InRange(adResult.Max(), 1.5 / 2.2 - 0.01, 1.5 / 2.2 + 0.001);
        }

        [Theory]
        [InlineData("Sinc")]
        [InlineData("Haversine")]
        public void EveryCycleRepeatsTheFirst(string strShape)
        {
            double[] adSamples = new double[1000];

            if (strShape == "Sinc")
                WaveformGenerator.GenerateSinc(adSamples, 1000, 1, 0, 0, 2);
            else
                WaveformGenerator.GenerateHaversine(adSamples, 1000, 1, 0, 0, 2);

            Assert.Equal(adSamples.Take(500), adSamples.Skip(500));
        }

        // 1002 samples do not split evenly into 5 levels: the 2 left over must not climb a sixth.
        [Fact]
        public void UpstairsClimbsFromOneStepToTheAmplitudeAboveTheOffset()
        {
            double[] adSamples = new double[1002];

            WaveformGenerator.GenerateUpstairs(adSamples, 1002, 10, 5, 5, 0, 0);

            Assert.Equal(new double[] { 7, 9, 11, 13, 15 }, adSamples.Distinct());
            Assert.Equal(7, adSamples[0]);
            Assert.Equal(15, adSamples[1001]);
        }
    }
}
