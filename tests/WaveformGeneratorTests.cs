using System;
using System.Linq;
using CommonFunctions;
using Xunit;

namespace AFGTouchUI.Tests
{
    public class WaveformGeneratorTests
    {
        [Fact]
        public void RampRisesThenFalls()
        {
            double[] adSamples = new double[10];

            // Ten samples step by 0.2. The fall ends at 0.2, so a repeated period never doubles 0.
            WaveformGenerator.CreateWaveformSamples(SignalType.IncreaseRamp, 10, adSamples, 0.5, 1, 1, 0.5, 0, 50, 0, 0, 0.5, 0, 0, 1);

            Assert.Equal(new[] { 0, 0.2, 0.4, 0.6, 0.8, 1, 0.8, 0.6, 0.4, 0.2 }, adSamples.Select(d => Math.Round(d, 6)));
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

            // A sampled crest may fall short of the envelope peak but must never exceed it, hence
            // the lopsided bounds.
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

            // Two cycles in 1000 samples are compared without tolerance, so any drift in the
            // second cycle fails.
            Assert.Equal(adSamples.Take(500), adSamples.Skip(500));
        }

        // 1002 samples do not split evenly into 5 levels: the 2 left over must not climb a sixth.
        [Fact]
        public void UpstairsClimbsFromOneStepToTheAmplitudeAboveTheOffset()
        {
            double[] adSamples = new double[1002];

            WaveformGenerator.GenerateUpstairs(adSamples, 1002, 10, 5, 5, 0, 0);

            // Steps are 10 / 5 = 2 above offset 5. Distinct keeps first-seen order, proving the
            // levels ascend.
            Assert.Equal(new double[] { 7, 9, 11, 13, 15 }, adSamples.Distinct());
            Assert.Equal(7, adSamples[0]);
            Assert.Equal(15, adSamples[1001]);
        }
    }
}
