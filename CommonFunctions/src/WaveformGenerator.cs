/*
 * Fills caller-supplied sample lists with test waveforms: ramps, triangles and trapezoid pulses,
 * sine and cosine, exponential curves, noise, bell and sinc curves, staircases and logarithmic
 * sweep profiles, and modulated signals built from precomputed carrier and modulation tables.
 * Samples are written by index, so each list must already hold enough elements.
 * CreateWaveformSamples routes to CreateRamp or CreateSquarePulse, and GenerateProfileSweep joins
 * the log and staircase generators into rise, hold and return segments. The AM, FM, PM, FSK and
 * sweep modulators step a phase counter local to each call through ReturnIndexByFrequency to pick
 * carrier entries. A phase in degrees usually becomes a sample offset: the tail from that offset
 * is written first, then the head.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace CommonFunctions
{
    public static class WaveformGenerator
    {
        /// <summary>
        /// Hands back the very list it was given; no points are added, removed or changed.
        /// </summary>
        public static List<Point> GenerateWaveform(List<Point> PCollection)
        {
            return PCollection;
        }

        /// <summary>
        /// Writes (int)dCycles repetitions of a rise-then-fall ramp, each iStep samples long,
        /// rotated through the buffer by the phase. Only the ratio of dRiseT to dFallT matters.
        /// Example: 100 samples, 10 cycles and 50/50 give iStep 10 and dRiseV 5, so each cycle
        /// reads the start value plus 0, 0.2, 0.4, 0.6, 0.8, 1.0, 0.8, 0.6, 0.4 and 0.2 times the
        /// span. It always returns 0.
        /// </summary>
        public static ulong CreateRamp(uint uiSampleCount, IList<double> listdSamples, double dStartValue, double dStopValue, double dRiseT, double dFallT, double dCycles, double dPhase)
        {
            // Phase in degrees becomes the sample where the first cycle begins: 90 degrees of 100
            // samples is 25.
            int iOffsetCount = (int)((uiSampleCount * dPhase) / 360.0);

            // Exactly 360 degrees lands on uiSampleCount and is folded back to 0.
            if (iOffsetCount == uiSampleCount)
            {
                iOffsetCount = 0;
            }

            // Samples per cycle, truncated: 100 samples and 3 cycles give 33, so only 99 samples
            // are written and, with phase 0, the last one keeps its old value.
            int iStep = (int)(uiSampleCount / dCycles);
            // Number of samples spent rising, possibly fractional: iStep times the rise share of
            // dRiseT + dFallT.
            double dRiseV = iStep * dRiseT / (dRiseT + dFallT);

            double dStep = 0;
            int i = 0;

            // Index where the first cycle starts writing; later cycles recompute it at the top of
            // the loop.
            int iIndex = i + iOffsetCount;

            // j counts rising steps and jFall the falling ones; iJRealOffset becomes uiSampleCount
            // once a cycle has wrapped past the end, pulling later cycles' start indices back into
            // the buffer.
            int j = 0;
            int jFall = 0;
            int iJRealOffset = 0;

            // Only whole cycles are drawn; a fractional part of dCycles affects only iStep.
            for (int numbCycle = 0; numbCycle < (int)dCycles; numbCycle++)
            {
                i = numbCycle * iStep;
                j = 0;
                // The fall counter starts at iStep minus the whole rise samples and is decremented
                // before use, so falling samples run from just below the top down to one step
                // above the start value.
                jFall = iStep - (int)dRiseV;
                int k = 0;

                // When the previous cycle ended exactly at the buffer end, this cycle restarts at
                // index 0 with the phase offset cleared.
                if (iIndex >= uiSampleCount)
                {
                    iOffsetCount = 0;
                    i = 0;
                    iIndex = iIndex - (int)uiSampleCount;
                }
                else
                {
                    // Otherwise the cycle starts at its nominal position plus the phase offset,
                    // minus uiSampleCount once an earlier cycle has wrapped.
                    iIndex = i + iOffsetCount - iJRealOffset;
                }

                while ((iIndex < uiSampleCount) && (k < iStep))
                {
                    // Rise uses k <= dRiseV, so one extra sample lands on the rising side and
                    // reaches the stop value exactly when dRiseV is whole. When dRiseV is below 1,
                    // that one sample is the start value.
                    if (k <= dRiseV)
                    {
                        // Rise step: the span over the whole number of rising samples, at least 1
                        // so a rise shorter than one sample does not divide by zero.
                        double dStepOut = ((dStopValue - dStartValue) / Math.Max((int)dRiseV, 1));
                        dStep = j;
                        listdSamples[iIndex] = dStartValue + (dStep *  dStepOut);
                        j++;
                    }
                    else if (k > dRiseV)
                    {
                        // Fall step: the span over the samples left in the cycle after the whole
                        // rise count.
                        double dStepOut = ((dStopValue - dStartValue) / (iStep - (int)dRiseV)); // only falling
                        jFall--;
                        dStep = jFall;
                        listdSamples[iIndex] = dStartValue + (dStep * dStepOut);
                    }

                    k++;
                    iIndex++;
                }
                // The buffer end came mid-cycle, so the rest of this cycle is written from index 0
                // on. Example: 100 samples, iStep 10, offset 25: cycle 7 writes 95 to 99, then 0
                // to 4 here, and cycles 8 and 9 fill 5 to 24, so the buffer holds the ramp rotated
                // by 25.
                if ((iIndex >= uiSampleCount) && (k < iStep))
                {
                    // The offset is saved and restored after the wrapped part because the next
                    // cycle's start index still needs it.
                    int iOffsetCountOut = iOffsetCount;
                    iOffsetCount = 0;
                    i = 0;
                    iIndex = iIndex - (int)uiSampleCount;
                    iJRealOffset = (int)uiSampleCount;

                    // Same rise and fall formulas as above; j and jFall carry on, so the wrapped
                    // part continues the cycle's shape where it broke off.
                    while (k < iStep)
                    {
                        if (k <= dRiseV)
                        {
                            double dStepOut = ((dStopValue - dStartValue) / Math.Max((int)dRiseV, 1));
                            dStep = j;
                            listdSamples[iIndex] = dStartValue + (dStep * dStepOut);
                            j++;
                        }
                        else if (k > dRiseV)
                        {
                            double dStepOut = ((dStopValue - dStartValue) / (iStep - (int)dRiseV)); // only falling
                            jFall--;
                            dStep = jFall;
                            listdSamples[iIndex] = dStartValue + (dStep * dStepOut);
                        }
                        k++;
                        iIndex++;
                    }
                    iOffsetCount = iOffsetCountOut;
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds a trapezoid pulse train in decimal arithmetic: each period ramps from dValueLow
        /// to dValueHigh, holds high, ramps back and stays low for the rest, with the phase as a
        /// time offset into the period. A zero sampling rate or cycle count makes decimal division
        /// throw DivideByZeroException.
        /// </summary>
        public static void CreateSquarePulse(uint uiSampleCount, IList<double> listdSamples, decimal deSamplingRate, double dCycles, decimal deRiseTime, decimal deFallTime, double dValueHigh, double dValueLow, decimal deDutyCycle, decimal dePhaseDegree)
        {
            decimal deTPoint = 1 / deSamplingRate;
            // Length of one pulse period in seconds. Example: 1000 samples at 1000 per second and
            // 10 cycles give 0.1 s, i.e. 100 samples per pulse.
            decimal deTotalPulse = uiSampleCount * deTPoint / (decimal)dCycles;
            // Time the pulse spends above low, taken as dDutyCycle percent of the period.
            decimal deTotalPulseHigh = deDutyCycle * deTotalPulse;
            deTotalPulseHigh = deTotalPulseHigh / 100;

            // Zero edge times become 1 so the two ratios below can be formed; from here on only
            // the ratio of rise to fall is used.
            if (deFallTime == 0)
            {
                deFallTime = 1;
            }
            if (deRiseTime == 0)
            {
                deRiseTime = 1;
            }

            decimal deRiseFallMultiply = deRiseTime / deFallTime;
            decimal deFallRiseMultiply = deFallTime / deRiseTime;

            // Both ratios are clamped to 1..100, so the shorter edge gets factor 1 and the longer
            // gets its ratio to the shorter, capped at 100. Rise 10 and fall 20 give factors 1 and
            // 2.
            if (deRiseFallMultiply > 100)
            {
                deRiseFallMultiply = 100;
            }
            else if (deRiseFallMultiply < 1)
            {
                deRiseFallMultiply = 1;
            }

            if (deFallRiseMultiply > 100)
            {
                deFallRiseMultiply = 100;
            }
            else if (deFallRiseMultiply < 1)
            {
                deFallRiseMultiply = 1;
            }

            // Edge durations are those factors taken as a percentage of the high time, so the
            // absolute edge values passed in never set the edge length. With factors 1 and 2 and
            // 0.05 s high, rise is 0.0005 s and fall 0.001 s.
            deRiseTime = deRiseFallMultiply * deTotalPulseHigh / 100;
            deFallTime = deFallRiseMultiply * deTotalPulseHigh / 100;

            // Flat-top length: what is left of the period after both edges, scaled by the duty
            // cycle once more.
            decimal deFullBin = deTotalPulse - deRiseTime - deFallTime;
            deFullBin = deFullBin * deDutyCycle / 100;

            // Phase in degrees as a starting time inside the period; 180 degrees starts half a
            // period in.
            decimal dePhase = dePhaseDegree / 360 * deTotalPulse;
            decimal dePUnit = (decimal)(dValueHigh - dValueLow);
            decimal deP3 = deFallTime;

            // Each sample classifies its time within the period as rising edge, flat top, falling
            // edge or low, then advances by one sample interval.
            for (int i = 0; i < uiSampleCount; i++)
            {
                // Once the time reaches a full period it drops by one period, restarting the
                // pulse; the check runs once per sample.
                if (dePhase >= deTotalPulse)
                {
                    dePhase = dePhase - deTotalPulse;
                }

                if (dePhase < deRiseTime)
                {
                    decimal dePOut = 0.0m;
                    dePOut = dePUnit * (dePhase / deRiseTime);
                    dePOut = dePOut + (decimal)(dValueLow);

                    // Snaps the edge value to the nearest multiple of 0.000005; Math.Round on a
                    // decimal rounds midpoints to even by default.
                    dePOut = dePOut / 0.000005m;
                    dePOut = Math.Round(dePOut, 0);
                    dePOut = dePOut * 0.000005m;
                    listdSamples[i] = (double)dePOut;
                }
                else if (dePhase < (deRiseTime + deFullBin))
                {
                    listdSamples[i] = (double)dValueHigh;
                }
                else if (dePhase < (deRiseTime + deFullBin + deFallTime))
                {
                    decimal dePOut = 0.0m;
                    // Falling edge: the fraction of the fall time elapsed, times the span,
                    // subtracted from the high value.
                    dePOut = dePUnit * ((dePhase - deRiseTime - deFullBin) / deP3);
                    dePOut = (decimal)(dValueHigh) - dePOut;

                    dePOut = dePOut / 0.000005m;
                    dePOut = Math.Round(dePOut, 0);
                    dePOut = dePOut * 0.000005m;
                    listdSamples[i] = (double)dePOut;
                }
                else
                {
                    listdSamples[i] = (double)dValueLow;
                }

                dePhase += deTPoint;
            }
        }

        /// <summary>
        /// Fills uiSampleCount samples of amplitude times sin or cos of (2 pi times dCycles times i
        /// / uiSampleCount plus the phase), plus the offset. Example: 8 samples, 1 cycle and 90
        /// degrees make Sine sample 0 equal amplitude + offset. Any other SignalType leaves the
        /// list unchanged.
        /// </summary>
        public static void CreateSineCosine(SignalType signal, uint uiSampleCount, IList<double> pSamples, double dAmplitude, double dFrequency, double dCycles, double dOffset, double dPhaseDeg)
        {
            double dPhase = Math.PI * dPhaseDeg / 180.0;

            for (int i = 0; i < uiSampleCount; i++)
            {
                double dTemp = 2 * Math.PI * dCycles * i / uiSampleCount + dPhase;

                if (signal == SignalType.Sine)
                {
                    pSamples[i] = dAmplitude * Math.Sin(dTemp) + dOffset;
                }
                else
                {
                    if (signal == SignalType.Cosine)
                    {
                        pSamples[i] = dAmplitude * Math.Cos(dTemp) + dOffset;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a SignalType and its parameters to rise and fall percentages, a duty cycle and a
        /// phase, then calls one of the two shape builders over the range offset minus amplitude to
        /// offset plus amplitude.
        /// </summary>
        public static void CreateWaveformSamples(SignalType signal, uint uiSamples, IList<double> listdValues, double dAmplitude, double dSampleRate, double dCycles, double dOffset, double dPhase, double dDutyCycle, double dLeadingEdge, double dTrailingEdge, double dSymmetry, uint uiDelay, double dPulseDelay, double dMaxPulseDelay)
        {
            // Ramps and the triangle (a ramp rising and falling for half a cycle each) go through
            // CreateRamp with the original phase; every other type, including the default, is
            // drawn as a trapezoid pulse from offset - amplitude to offset + amplitude.
            double deRepetitions = dCycles;
            double dRise = 0;
            double dFall = 0;

            double dPha = dPhase;
            double deDC = dDutyCycle;
            double dDel = dPulseDelay;

            double dYMIN = dOffset - dAmplitude;
            double dYMAX = dOffset + dAmplitude;

            switch (signal)
            {
                case SignalType.Triangle:
                    dRise = 50;
                    dFall = 50;
                    deDC = 50;
                    break;

                case SignalType.IncreaseRamp:
                    {
                        // Symmetry is a fraction: 0.25 gives 25 percent rise and 75 percent fall,
                        // and CreateRamp uses only their ratio.
                        dRise = dSymmetry * 100;
                        dFall = 100 - dSymmetry * 100;
                        break;
                    }

                case SignalType.DecreaseRamp:
                    {
                        // Rise and fall swap, and start and stop are swapped in the call below, so
                        // symmetry 0.25 descends over 75 percent of the cycle and climbs back over
                        // 25 percent.
                        dRise = 100 - dSymmetry * 100;
                        dFall = dSymmetry * 100;
                        break;
                    }

                case SignalType.Pulse:
                    {
                        dRise = dLeadingEdge;
                        dFall = dTrailingEdge;
                        // The pulse delay becomes a phase, delay over maximum delay as a share of
                        // 360 degrees; a zero maximum is treated as 1 so the division stays
                        // defined.
                        if (dMaxPulseDelay == 0)
                        {
                            dMaxPulseDelay = 1;
                        }
                        dPha = (360 * dDel / dMaxPulseDelay);
                        break;
                    }

                case SignalType.Sawtooth:
                    // Zero edges become 1 in CreateSquarePulse, so each edge is 1 percent of the
                    // high time; the phase is moved by half a period.
                    dRise = 0;
                    dFall = 0;
                    deDC = 50;
                    dPha = 180 + dPha;
                    break;

                default:
                    break;
            }

            if (signal == SignalType.IncreaseRamp || signal == SignalType.Triangle)
            {
                CreateRamp(uiSamples, listdValues, dOffset - dAmplitude, dOffset + dAmplitude, dRise, dFall, dCycles, dPhase);
            }
            else if (signal == SignalType.DecreaseRamp)
            {
                CreateRamp(uiSamples, listdValues, dOffset + dAmplitude, dOffset - dAmplitude, dRise, dFall, dCycles, dPhase);
            }
            else
            {
                // The decimal casts throw OverflowException if a double is NaN, infinite or
                // outside the decimal range.
                decimal dePhase = (decimal)dPha;

                CreateSquarePulse(uiSamples, listdValues, (decimal)dSampleRate, deRepetitions, (decimal)dRise, (decimal)dFall, dYMAX, dYMIN, (decimal)deDC, dePhase);
            }
        }

        /// <summary>
        /// Writes (uint)dCycles cycles of an exponential curve, each uiSamples / cycles samples
        /// long, with dOffset added. The direction string picks whether dStartValue or dAmplitude
        /// is the low end; any other string makes both 0, so every written sample equals the
        /// offset. With iMinusPlus -1 each cycle climbs from the low end toward the high end.
        /// </summary>
        public static void CreateExponentialSignal(string strIncreaseDecrease, int iMinusPlus, IList<double> listdSamples, uint uiSamples, double dSampleRate, double dAmplitude, double dStartValue, double dCycles, uint uiStartSample, double dOffset, double dPhase)
        {
            double deFrequency = 0;

            double dLow = 0;
            double dHigh = 0;
            double deFreq = 10;

            uint ulRepetitions = (uint)dCycles;
            int i = 0;
            double deStep = 0;
            bool bExpFreq = false;
            if (deFreq == 0)
            {
                bExpFreq = true;
            }

            if (ulRepetitions == 0 && deFrequency > 0)
            {
                double dbZnamenatel = deFrequency * uiSamples / dSampleRate;

                if (dbZnamenatel > 0)
                {
                    ulRepetitions = (uint)(dbZnamenatel);
                }
            }

            // Only whole cycles are drawn, so below 1 cycle nothing is written.
            if (ulRepetitions == 0)
            {
                return;
            }
            // Samples per cycle by integer division; samples beyond the last whole cycle are not
            // written.
            i = (int)(uiSamples / ulRepetitions); // value for cycle
            // Time constant in samples, a tenth of uiSamples truncated: with 1000 samples it is
            // 100, so after 100 samples a cycle with iMinusPlus -1 has covered 1 - e^-1, about 63
            // percent of the way.
            deStep = (int)((deFreq * uiSamples) / 100.0);

            if (!bExpFreq)
            {
                if (strIncreaseDecrease == "Increase")
                {
                    dLow = dStartValue;
                    dHigh = dAmplitude;
                }
                else if (strIncreaseDecrease == "Decrease")
                {
                    dLow = dAmplitude;
                    dHigh = dStartValue;
                }

                int iVOffset = 0;

                for (int k = 0; k < ulRepetitions; k++)
                {
                    // Phase as a sample offset inside one cycle, the same for every cycle.
                    iVOffset = (int)((i * dPhase) / 360.0);

                    // The curve is shifted right by iVOffset inside its cycle; writing starts at
                    // uiStartSample, so positions iVOffset to iVOffset + uiStartSample - 1 of each
                    // cycle keep their old values.
                    for (int j = (int)uiStartSample; j < i - iVOffset; j++)
                    {
                        listdSamples[(k * i) + j + iVOffset] = (double)(dLow + ((dHigh - dLow) * (1 - (Math.Exp(iMinusPlus * j/ deStep)))) + dOffset);
                    }
                    // The curve's last iVOffset points wrap to the start of the same cycle.
                    // Example: 100 samples per cycle and 90 degrees give offset 25, so points 0 to
                    // 74 land at 25 to 99 and points 75 to 99 at 0 to 24.
                    for (int j = i - iVOffset; j < i; j++)
                    {
                        listdSamples[(k * i) + j - (i - iVOffset)] = (double)(dLow + ((dHigh - dLow) * (1 - (Math.Exp(iMinusPlus * j / deStep)))) + dOffset);
                    }
                }
            }
            else
            {
                for (int k = 0; k < ulRepetitions; k++)
                {
                    listdSamples[k] = (double)(0 + dOffset);
                }
            }
        }

        /// <summary>
        /// Box-Muller noise with mean dOffset and standard deviation dAmplitude: each pair of
        /// uniform draws yields a cosine and a sine sample, written to i and i + 1. A new Random is
        /// made per call, and an odd count drops the final sine value.
        /// </summary>
        public static void GenerateGaussianNoise(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset)
        {
            double dExpection = dOffset;
            double dStdDeviation = dAmplitude;

            Random oAmplitudeGenerator = new Random();
            for (int i = 0; i < uiSamples; i += 2)
            {
                // 1 - NextDouble lies in (0, 1], so the logarithm never sees zero and the radius
                // stays finite.
                double dValue1 = 2 * Math.PI * (1 - oAmplitudeGenerator.NextDouble());
                double dValue2 = Math.Sqrt(-2 * Math.Log(1 - oAmplitudeGenerator.NextDouble()));
                double dSample = dStdDeviation * Math.Cos(dValue1) * dValue2 + dExpection;

                // Values beyond |amplitude| + |offset| are redrawn uniformly within the amplitude
                // of the offset; such a value is always inside the bound, so a single pass ends
                // the loop. With amplitude 1 and offset 0, the draws beyond one standard
                // deviation, about 32 percent, are replaced this way.
                while (Math.Abs(dSample) > Math.Abs(dAmplitude) + Math.Abs(dOffset))
                {
                    double dValueComplexGenerator = oAmplitudeGenerator.NextDouble();

                    if (dSample < 0)
                    {
                        dSample = -dAmplitude * dValueComplexGenerator + dOffset;
                    }

                    if (dSample > 0)
                    {
                        dSample = dAmplitude * dValueComplexGenerator + dOffset;
                    }
                }

                listdValues[i] = dSample;

                if (i + 1 < uiSamples)
                {
                    dSample = dStdDeviation * Math.Sin(dValue1) * dValue2 + dExpection;

                    while (Math.Abs(dSample) > Math.Abs(dAmplitude) + Math.Abs(dOffset))
                    {
                        double dValueComplexGenerator = oAmplitudeGenerator.NextDouble();

                        if (dSample < 0)
                        {
                            dSample = -dAmplitude * dValueComplexGenerator + dOffset;
                        }

                        if (dSample > 0)
                        {
                            dSample = dAmplitude * dValueComplexGenerator + dOffset;
                        }
                    }

                    listdValues[i + 1] = dSample;
                }
            }
        }

        /// <summary>
        /// Writes uiCycles bell curves, each uiSamples / uiCycles samples long, sweeping time
        /// across a symmetric range and scaling by half the amplitude above the offset. uiCycles
        /// must not be 0, as the integer division would throw.
        /// </summary>
        public static void GenerateGaussian(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset, double dPhase, uint uiCycles)
        {
            double dAlpha = 0.2;
            double dOmega = 0;

            // Half-width of the time range: samples per cycle over 1000 in integer arithmetic, but
            // never below 15; 30000 samples per cycle give -30, anything under 15000 gives -15.
            double dLowerTime = -(long)(uiSamples / uiCycles) / 1000;
            if ((uiSamples / uiCycles) < 15000)
            {
                dLowerTime = -15; // numeric error
            }
            double dLowerTime_x2 = System.Math.Abs(dLowerTime) * 2;
            // The phase moves the starting time by that share of the full range; 180 degrees
            // starts at time 0, the peak.
            double dLowerTime_x2_phase = dLowerTime_x2 * dPhase / 360;

            for (int numbCycles = 0; numbCycles < uiCycles; numbCycles++)
            {
                int iStep_I = numbCycles * (int)(uiSamples / uiCycles);

                double dTime2 = dLowerTime + dLowerTime_x2_phase;
                // Time step per sample: the full range over samples per cycle, so one cycle covers
                // it once.
                double dDiscrete = (System.Math.Abs(dLowerTime) * 2) / (int)(uiSamples / uiCycles);

                for (int i = iStep_I; i < iStep_I + (int)(uiSamples / uiCycles); i++)
                {
                    // As computed, the exponent is -(t - omega)^2 / 2 times alpha^2, so with alpha
                    // 0.2 the factor is about 1.995 at t = 0 and about 0.022 at t = 15; halved
                    // below, the peak sits about 0.997 times the amplitude above the offset.
                    double dValueGauss = 1 / (dAlpha * Math.Sqrt(2 * Math.PI)) * Math.Exp(-Math.Pow(dTime2 - dOmega, 2) / 2 * Math.Pow(dAlpha, 2));
                    listdValues[i] = dAmplitude * dValueGauss / 2 + dOffset;
                    dTime2 += dDiscrete;

                    // Past the upper end the time wraps to the lower end, so a phase-shifted cycle
                    // finishes with the start of the curve.
                    if (dTime2 > System.Math.Abs(dLowerTime))
                    {
                        dTime2 = dLowerTime;
                    }
                }
            }
        }

        /// <summary>
        /// Same cycle and phase layout as GenerateGaussian over a fixed time range of -6 to 6,
        /// using a Lorentzian of width 3 centred at 0. The shape factor is 7.1 / pi / 2.25, about
        /// 1.004, at t = 0 and about 0.059 at the ends.
        /// </summary>
        public static void GenerateLorentz(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset, double dPhase, uint uiCycles)
        {
            double dOmega0 = 14.2;
            double dGamma = 3;
            double dX0 = 0;
            double dLowerTime = -6;
            double dLowerTime_x2 = System.Math.Abs(dLowerTime) * 2;
            double dLowerTime_x2_phase = dLowerTime_x2 * dPhase / 360;

            for (int numbCycles = 0; numbCycles < uiCycles; numbCycles++)
            {
                int iStep_I = numbCycles * (int)(uiSamples / uiCycles);

                double dTime = dLowerTime + dLowerTime_x2_phase;
                double dDiscrete = System.Math.Abs(dLowerTime) * 2 / (int)(uiSamples / uiCycles);

                for (int i = iStep_I; i < iStep_I + (int)(uiSamples / uiCycles); i++)
                {
                    double dValueLorentz = (1 / Math.PI) * (dOmega0 / 2) * (1 / (Math.Pow((dTime - dX0), 2) + (Math.Pow(dGamma / 2, 2))));
                    listdValues[i] = dAmplitude * dValueLorentz + dOffset;
                    dTime += dDiscrete;

                    if (dTime > System.Math.Abs(dLowerTime))
                    {
                        dTime = dLowerTime;
                    }
                }
            }
        }

        /// <summary>
        /// Sets every sample to the offset; the amplitude plays no part in the result.
        /// </summary>
        public static void GenerateDcLevel(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset)
        {
            for (int i = 0; i < uiSamples; i++)
            {
                listdValues[i] = dOffset;
            }
        }

        /// <summary>
        /// Same cycle, time range and phase layout as GenerateGaussian, giving amplitude times
        /// sin(t)/t plus offset; over -15 to 15 the curve crosses zero four times on each side of
        /// the main lobe.
        /// </summary>
        public static void GenerateSinc(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset, double dPhase, uint uiCycles)
        {
            double dLowerTime = -(long)(uiSamples / uiCycles) / 1000;
            if ((uiSamples / uiCycles) < 15000)
            {
                dLowerTime = -15; // numeric error
            }
            double dLowerTime_x2 = System.Math.Abs(dLowerTime) * 2;
            double dLowerTime_x2_phase = dLowerTime_x2 * dPhase / 360;

            for (int numbCycles = 0; numbCycles < uiCycles; numbCycles++)
            {
                int iStep_I = numbCycles * (int)(uiSamples / uiCycles);

                double dTime = dLowerTime + dLowerTime_x2_phase;
                double dDiscrete = System.Math.Abs(dLowerTime) * 2 / (int)(uiSamples / uiCycles);

                for (int i = iStep_I; i < iStep_I + (int)(uiSamples / uiCycles); i++)
                {
                    double dValueSinc = 1.0;

                    // sin(t)/t tends to 1 at zero; the guard catches only an exact 0, which the
                    // accumulated steps need not hit.
                    if (dTime == 0.0)
                    {
                        dValueSinc = 1.0;
                    }
                    else if (dTime != 0.0)
                    {
                        dValueSinc = System.Math.Sin(dTime) / (dTime);
                    }

                    listdValues[i] = dAmplitude * dValueSinc + dOffset;
                    dTime += dDiscrete;

                    if (dTime > System.Math.Abs(dLowerTime))
                    {
                        dTime = dLowerTime;
                    }
                }
            }
        }

        /// <summary>
        /// Same layout with t from -2 pi to 2 pi and 0.5 (1 - cos t): each cycle holds two humps, 0
        /// at -2 pi, 0 and 2 pi and 1 at plus and minus pi.
        /// </summary>
        public static void GenerateHaversine(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset, double dPhase, uint uiCycles)
        {
            double dPoint = -2 * Math.PI;
            double dPoint_x2 = System.Math.Abs(dPoint) * 2;
            double dPoint_x2_phase = dPoint_x2 * dPhase / 360;

            for (int numbCycles = 0; numbCycles < uiCycles; numbCycles++)
            {
                int iStep_I = numbCycles * (int)(uiSamples / uiCycles);
                double dTime = dPoint + dPoint_x2_phase;
                double dDiscrete = System.Math.Abs(dPoint) * 2 / (int)(uiSamples / uiCycles);

                for (int i = iStep_I; i < iStep_I + (int)(uiSamples / uiCycles); i++)
                {
                    double dValueForce = 0.5 * (1 - Math.Cos(dTime));
                    listdValues[i] = dAmplitude * dValueForce + dOffset;
                    dTime = dTime + dDiscrete;

                    if (dTime > System.Math.Abs(dPoint))
                    {
                        dTime = dPoint;
                    }
                }
            }
        }

        /// <summary>
        /// Writes uiSamples values of log10(A times n + offset) from iDelay on, with n running 1, 1
        /// + d, 1 + 2d and so on, d being listdValues.Count / uiSamples; a zero amplitude counts as
        /// 1. Example: a 1000-element list and 100 samples give d = 10 and, with A 1 and offset 0,
        /// values from log10 1 up to log10 991, about 3.0. uiSamples 0 throws on the integer
        /// division.
        /// </summary>
        public static void GenerateLogarithm(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset, int iDelay, int iInvert)
        {
            int zero = 0;

            if (dAmplitude == 0)
            {
                zero = 1;
            }

            int one = 1;
            // With uiSamples above Count, d is 0 and every value is the same.
            int div = listdValues.Count / (int)uiSamples;

            double[] arrLog = new double[(int)uiSamples];

            // Writing stops at the end of the list even when iDelay + uiSamples runs past it.
            for (int i = iDelay; i < uiSamples + iDelay && i < listdValues.Count; i++)
            {
                double Y = System.Math.Log10((dAmplitude + zero) * one + dOffset);

                if (iInvert == 1)
                {
                    arrLog[i - iDelay] = Y;
                }
                else
                {
                    listdValues[i] = Y;
                }

                one += div;
            }

            // Inverted mode writes the stored curve back in reverse from iDelay, so it falls. Each
            // value is capped by the sample just before it, so the written run never rises. The
            // loop stops before array index 0, so it writes end - 1 - iDelay values and the slot
            // at end - 1 keeps what it held.
            if (iInvert == 1)
            {
                int end = (int)uiSamples + iDelay;

                if (end > listdValues.Count)
                {
                    end = listdValues.Count;
                }

                int j = iDelay;

                for (int i = end - 1; i > iDelay && i < listdValues.Count; i--)
                {
                    double value = arrLog[i - iDelay];

                    if ((j - 1) >= 0)
                    {
                        if (arrLog[(i - iDelay)] > listdValues[j - 1])
                        {
                            value = listdValues[j - 1];
                        }
                    }

                    listdValues[j] = value;
                    j++;
                }
            }
        }

        /// <summary>
        /// Mirror of GenerateLogarithm: n starts at d times uiSamples and drops by d each sample,
        /// so plain output falls. Example: 1000 elements and 100 samples give n from 1000 down to
        /// 10, i.e. log10 values 3 down to 1 with A 1 and offset 0.
        /// </summary>
        public static void GenerateLogarithmInverse(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset, int iDelay, int iInvert)
        {
            int zero = 0;

            if (dAmplitude == 0)
            {
                zero = 1;
            }

            int div = listdValues.Count / (int)uiSamples;

            int sum = div * (int)uiSamples;

            double[] arrLog = new double[(int)uiSamples];

            for (int i = iDelay; i < uiSamples + iDelay && i < listdValues.Count; i++)
            {
                double Y = System.Math.Log10((dAmplitude + zero) * sum + dOffset);

                if (iInvert == 1)
                {
                    arrLog[i - iDelay] = Y;
                }
                else
                {
                    listdValues[i] = Y;
                }

                sum -= div;
            }

            // Inverted output is the stored curve reversed, so it rises; a value below the
            // previous sample is raised to it, but the check needs j - 1 above 0, so writes at
            // indices 0 and 1 are never raised. As in GenerateLogarithm, the slot at end - 1 is
            // not written.
            if (iInvert == 1)
            {
                int end = (int)uiSamples + iDelay;

                if (end > listdValues.Count)
                {
                    end = listdValues.Count;
                }

                int j = iDelay;

                for (int i = end - 1; i > iDelay && i < listdValues.Count; i--)
                {
                    double value = arrLog[i - iDelay];

                    if ((j - 1) > 0)
                    {
                        if (arrLog[(i - iDelay)] < listdValues[j - 1])
                        {
                            value = listdValues[j - 1];
                        }
                    }

                    listdValues[j] = value;
                    j++;
                }
            }
        }

        /// <summary>
        /// Builds a staircase rising from the offset over uiSamples values from iDelay on; with
        /// iInvert 1 it is written back reversed so it descends. Example: 103 samples and 5 levels
        /// give steps every 20 samples at 0, 20, 40, 60 and 80, and the level-count test stops a
        /// sixth step at 100.
        /// </summary>
        public static void GenerateUpstairs(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset, int iNumbLevel, int iDelay, int iInvert)
        {
            int levelNumber = iNumbLevel;
            if (levelNumber < 1)
            {
                levelNumber = 1;
            }

            // Step height is the amplitude divided by the level count, rounded to 2 decimals. DivRem
            // on the index from iDelay adds a step at the start of each of the levels, so the
            // first level is one step and the last is the amplitude, above the offset.
            float x = 0;
            double[] arr = new double[(int)uiSamples];

            for (int i = iDelay; i < uiSamples + iDelay && i < listdValues.Count; i++)
            {
                int rem = 0;

                // With fewer samples than levels the step length is 0; rem is forced to 1, so no
                // step is added and the short-circuit && never reaches the division by zero below.
                // Every value is then the offset.
                if ((int)(uiSamples / levelNumber) > 0)
                {
                    System.Math.DivRem(i - iDelay, (int)(uiSamples / levelNumber), out rem);
                }
                else
                {
                    rem = 1;
                }

                if (rem == 0 && (i - iDelay) / (int)(uiSamples / levelNumber) < levelNumber)
                {
                    x += (float)System.Math.Round(dAmplitude / levelNumber, 2);
                }

                if (iInvert == 1)
                {
                    arr[i - iDelay] = x + dOffset;
                }
                else
                {
                    listdValues[i] = x + dOffset;
                }
            }

            // Reversal works as in GenerateLogarithm but without capping: end - 1 - iDelay values
            // are written and the slot at end - 1 is left as it was.
            if (iInvert == 1)
            {
                int end = (int)uiSamples + iDelay;

                if (end > listdValues.Count)
                {
                    end = listdValues.Count;
                }

                int j = iDelay;

                for (int i = end - 1; i > iDelay && i < listdValues.Count; i--)
                {
                    listdValues[j] = arr[i - iDelay];
                    j++;
                }
            }
        }

        /// <summary>
        /// Staircase falling from the amplitude: x starts one rounded step above it and loses a
        /// step whenever the absolute index i, not i - iDelay, is a multiple of uiSamples / levels.
        /// Example: amplitude 10, 5 levels, 100 samples and iDelay 0 give 10 at 0 to 19, 8 from 20,
        /// down to 2 at 80 to 99. Until the first such index x stays one step above the amplitude.
        /// </summary>
        public static void GenerateDownstairs(IList<double> listdValues, uint uiSamples, double dAmplitude, double dOffset, int iNumbLevel, int iDelay, int iInvert)
        {
            int levelNumber = iNumbLevel;
            if (levelNumber < 1)
            {
                levelNumber = 1;
            }

            float x = (float)System.Math.Round(dAmplitude, 2) + (float)System.Math.Round(dAmplitude / levelNumber, 2);
            double[] arr = new double[(int)uiSamples];

            for (int i = iDelay; i < uiSamples + iDelay && i < listdValues.Count; i++)
            {
                int rem = 0;

                // With fewer samples than levels the step length is 0; rem is then 1 and x never
                // changes.
                if ((int)(uiSamples / levelNumber) > 0)
                {
                    System.Math.DivRem(i, (int)(uiSamples / levelNumber), out rem);
                }
                else
                {
                    rem = 1;
                }

                if (rem == 0)
                {
                    x -= (float)System.Math.Round(dAmplitude / levelNumber, 2);
                }

                if (iInvert == 1)
                {
                    arr[i - iDelay] = x;
                }
                else
                {
                    listdValues[i] = x;
                }
            }

            // Reversal copies end - 1 - iDelay values back to front, turning the descent into an
            // ascent.
            if (iInvert == 1)
            {
                int end = (int)uiSamples + iDelay;

                if (end > listdValues.Count)
                {
                    end = listdValues.Count;
                }

                int j = iDelay;

                for (int i = end - 1; i > iDelay && i < listdValues.Count; i--)
                {
                    listdValues[j] = arr[i - iDelay];
                    j++;
                }
            }
        }

        /// <summary>
        /// Builds one rise, hold, return envelope from 0 to twice the carrier amplitude; each
        /// segment's sample count is its time over the period times uiSamples, truncated. Example:
        /// 100 samples, period 10 and times 2, 3 and 2 give 20, 30 and 20: 0.1 A at index 0 up to 2
        /// A at 19, 2 A through 50, then 19 decrements to 0.1 A at 69, held to the end.
        /// </summary>
        public static void GenerateTrapezium(IList<double> listdValues, uint uiSamples, double dCarrierAmplitude,
            double dModulationSweepRiseTime, double dModulationSweepHoldTime, double dModulationSweepReturnTime, double dModulationPeriod)
        {
            int j = 0;
            double YTemp = 0;

            int rise = (int)(uiSamples * dModulationSweepRiseTime / dModulationPeriod);
            int hold = (int)(uiSamples * dModulationSweepHoldTime / dModulationPeriod);
            int ret = (int)((uiSamples) * dModulationSweepReturnTime / dModulationPeriod);

            for (int i = j; i < uiSamples; i++)
            {
                // Indices equal to rise or rise + hold match no branch and repeat the previous
                // value; a zero rise or return count is never divided by, because its branch
                // cannot be entered.
                if (i < rise)
                {
                    YTemp += dCarrierAmplitude * 2 / (rise);
                }
                else if (rise < i && i < (rise + hold))
                {
                    YTemp = dCarrierAmplitude * 2;
                }
                else if ((rise + hold) < i && i < (rise + hold + ret))
                {
                    YTemp -= dCarrierAmplitude * 2 / (ret);
                }

                listdValues[i] = YTemp;
            }
        }

        /// <summary>
        /// Fills a sweep profile of the chosen shape, with rise, hold and return counts from the
        /// times as in GenerateTrapezium; the start and stop frequencies only set the direction.
        /// For Linear, Logarithm and UpStairs equal frequencies write nothing, and a shape string
        /// other than the four handled writes nothing.
        /// </summary>
        public static void GenerateProfileSweep(string strTypeShape, IList<double> listdValues, uint uiSamples,
            double dCarrierAmplitude, double dModulationSweepRiseTime, double dModulationSweepHoldTime, double dModulationSweepReturnTime, double dModulationPeriod, double[] vectdSamplesBinary,
            double dStartSweepFrequency, double dStopSweepFrequency)
        {
            int j = 0;
            double YTemp = 0;

            int rise = (int)(uiSamples * dModulationSweepRiseTime / dModulationPeriod);
            int hold = (int)(uiSamples * dModulationSweepHoldTime / dModulationPeriod);
            int ret = (int)((uiSamples) * dModulationSweepReturnTime / dModulationPeriod);

            if (strTypeShape == "Linear")
            {
                if (dStartSweepFrequency < dStopSweepFrequency)
                {
                    YTemp = 0;

                    for (int i = j; i < uiSamples; i++)
                    {
                        if (i < rise)
                        {
                            YTemp += dCarrierAmplitude * 2 / (rise);
                        }
                        else if (rise < i && i < (rise + hold))
                        {
                            YTemp = dCarrierAmplitude * 2;
                        }
                        else if ((rise + hold) < i && i < (rise + hold + ret))
                        {
                            YTemp -= dCarrierAmplitude * 2 / (ret);
                        }

                        listdValues[i] = YTemp;
                    }
                }
                else if (dStartSweepFrequency > dStopSweepFrequency)
                {
                    // A falling linear sweep is the same envelope upside down: from 2 A down to 0
                    // over the rise, 0 during the hold, back up over the return.
                    YTemp = dCarrierAmplitude * 2;

                    for (int i = j; i < uiSamples; i++)
                    {
                        if (i < rise)
                        {
                            YTemp -= dCarrierAmplitude * 2 / (rise);
                        }
                        else if (rise < i && i < (rise + hold))
                        {
                            YTemp = 0;
                        }
                        else if ((rise + hold) < i && i < (rise + hold + ret))
                        {
                            YTemp += dCarrierAmplitude * 2 / (ret);
                        }

                        listdValues[i] = YTemp;
                    }
                }
            }
            else if (strTypeShape == "Logarithm")
            {
                if (dStartSweepFrequency < dStopSweepFrequency)
                {
                    // rise
                    if (rise != 0)
                    {
                        // The rising log curve fills indices 0 to rise - 1; its step d is the
                        // whole list's Count over rise, so n runs from 1 to about Count whatever
                        // rise is.
                        GenerateLogarithm(listdValues, (uint)(rise), dCarrierAmplitude, 0, 0, 0);
                    }

                    // hold
                    if (hold != 0)
                    {
                        // The hold repeats the last rising value; with no rise it repeats index 0.
                        int firstPoint = rise;

                        if (firstPoint == 0)
                        {
                            firstPoint = 1;
                        }

                        for (int i = rise; i < rise + hold; i++)
                        {
                            listdValues[i] = listdValues[firstPoint - 1];
                        }
                    }

                    // ret
                    if (ret != 0)
                    {
                        // The return is the same log curve reversed from rise + hold and capped by
                        // the hold level, so it can only descend.
                        GenerateLogarithm(listdValues, (uint)(ret), dCarrierAmplitude, 0, rise + hold, 1);
                    }
                }
                else if (dStartSweepFrequency > dStopSweepFrequency)
                {
                    // rise
                    if (rise != 0)
                    {
                        // A falling sweep uses the inverse curve for the rise, holds 0, then uses
                        // the reversed inverse curve for the return, which climbs back.
                        GenerateLogarithmInverse(listdValues, (uint)(rise), dCarrierAmplitude, 0, 0, 0);
                    }

                    // hold
                    if (hold != 0)
                    {
                        for (int i = rise; i < rise + hold; i++)
                        {
                            listdValues[i] = 0;
                        }
                    }

                    // ret
                    if (ret != 0)
                    {
                        GenerateLogarithmInverse(listdValues, (uint)(ret), dCarrierAmplitude, 0, rise + hold, 1);
                    }
                }
            }
            else if (strTypeShape == "UpStairs")
            {
                if (dStartSweepFrequency < dStopSweepFrequency)
                {
                    // rise
                    if (rise != 0)
                    {
                        // Five levels are fixed here; the return uses the reversed staircase
                        // starting at rise + hold.
                        GenerateUpstairs(listdValues, (uint)rise, dCarrierAmplitude, 0, 5, 0, 0);
                    }

                    // hold
                    if (hold != 0)
                    {
                        int firstPoint = rise;

                        if (firstPoint == 0)
                        {
                            firstPoint = 1;
                        }

                        for (int i = rise; i < rise + hold; i++)
                        {
                            listdValues[i] = listdValues[firstPoint - 1];
                        }
                    }

                    // ret
                    if (ret != 0)
                    {
                        GenerateUpstairs(listdValues, (uint)(ret), dCarrierAmplitude, 0, 5, rise + hold, 1);
                    }
                }
                else if (dStartSweepFrequency > dStopSweepFrequency)
                {
                    // rise
                    if (rise != 0)
                    {
                        GenerateDownstairs(listdValues, (uint)rise, dCarrierAmplitude, 0, 5, 0, 0);
                    }

                    // hold
                    if (hold != 0)
                    {
                        int firstPoint = rise;

                        if (firstPoint == 0)
                        {
                            firstPoint = 1;
                        }

                        for (int i = rise; i < rise + hold; i++)
                        {
                            listdValues[i] = listdValues[firstPoint - 1];
                        }
                    }

                    // ret
                    if (ret != 0)
                    {
                        // As in GenerateDownstairs, the return's steps fall where the absolute
                        // index is a multiple of ret / 5, not counted from rise + hold, before the
                        // values are reversed.
                        GenerateDownstairs(listdValues, (uint)(ret), dCarrierAmplitude, 0, 5, rise + hold, 1);
                    }
                }
            }
            else if (strTypeShape == "UserDefined")
            {
                // User-defined data is copied unscaled from the first uiSamples elements of
                // vectdSamplesBinary.
                for (int i = j; i < uiSamples; i++)
                {
                    listdValues[i] = vectdSamplesBinary[i];
                }
            }
        }

        /// <summary>
        /// Amplitude modulation from two precomputed tables: each output sample reads the carrier
        /// and the modulation at positions from their own phase counters, stepping 16 and 1 table
        /// positions per sample, swapped when the modulation frequency is the higher. The two
        /// frequencies only decide which counter gets the faster step.
        /// </summary>
        public static void DDSGeneratorAM(uint uiSamples, IList<double> listdValuesCarrier, IList<double> listdValuesModulation, IList<double> listdValuesResult,
            double dFreqCarrier, double dFreqModul, double dPhase, double dModulationDepth, double dOffset)
        {
            // Phase as a sample offset: output from this index on is written first, and the
            // counters carry on into indices 0 to iVOffset - 1. With 1000 samples and 90 degrees
            // it is 250; 360 degrees gives 1000, so the second loop writes everything in plain
            // order.
            int iVOffset = (int)((uiSamples * dPhase) / 360);

            uint Points = uiSamples;
            // Counters start at the modulus itself, so the first step lands on position M / 16384:
            // the first sample reads table index 16 for the fast counter and 1 for the slow one,
            // not 0.
            ulong ui64Counter = (ulong)(Points - 1) << 14;
            ulong ui64Counter_2 = (ulong)(Points - 1) << 14;
            uint ui32M = 262144;
            uint ui32Mmod = 16384;

            double dAMDivider = 2.2; // AM Dvider

            if (dFreqModul > dFreqCarrier)
            {
                ui32M = 16384;
                ui32Mmod = 262144;
            }

            for (int i = iVOffset; i < uiSamples; i++)
            {
                int iRealValue = 0;

                iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32M, Points);
                double dVValue = listdValuesCarrier[iRealValue];

                iRealValue = ReturnIndexByFrequency(ref ui64Counter_2, ui32Mmod, Points);
                double dVValueModul = listdValuesModulation[iRealValue];

                // The caller builds the modulating wave with the depth as its amplitude (80 %
                // gives -0.8..0.8), so the depth reaches the result through (1 + m), here 0.2..1.8;
                // dModulationDepth, the same depth in percent, is not applied a second time. The
                // fixed divider of 2.2 keeps the product a little under the carrier's own span.
                listdValuesResult[i] = (dVValue) * (1 + dVValueModul) / dAMDivider + dOffset;
            }

            // Same computation for the head of the buffer, with both counters carrying on from the
            // tail.
            for (int i = 0; i < iVOffset; i++)
            {
                int iRealValue = 0;

                iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32M, Points);
                double dVValue = listdValuesCarrier[iRealValue];

                iRealValue = ReturnIndexByFrequency(ref ui64Counter_2, ui32Mmod, Points);
                double dVValueModul = listdValuesModulation[iRealValue];

                listdValuesResult[i] = (dVValue) * (1 + dVValueModul) / dAMDivider + dOffset;
            }
        }

        /// <summary>
        /// Adds the modulation table to the carrier table sample by sample. Each result[i] depends
        /// only on index i, so splitting the loop at the phase offset changes only the order of
        /// writing, not the values.
        /// </summary>
        public static void NoiseGenerator(uint uiSamples, IList<double> listdValuesCarrier, IList<double> listdValuesModulation, IList<double> listdValuesResult,
            double dFreqCarrier, double dFreqModul, double dPhase, double dModulationDepth)
        {
            int offset = (int)((uiSamples * dPhase) / 360);
            for (int i = offset; i < uiSamples; i++)
            {
                int realValue = i;
                double fValueVal = listdValuesCarrier[realValue];
                double fValueModul = listdValuesModulation[realValue];
                listdValuesResult[i] = (fValueVal) + (fValueModul);
            }

            for (int i = 0; i < offset; i++)
            {
                int realValue = i;
                double fValueVal = listdValuesCarrier[realValue];
                double fValueModul = listdValuesModulation[realValue];
                listdValuesResult[i] = (fValueVal) + (fValueModul);
            }
        }

        /// <summary>
        /// Phase-accumulator step: the counter holds a table position in fixed point with 14
        /// fractional bits, so an increment of 16384 advances one sample per call and 262144
        /// advances sixteen. The counter itself is kept modulo Points - 1 table positions, so it
        /// never wraps and the last table entry is never returned.
        /// </summary>
        private static int ReturnIndexByFrequency(ref ulong ui64Counter, uint ui32M, uint uiPoints)
        {
            // uiPoints must be at least 2, or the modulus is 0 and % throws DivideByZeroException.
            // Example with 1000 points: the modulus is 999 << 14 = 16367616, and a counter at the
            // modulus plus 262144 becomes 262144, table index 16.
            ui64Counter = (ui64Counter + ui32M) % ((ulong)(uiPoints - 1) << 14);

            // Shifting out the 14 fractional bits truncates to a whole table index.
            uint ui32Offset = (uint)(ui64Counter >> 14);

            int iRealValue = 0;
            // After the modulo the offset is already below uiPoints - 1, so the remainder is the
            // offset itself.
            System.Math.DivRem((int)ui32Offset, (int)uiPoints - 1, out iRealValue);

            return iRealValue;
        }

        /// <summary>
        /// Frequency modulation: with a nonzero dFMDeviation the counter's step per sample is (1 +
        /// modulation) times 2^19, i.e. 32 table positions at modulation 0, 64 at 1 and 0 at -1. A
        /// zero deviation copies the carrier index for index; only zero versus nonzero matters.
        /// </summary>
        public static void DDSGeneratorFM(uint uiSamples, IList<double> listdValuesCarrier, IList<double> listdValuesModulation, IList<double> listdValuesResult,
            double dFreqCarrier, double dFreqModul, double dPhase, double dFMDeviation)
        {
            int offset = (int)((uiSamples * dPhase) / 360);

            uint Points = uiSamples;
            ulong ui64Counter = (ulong)(Points - 1) << 14;
            uint ui32Mmod = 262144;

            int modBit = 19;

            for (int i = offset; i < uiSamples; i++)
            {
                int iRealValue = 0;

                if (dFMDeviation != 0)
                {
                    // The step follows the modulation at output index i; the head loop below reads
                    // modulation indices 0 to offset - 1 while the counter carries on from the
                    // tail.
                    ui32Mmod = (uint)((1 + listdValuesModulation[i]) * Math.Pow(2, modBit));
                    iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32Mmod, Points);
                }
                else
                {
                    iRealValue = i;
                }

                listdValuesResult[i] = listdValuesCarrier[iRealValue];
            }

            for (int i = 0; i < offset; i++)
            {
                int iRealValue = 0;

                if (dFMDeviation != 0)
                {
                    ui32Mmod = (uint)((1 + listdValuesModulation[i]) * Math.Pow(2, modBit));
                    iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32Mmod, Points);
                }
                else
                {
                    iRealValue = i;
                }

                listdValuesResult[i] = listdValuesCarrier[iRealValue];
            }
        }

        /// <summary>
        /// Phase modulation: the counter's step is 262144 (16 table positions) plus the truncated
        /// sum of 1, the modulation's first difference times 10^9 and dOut, in 1/16384 positions.
        /// dPMDeviation 90 gives dOut 250000, about 15.3 extra positions per sample. A zero
        /// deviation copies the carrier by index.
        /// </summary>
        public static void DDSGeneratorPM(uint uiSamples, IList<double> listdValuesCarrier, IList<double> listdValuesModulation, IList<double> listdValuesResult,
            double dFreqCarrier, double dFreqModul, double dPhase, double dPMDeviation)
        {
            // A full 360 degrees maps back to 0.
            int offset = (int)((uiSamples * dPhase) / 360) % (int)uiSamples;

            uint Points = uiSamples;
            ulong ui64Counter = (ulong)(Points - 1) << 14;
            uint ui32Mmod = 262144;

            int modBit = 9;

            double dOut = dPMDeviation * Math.Pow(10, 6) / 360;

            // The difference reads index i + 1, so this loop stops one short of the end and the
            // last sample is set separately.
            for (int i = offset; i < uiSamples - 1; i++)
            {
                int iRealValue = 0;
                double getDividerOutParameters = listdValuesModulation[i + 1] * Math.Pow(10, modBit) - listdValuesModulation[i] * Math.Pow(10, modBit);

                if (dPMDeviation != 0)
                {
                    ui32Mmod = (uint)(0x40000) + (uint)((1 + getDividerOutParameters + dOut));

                    iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32Mmod, Points);
                }
                else
                {
                    iRealValue = i;
                }

                listdValuesResult[i] = listdValuesCarrier[iRealValue];
            }

            // The last output takes the carrier's second-to-last entry directly, since no
            // difference exists past the end; this needs uiSamples of at least 2.
            listdValuesResult[(int)uiSamples - 1] = listdValuesCarrier[(int)uiSamples - 2];

            for (int i = 0; i < offset; i++)
            {
                int iRealValue = 0;
                double getDividerOutParameters = listdValuesModulation[i + 1] * Math.Pow(10, modBit) - listdValuesModulation[i] * Math.Pow(10, modBit);

                if (dPMDeviation != 0)
                {
                    ui32Mmod = (uint)(0x40000) + (uint)((1 + getDividerOutParameters + dOut));

                    iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32Mmod, Points);
                }
                else
                {
                    iRealValue = i;
                }

                listdValuesResult[i] = listdValuesCarrier[iRealValue];
            }
        }

        /// <summary>
        /// Frequency-shift keying: modulation value 1 sets a step of 16 table positions per sample,
        /// 0 sets 8, and any other value keeps the previous step, which starts at 16. A zero hop
        /// frequency copies the carrier by index; only zero versus nonzero matters.
        /// </summary>
        public static void DDSGeneratorFSK(uint uiSamples, IList<double> listdValuesCarrier, IList<double> listdValuesModulation, IList<double> listdValuesResult,
            double dFreqCarrier, double dFreqModul, double dModulationFSKHopFrequency, double dPhase)
        {
            int offset = (int)((uiSamples * dPhase) / 360);

            uint Points = uiSamples;
            ulong ui64Counter = (ulong)(Points - 1) << 14;
            uint ui32M = 262144;

            for (int i = offset; i < uiSamples; i++)
            {
                int iRealValue = 0;

                if (dModulationFSKHopFrequency != 0)
                {
                    if (listdValuesModulation[i] == 1)
                    {
                        ui32M = 262144;
                    }
                    else if (listdValuesModulation[i] == 0)
                    {
                        ui32M = 131072;
                    }

                    iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32M, Points);
                }
                else
                {
                    iRealValue = i;
                }

                listdValuesResult[i] = listdValuesCarrier[iRealValue];
            }

            for (int i = 0; i < offset; i++)
            {
                int iRealValue = 0;

                if (dModulationFSKHopFrequency != 0)
                {
                    if (listdValuesModulation[i] == 1)
                    {
                        ui32M = 262144;
                    }
                    else if (listdValuesModulation[i] == 0)
                    {
                        ui32M = 131072;
                    }

                    iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32M, Points);
                }
                else
                {
                    iRealValue = i;
                }

                listdValuesResult[i] = listdValuesCarrier[iRealValue];
            }
        }

        /// <summary>
        /// Phase-shift keying by index shifting: off100 is the keying phase in samples, e.g. 180
        /// degrees of 1000 samples is 500, so a 1 at index 700 reads carrier index 200. Modulation
        /// values other than 0 and 1 leave that result sample unwritten. Every result[i] depends
        /// only on i, so the dPhase split only changes the write order.
        /// </summary>
        public static void DDSGeneratorPSK(uint uiSamples, IList<double> listdValuesCarrier, IList<double> listdValuesModulation, IList<double> listdValuesResult,
            double dFreqCarrier, double dFreqModul, double dPhase, double dPSKPhase)
        {
            int offset = (int)((uiSamples * dPhase) / 360);
            int off100 = (int)((uiSamples * dPSKPhase) / 360);

            for (int i = offset; i < uiSamples; i++)
            {
                if (dPSKPhase != 0)
                {
                    if (listdValuesModulation[i] == 1)
                    {
                        // Bit 1 reads the carrier shifted by the jump offset, wrapping at the end,
                        // so every 1-run stays aligned with i.
                        listdValuesResult[i] = listdValuesCarrier[(i + off100) % (int)uiSamples];
                    }
                    else if (listdValuesModulation[i] == 0)
                    {
                        listdValuesResult[i] = listdValuesCarrier[i];
                    }
                }
                else if (dPSKPhase == 0)
                {
                    listdValuesResult[i] = listdValuesCarrier[i];
                }
            }

            for (int i = 0; i < offset; i++)
            {
                if (dPSKPhase != 0)
                {
                    if (listdValuesModulation[i] == 1)
                    {
                        listdValuesResult[i] = listdValuesCarrier[(i + off100) % (int)uiSamples];
                    }
                    else if (listdValuesModulation[i] == 0)
                    {
                        listdValuesResult[i] = listdValuesCarrier[i];
                    }
                }
                else if (dPSKPhase == 0)
                {
                    listdValuesResult[i] = listdValuesCarrier[i];
                }
            }
        }

        /// <summary>
        /// Rescales a loaded sample array to span -|A|/2 to +|A|/2 around dOffset and lays it into
        /// uiCycles cycles. A null array writes nothing and returns false; otherwise it returns
        /// true. Example: amplitude 2 and offset 1 map the source minimum to 0 and maximum to 2. A
        /// constant source makes max - min zero and every value NaN.
        /// </summary>
        public static bool ReadFromFile(IList<double> listdValues, double[] vectdSamplesBinary,
        uint uiSamples, double dAmplitude, double dOffset, uint uiCycles, double dPhase)
        {
            bool bIsRead = true;

            double dMax = Double.MinValue;
            double dMin = Double.MaxValue;

            // Phase as an offset inside one cycle; uiCycles 0 would throw on the integer division.
            int iVOffset = (int)((uiSamples / uiCycles) * dPhase / 360);
            int i = 0;

            if (vectdSamplesBinary != null)
            {
                // Extremes come from the whole source array; passing null for the trace list means
                // no points are collected.
                LoadPointsAndSearchMaxMin(null, vectdSamplesBinary, (uint)(vectdSamplesBinary.Length), ref dMax, ref dMin);

                for (int numbCycles = 0; numbCycles < uiCycles; numbCycles++)
                {
                    int iStep_I = numbCycles * (int)(uiSamples / uiCycles);
                    int iStep_I2 = 0;
                    // Whole-number stride through the source: 400 source points and 100 samples
                    // per cycle give 4. A source shorter than one cycle gives 0, so every sample
                    // of the cycle repeats source element 0.
                    int v = (int)(vectdSamplesBinary.Length / (uiSamples / uiCycles));

                    // Writes stay inside the destination; a longer source is stepped through by
                    // the whole-number stride.
                    for (i = iStep_I + iVOffset; (i < (uiSamples / uiCycles) + iStep_I) && (i < listdValues.Count) && (iStep_I2 < vectdSamplesBinary.Length); i++)
                    {
                        double dValue = (((System.Math.Abs(dAmplitude) / 2) - (-System.Math.Abs(dAmplitude / 2))) * (vectdSamplesBinary[iStep_I2] - dMin) / (dMax - dMin)) + (-System.Math.Abs(dAmplitude / 2));
                        listdValues[i] = (double)(dValue + dOffset);
                        iStep_I2 += v;
                    }

                    // The rest of the source fills the cycle's first iVOffset samples. With stride
                    // 4 and 90 degrees (offset 25), elements 0 to 296 land at 25 to 99 and 300 to
                    // 396 at 0 to 24; each cycle restarts at source element 0.
                    for (i = iStep_I; (i < iVOffset + iStep_I) && (i < listdValues.Count) && (iStep_I2 < vectdSamplesBinary.Length); i++)
                    {
                        double dValue = (((System.Math.Abs(dAmplitude) / 2) - (-System.Math.Abs(dAmplitude / 2))) * (vectdSamplesBinary[iStep_I2] - dMin) / (dMax - dMin)) + (-System.Math.Abs(dAmplitude / 2));
                        listdValues[i] = (double)(dValue + dOffset);
                        iStep_I2 += v;
                    }
                }
            }
            else
            {
                bIsRead = false;
            }

            return bIsRead;
        }

        /// <summary>
        /// Scans the first uiSamples values for the largest and smallest, appending each as an
        /// (index, value) point to listPointTrace when one is given. NaN values fail both
        /// comparisons and are skipped. With uiSamples 0, dMax comes back as Double.MinValue and
        /// dMin as Double.MaxValue.
        /// </summary>
        public static void LoadPointsAndSearchMaxMin(List<Point> listPointTrace, IList<double> listdValue, uint uiSamples, ref double dMax, ref double dMin)
        {
            double dMaxValue = Double.MinValue;
            double dMinValue = Double.MaxValue;

            for (int x = 0; x < uiSamples; x++)
            {
                double dY = (double)listdValue[x];

                if (listPointTrace != null)
                {
                    listPointTrace.Add(new Point(x, dY));
                }

                if (dY > dMaxValue)
                {
                    dMaxValue = dY;
                }

                if (dY < dMinValue)
                {
                    dMinValue = dY;
                }
            }

            dMax = dMaxValue;
            dMin = dMinValue;
        }

        /// <summary>
        /// Frequency sweep: a calibration pass picks how far a gain dOut2 moves, then each output
        /// sample steps the phase counter by a rise-table value times 2^17 times dOut2 and reads
        /// the carrier. The rise walks the rise table forward, the hold keeps the last step and the
        /// return walks it back. Start and stop frequencies only set the direction; equal values
        /// write nothing.
        /// </summary>
        public static void DDSGeneratorSweep(uint uiSamples, IList<double> listdValuesCarrier, IList<double> listdValuesRise, IList<double> listdValuesFall, IList<double> listdValuesResult,
            ref double dMax, ref double dMin,
            double dModulationSweepRiseTime, double dModulationSweepHoldTime, double dModulationSweepReturnTime, double dModulationPeriod, double dStartSweepFrequency, double dStopSweepFrequency)
        {
            uint Points = uiSamples;
            ulong ui64Counter = (ulong)(Points - 1) << 14;
            uint ui32M = 262144;

            int rise = (int)(uiSamples * dModulationSweepRiseTime / dModulationPeriod);
            int hold = (int)(uiSamples * dModulationSweepHoldTime / dModulationPeriod);
            int ret = (int)(uiSamples * dModulationSweepReturnTime / dModulationPeriod);

            double dLineX = 1;

            if (rise != 0)
            {
                // Maps output index to rise-table index: a 500-entry table and rise 250 give 2, so
                // sample i reads entry 2i.
                dLineX = (double)listdValuesRise.Count / rise;
            }

            int iChangerDouble = 0;
            double dOut = 1;
            double dOut2 = 1;

            int gerOut = rise;
            int posOut = rise + hold;

            // 2^17 is 131072, i.e. 8 table positions per sample when table value times gain is 1.
            int nGain = 17;
            double outValance = 3;
            uint ui32MOut = ui32M;

            int i;

            if (dStartSweepFrequency < dStopSweepFrequency)
            {
                dOut2 = 1;

                int extent = 128000;

                // Calibration: the gain grows from 1 by 3 / rise per sample until the step first
                // exceeds 128000, about 7.8 positions, on a nonzero value; the gain gained so far
                // becomes outValance and that step is kept in ui32MOut. If no sample qualifies,
                // outValance stays 3.
                for (i = 0; i < gerOut; i++)
                {
                    dOut2 += (3.0 / gerOut);
                    ui32M = (uint)(listdValuesRise[(int)(i * dLineX)] * Math.Pow(2, nGain) * dOut2);

                    if (ui32M > extent && listdValuesRise[(int)(i * dLineX)] != 0 && (!double.IsNaN(listdValuesRise[(int)(i * dLineX)])))
                    {
                        outValance = dOut2 - 1;
                        ui32MOut = ui32M;
                        break;
                    }
                }

                dOut2 = 1;

                for (i = 0; i < uiSamples; i++)
                {
                    // Rise: the gain climbs from 1 by outValance over the rise, and a step below
                    // 128000 is replaced by the last one that was not, so during rise and return
                    // the step stays at or above that threshold.
                    if (i < gerOut && rise != 0) // rise
                    {
                        dOut2 += (outValance / gerOut);

                        ui32M = (uint)(listdValuesRise[(int)(i * dLineX)] * Math.Pow(2, nGain) * dOut2);

                        if (ui32M < extent)
                        {
                            ui32M = ui32MOut;
                        }
                        else
                        {
                            ui32MOut = ui32M;
                        }

                        // Remembers the table index reached, where the return starts reading back.
                        iChangerDouble = (int)(i * dLineX);
                    }
                    else if (gerOut <= i && i < posOut && hold != 0) // hold
                    {
                        // The hold leaves the step unchanged and sets the return's read-back
                        // stride to table length over ret; without a hold the stride stays 1.
                        if (ret != 0)
                        {
                            dOut = (double)listdValuesRise.Count / ret;
                        }
                    }
                    else if (posOut <= i && i < uiSamples && ret != 0) // ret
                    {
                        // Return runs from rise + hold to the buffer end: the gain drops by
                        // outValance over ret samples while the table is read backwards by
                        // (int)dOut entries, and an index outside the table keeps the previous
                        // step.
                        dOut2 -= (outValance / ret);

                        if (iChangerDouble >= 0 && iChangerDouble < listdValuesRise.Count)
                        {
                            ui32M = (uint)(listdValuesRise[iChangerDouble] * Math.Pow(2, nGain) * dOut2);
                        }

                        if (ui32M < extent)
                        {
                            ui32M = ui32MOut;
                        }
                        else
                        {
                            ui32MOut = ui32M;
                        }

                        iChangerDouble -= (int)dOut;
                    }

                    int iRealValue = 0;
                    // The counter advances on every sample, hold included, so the hold plays the
                    // carrier at the last step.
                    iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32M, Points);
                    listdValuesResult[i] = listdValuesCarrier[iRealValue];
                }
            }
            else if (dStartSweepFrequency > dStopSweepFrequency)
            {
                // Falling sweep: the gain starts at 4 and calibration lowers it by 3 / rise until
                // the step first drops below 128000 on a nonzero value; the drop so far becomes
                // outValance, and ui32MOut stays 262144.
                dOut2 = 4;

                int extentEnd = 128000;

                for (i = 0; i < gerOut; i++) // search delta
                {
                    dOut2 -= (3.0 / gerOut);
                    ui32M = (uint)(listdValuesRise[(int)(i * dLineX)] * Math.Pow(2, nGain) * dOut2);

                    if (ui32M < extentEnd && listdValuesRise[(int)(i * dLineX)] != 0 && (!double.IsNaN(listdValuesRise[(int)(i * dLineX)])))
                    {
                        outValance = 4 - dOut2;
                        break;
                    }
                }

                dOut2 = 4;

                for (i = 0; i < uiSamples; i++)
                {
                    if (i < gerOut && rise != 0) // rise
                    {
                        // The gain falls from 4 by outValance over the rise; steps under 128000
                        // are replaced by the last step at or above it, 262144 at first.
                        dOut2 -= (outValance / gerOut);

                        ui32M = (uint)(listdValuesRise[(int)(i * dLineX)] * Math.Pow(2, nGain) * dOut2);

                        if (ui32M < extentEnd)
                        {
                            ui32M = ui32MOut;
                        }
                        else
                        {
                            ui32MOut = ui32M;
                        }

                        iChangerDouble = (int)(i * dLineX);
                    }
                    else if (gerOut <= i && i < posOut && hold != 0) // hold
                    {
                        if (ret != 0)
                        {
                            dOut = (double)listdValuesRise.Count / ret;
                        }
                    }
                    else if (posOut <= i && i < uiSamples && ret != 0) // ret
                    {
                        // The return mirrors the rising case: the gain climbs back toward 4 while
                        // the table is read backwards.
                        dOut2 += (outValance / ret);

                        if (iChangerDouble >= 0 && iChangerDouble < listdValuesRise.Count)
                        {
                            ui32M = (uint)(listdValuesRise[iChangerDouble] * Math.Pow(2, nGain) * dOut2);
                        }

                        if (ui32M < extentEnd)
                        {
                            ui32M = ui32MOut;
                        }
                        else
                        {
                            ui32MOut = ui32M;
                        }

                        iChangerDouble -= (int)dOut;
                    }

                    int iRealValue = 0;
                    iRealValue = ReturnIndexByFrequency(ref ui64Counter, ui32M, Points);
                    listdValuesResult[i] = listdValuesCarrier[iRealValue];
                }
            }
        }

        /// <summary>
        /// Pulse-width modulation at ten periods per buffer: each period's high time follows the
        /// carrier value at the start of the next period, scaled between dDutyCycles - dDeviation
        /// and dDutyCycles + dDeviation. Output is the offset plus or minus the carrier amplitude.
        /// uiSamples below 10 makes the period 0, and the integer division throws.
        /// </summary>
        public static void DDSGeneratorPWM(uint uiSamples, IList<double> listdValuesCarrier, IList<double> listdValuesResult,
            double dCarrierAmplitude, double dOffset, double dDutyCycles, double dDeviation,
            ref double dMax, ref double dMin)
        {
            int chCorr = 10;
            int i = 10;
            int freqDivider = (int)(uiSamples / i);

            for (int T = 0; T < uiSamples; T++)
            {
                // The carrier index is the first sample of the next period; when it lies past the
                // table, the previous period's width is reused, and before any period it is 10.
                if (((freqDivider * ((T / freqDivider) + 1))) <= listdValuesCarrier.Count - 1) // check range
                {
                    // The carrier value is mapped linearly from dMin..dMax to 0..2 times the
                    // deviation, truncated, plus the truncated duty minus deviation; duty 50 and
                    // deviation 10 give 40 to 60.
                    int exm1 = (int)((listdValuesCarrier[(freqDivider * ((T / freqDivider) + 1))] - dMin) * (dDeviation * 2) / (dMax - dMin)) + (int)(dDutyCycles - dDeviation);
                    chCorr = exm1;
                }

                int modForFreq = (int)(dDeviation + dDutyCycles);

                if (modForFreq == 0)
                {
                    modForFreq = 1;
                }

                // Samples per width unit: the period over the truncated duty + deviation,
                // truncated again. Example: 1000 samples (period 100), duty 50 and deviation 10
                // give 100 / 60 = 1, so a width of 40 to 60 makes positions 0 to 40 through 0 to
                // 60 of each period high.
                int frequency = freqDivider / (modForFreq);

                // The position inside the period is T modulo the period; the comparison is
                // inclusive, so a width of 0 still makes the first sample of a period high.
                if (T - (freqDivider * (T / freqDivider)) <= (frequency * chCorr))
                {
                    listdValuesResult[T] = dCarrierAmplitude + dOffset;
                }
                else
                {
                    listdValuesResult[T] = -dCarrierAmplitude + dOffset;
                }
            }
        }
    }
}
