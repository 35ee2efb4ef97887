/*
 * Loads a text file of numeric samples into the function generator and builds the lookup tables
 * that map two-character codes and enum values to settings and display labels. ArbitraryFileParse
 * reads the file and splits it into lines. It parses one number per line using the current culture
 * and passes the array to the hardware interface as a carrier waveform, a modulation waveform or a
 * sweep profile. On success it records the file name and the sample buffer in the selected
 * channel's model. CreateDictionary only fills the shared dictionary fields, and each failure in
 * the loader is reported through a modal message box instead of being thrown.
 */
namespace AFGTouchUI
{
    public partial class MainForm
    {
        /// <summary>
        /// Returns RETURN_OK only when every line parsed and the matching hardware setter returned
        /// RETURN_OK. Every other path shows a dialog, except an empty file name, and returns
        /// RETURN_NOT_OK. The channel used throughout is m_eChannel, whose integer value indexes
        /// objFGDevice.ListFGChannel.
        /// </summary>
        private MelleVex.RETURN_CODE_E ArbitraryFileParse(string strFileName, MelleVex.FILE_TYPE_E eFileType)
        {
            // The result starts as failure, and only the three success branches overwrite it, so
            // any early exit or caught exception leaves RETURN_NOT_OK.
            MelleVex.RETURN_CODE_E eReturn = MelleVex.RETURN_CODE_E.RETURN_NOT_OK;
            // A fixed 16384-element buffer is created before any check. After a successful load it
            // is passed to the hardware interface's sample getter and then stored in the channel
            // model, whatever the number of lines in the file.
            var aSamples = new double[16384];
            // An empty file name skips everything, with no message, and the method returns
            // RETURN_NOT_OK.
            if (strFileName.Length > 0)
            {
                // A missing file is reported by the else branch at the end of the method, and
                // nothing else is touched.
                if (System.IO.File.Exists(strFileName))
                {
                    // The try wraps reading, splitting, parsing and the hardware calls, so an I/O
                    // error or an exception from the hardware interface ends in the generic
                    // parse-error dialog below.
                    try
                    {
                        string strText;
                        // The using block disposes the reader, and so closes the file, before
                        // parsing starts. The whole file is held in memory as one string.
                        using (var reader = new System.IO.StreamReader(strFileName))
                            strText = reader.ReadToEnd();
                        var astrLine = new[] { "\r\n", "\n", "\r" };
                        // The split takes "\r\n", "\n" and "\r" endings, as the import panel's
                        // reader does, and RemoveEmptyEntries drops blank lines, including a
                        // trailing line break. A line holding only spaces is not empty, so it is
                        // kept and reported as a parse error.
                        string[] strLines = strText.Split(astrLine, System.StringSplitOptions.RemoveEmptyEntries);
                        // The else further down belongs to the inner Length check. A file that is
                        // empty or holds only line breaks splits into zero entries and gets the
                        // "not sufficient" message.
                        if (strLines != null) if (strLines.Length > 0)
                        {
                            // The file type picks one of three branches that share the same parse
                            // loop but call different hardware setters and fill different model
                            // fields. Any other type value is reported as a wrong file type.
                            if (eFileType == MelleVex.FILE_TYPE_E.ARB_CARRIER)
                            {
                                // One sample per non-empty line. Both the array size and the count
                                // passed to the hardware come from the line count, so they always
                                // agree.
                                uint unSamples = (uint)strLines.Length;
                                var adSamples = new double[unSamples];
                                bool bParseCorrect = true;
                                for (int nPos = 0; nPos < strLines.Length; nPos++)
                                {
                                    // Both separators are accepted by rewriting the line to the
                                    // culture's own. With a "," culture, "0.25" becomes "0,25",
                                    // and with a "." culture, "0,25" becomes "0.25". A culture
                                    // using any other separator gets no rewrite.
                                    if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                                    {
                                        if (strLines[nPos].Contains("."))
                                            strLines[nPos] = strLines[nPos].Replace(".", ",");
                                    }
                                    else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                                    {
                                        if (strLines[nPos].Contains(","))
                                            strLines[nPos] = strLines[nPos].Replace(",", ".");
                                    }
                                    // NumberStyles.Any also allows leading and trailing spaces, a
                                    // sign, exponents such as "1e-3", and group and currency
                                    // symbols of the current culture. The parsed value is written
                                    // straight into adSamples at the same index.
                                    if (!double.TryParse(strLines[nPos], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat, out adSamples[nPos]))
                                    {
                                        bParseCorrect = false;
                                        msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                        SetParameterMsgBox();
                                        msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                            "It is occurred an error during the parsing of the line " + (nPos + 1).ToString() + "!\r\n" +
                                            "Value = [" + strLines[nPos] + "]",
                                            CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                            CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                        msgBoxWPF.ShowDialog();
                                        break;
                                    }
                                }
                                // Nothing is sent to the hardware unless every line parsed, so a
                                // partly parsed array never reaches the device.
                                if (bParseCorrect)
                                {
                                    // The model is updated only after the hardware call succeeds:
                                    // the file name, then the buffer passed to
                                    // GetCarrierWaveformSamples, then the form's own file-name
                                    // field.
                                    if (MelleVex.clsHWInterface.SetCarrierWaveformArbitrary(m_eChannel, adSamples, unSamples) == MelleVex.RETURN_CODE_E.RETURN_OK)
                                    {
                                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.FileNameArbitrary = strFileName;
                                        // The 16384-element buffer is passed here and then stored
                                        // as SamplesArbitrary, so the model receives that buffer
                                        // rather than adSamples.
                                        MelleVex.clsHWInterface.GetCarrierWaveformSamples(m_eChannel, aSamples);
                                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.SamplesArbitrary = aSamples;
                                        // m_strFileArbitraryShape is set only on success, so after
                                        // a failed load it still names the last file that loaded.
                                        m_strFileArbitraryShape = strFileName;
                                        eReturn = MelleVex.RETURN_CODE_E.RETURN_OK;
                                    }
                                    else
                                    {
                                        // When the hardware rejects the samples, no model field is
                                        // changed and the result stays RETURN_NOT_OK.
                                        msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                        SetParameterMsgBox();
                                        msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                            "SetCarrierWaveformArbitrary Error!",
                                            CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                            CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                        msgBoxWPF.ShowDialog();
                                    }
                                }
                            }
                            else
                                if (eFileType == MelleVex.FILE_TYPE_E.ARB_MODULATION)
                                {
                                    // Modulation files are limited to 16384 lines, the size of the
                                    // sample buffer. For example, 16385 lines skips parsing
                                    // entirely and shows the "bigger than 16384" message.
                                    if (strLines.Length <= 16384)
                                    {
                                        uint unSamples = (uint)strLines.Length;
                                        var adSamples = new double[unSamples];
                                        bool bParseCorrect = true;
                                        // Uses the same separator rewrite and culture-aware parse
                                        // as the carrier loop above.
                                        for (int nPos = 0; nPos < strLines.Length; nPos++)
                                        {
                                            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                                            {
                                                if (strLines[nPos].Contains("."))
                                                    strLines[nPos] = strLines[nPos].Replace(".", ",");
                                            }
                                            else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                                            {
                                                if (strLines[nPos].Contains(","))
                                                    strLines[nPos] = strLines[nPos].Replace(",", ".");
                                            }
                                            if (!double.TryParse(strLines[nPos], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat, out adSamples[nPos]))
                                            {
                                                bParseCorrect = false;
                                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                                SetParameterMsgBox();
                                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                                    "It is occurred an error during the parsing of the line " + (nPos + 1).ToString() + "!\r\n" +
                                                    "Value = [" + strLines[nPos] + "]",
                                                    CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                                    CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                                msgBoxWPF.ShowDialog();
                                                break;
                                            }
                                        }
                                        // As with the carrier, the samples are sent only after the
                                        // whole file parsed, here through the modulation waveform
                                        // setter.
                                        if (bParseCorrect)
                                        {
                                            if (MelleVex.clsHWInterface.SetModulationWaveformArbitrary(m_eChannel, adSamples, unSamples) == MelleVex.RETURN_CODE_E.RETURN_OK)
                                            {
                                                // On success the modulation file name, the buffer
                                                // passed to GetModulationWaveformSamples and
                                                // m_strFileArbitraryModulation are stored for this
                                                // channel.
                                                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.ArbitraryModulFileName = strFileName;
                                                MelleVex.clsHWInterface.GetModulationWaveformSamples(m_eChannel, aSamples);
                                                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.SamplesModulArbitrary = aSamples;
                                                m_strFileArbitraryModulation = strFileName;
                                                eReturn = MelleVex.RETURN_CODE_E.RETURN_OK;
                                            }
                                            else
                                            {
                                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                                SetParameterMsgBox();
                                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                                    "SetModulationWaveformArbitrary Error!",
                                                    CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                                    CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                                msgBoxWPF.ShowDialog();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This branch is reached only when the line count exceeds
                                        // 16384. Nothing is parsed or sent.
                                        msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                        SetParameterMsgBox();
                                        msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                                "The waveform samples number is bigger than 16384!",
                                                CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                                CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                        msgBoxWPF.ShowDialog();
                                    }
                                }
                                else
                                    if (eFileType == MelleVex.FILE_TYPE_E.ARB_SWEEP)
                                    {
                                        // Sweep profiles have the same 16384-line limit as
                                        // modulation waveforms.
                                        if (strLines.Length <= 16384)
                                        {
                                            uint unSamples = (uint)strLines.Length;
                                            var adSamples = new double[unSamples];
                                            bool bParseCorrect = true;
                                            // The loop is bounded by unSamples, which was taken
                                            // from strLines.Length, so it covers the same indices
                                            // as the other two loops.
                                            for (int nPos = 0; nPos < unSamples; nPos++)
                                            {
                                                if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                                                {
                                                    if (strLines[nPos].Contains("."))
                                                        strLines[nPos] = strLines[nPos].Replace(".", ",");
                                                }
                                                else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                                                {
                                                    if (strLines[nPos].Contains(","))
                                                        strLines[nPos] = strLines[nPos].Replace(",", ".");
                                                }
                                                if (!double.TryParse(strLines[nPos], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat, out adSamples[nPos]))
                                                {
                                                    bParseCorrect = false;
                                                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                                    SetParameterMsgBox();
                                                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                                        "It is occurred an error during the parsing of the line " + (nPos + 1).ToString() + "!\r\n" +
                                                        "Value = [" + strLines[nPos] + "]",
                                                        CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                                        CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                                    msgBoxWPF.ShowDialog();
                                                    break;
                                                }
                                            }
                                            if (bParseCorrect)
                                            {
                                                // The parsed values go to the user-defined sweep
                                                // profile setter. On success the sweep file name,
                                                // the buffer passed to GetSweepWaveformSamples and
                                                // m_strFileArbitrarySweepProfile are stored.
                                                if (MelleVex.clsHWInterface.SetModulationSweepUserDefinedProfile(m_eChannel, adSamples, unSamples) == MelleVex.RETURN_CODE_E.RETURN_OK)
                                                {
                                                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.ArbitrarySweepFileName = strFileName;
                                                    MelleVex.clsHWInterface.GetSweepWaveformSamples(m_eChannel, aSamples);
                                                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.SamplesSweepArbitrary = aSamples;
                                                    m_strFileArbitrarySweepProfile = strFileName;
                                                    eReturn = MelleVex.RETURN_CODE_E.RETURN_OK;
                                                }
                                                else
                                                {
                                                    // A failed setter leaves the sweep fields and
                                                    // m_strFileArbitrarySweepProfile unchanged.
                                                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                                    SetParameterMsgBox();
                                                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                                        "SetModulationSweepUserDefinedProfile Error!",
                                                        CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                                        CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                                    msgBoxWPF.ShowDialog();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                            SetParameterMsgBox();
                                            msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                                    "The waveform samples number is bigger than 16384!",
                                                    CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                                    CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                            msgBoxWPF.ShowDialog();
                                        }
                                    }
                                    else
                                    {
                                        // Any FILE_TYPE_E value other than ARB_CARRIER,
                                        // ARB_MODULATION or ARB_SWEEP ends here, after the file
                                        // has already been read and split.
                                        msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                        SetParameterMsgBox();
                                        msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                                "Wrong file type!",
                                                CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                                CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                                        msgBoxWPF.ShowDialog();
                                    }
                        }
                        else
                        {
                            msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                            SetParameterMsgBox();
                            msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                                    "The waveform samples number is not sufficient!",
                                    CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                                    CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                            msgBoxWPF.ShowDialog();
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any exception inside the try, whether from file access or a hardware
                        // call, is reported with one generic message and no exception details. The
                        // result stays RETURN_NOT_OK.
                        msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                        SetParameterMsgBox();
                        msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                            "It is occurred an error during the file parsing!\n\r",
                            CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                            CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                        msgBoxWPF.ShowDialog();
                    }
                }
                else
                {
                    // The dialogs offer OK and Cancel, but the choice is not read. Each dialog is
                    // modal and only informs the user.
                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR,
                        "The file\n\r" + strFileName + "\r\nnot exists!",
                        CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK,
                        CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                    msgBoxWPF.ShowDialog();
                }
            }
            // Each failure path has already shown its own dialog, except an empty file name, so
            // callers only need the return code to decide whether to go on.
            return eReturn;
        }

        /// <summary>
        /// Each call uses Dictionary.Add, which throws ArgumentException on a key that is already
        /// present. Calling this twice without clearing the dictionaries therefore fails at the
        /// first entry.
        /// </summary>
        public void CreateDictionary()
        {
            // Keys are strings, so lookups must use the exact two-character form, for example "03"
            // for Pulse; "3" would not be found. Within each leading digit, the second digit runs
            // 0 to 3 for waveform shapes.
            dictWaveformShape.Add("00", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE);
            dictWaveformShape.Add("01", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SQUARE);
            dictWaveformShape.Add("02", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_RAMP);
            dictWaveformShape.Add("03", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE);
            dictWaveformShape.Add("10", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINC);
            dictWaveformShape.Add("11", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE);
            dictWaveformShape.Add("12", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL);
            dictWaveformShape.Add("13", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN);
            dictWaveformShape.Add("20", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_LORENTZ);
            dictWaveformShape.Add("21", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_RISE);
            dictWaveformShape.Add("22", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_DECAY);
            dictWaveformShape.Add("23", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_HAVERSINE);
            dictWaveformShape.Add("30", MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY);

            // Run-mode codes run "00" to "05" with no gaps. The three burst variants each have
            // their own code.
            dictRunMode.Add("00", MelleVex.GENERATION_MODE_E.CONTINUOUS);
            dictRunMode.Add("01", MelleVex.GENERATION_MODE_E.MODULATION);
            dictRunMode.Add("02", MelleVex.GENERATION_MODE_E.SWEEP);
            dictRunMode.Add("03", MelleVex.GENERATION_MODE_E.BURST_TRIGGERED);
            dictRunMode.Add("04", MelleVex.GENERATION_MODE_E.BURST_TRIGGERED_INFINITE);
            dictRunMode.Add("05", MelleVex.GENERATION_MODE_E.BURST_GATED);

            // Modulation type codes skip from "02" to "10". Burst, sweep and none have no code
            // here, although they have labels below.
            dictModulationType.Add("00", MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE);
            dictModulationType.Add("01", MelleVex.MODULATION_TYPE_E.MODULATION_FREQUENCY);
            dictModulationType.Add("02", MelleVex.MODULATION_TYPE_E.MODULATION_PHASE);
            dictModulationType.Add("10", MelleVex.MODULATION_TYPE_E.MODULATION_FSK);
            dictModulationType.Add("11", MelleVex.MODULATION_TYPE_E.MODULATION_PSK);
            dictModulationType.Add("12", MelleVex.MODULATION_TYPE_E.MODULATION_PWM);

            // The arbitrary modulation shape has code "20". DC level and external have no codes,
            // so they cannot be chosen through this table.
            dictModulationWaveformShape.Add("00", MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SINE);
            dictModulationWaveformShape.Add("01", MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SQUARE);
            dictModulationWaveformShape.Add("02", MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_RAMP);
            dictModulationWaveformShape.Add("10", MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_UP_RAMP);
            dictModulationWaveformShape.Add("11", MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_DOWN_RAMP);
            dictModulationWaveformShape.Add("12", MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_NOISE);
            dictModulationWaveformShape.Add("20", MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_ARBITRARY);

            // Sweep mode codes run "00" to "03"; "03" selects the user-defined profile, which
            // ArbitraryFileParse loads for ARB_SWEEP.
            dictSweepMode.Add("00", MelleVex.SWEEP_MODE_E.SWEEP_LINEAR);
            dictSweepMode.Add("01", MelleVex.SWEEP_MODE_E.SWEEP_LOGARITHMIC);
            dictSweepMode.Add("02", MelleVex.SWEEP_MODE_E.SWEEP_STAIRCASE);
            dictSweepMode.Add("03", MelleVex.SWEEP_MODE_E.SWEEP_USER_DEFINED);

            // Burst type codes run "00" to "03", one for each BURST_TYPE_E value used here.
            dictBurstType.Add("00", MelleVex.BURST_TYPE_E.ONE_CYCLE);
            dictBurstType.Add("01", MelleVex.BURST_TYPE_E.N_CYCLES);
            dictBurstType.Add("02", MelleVex.BURST_TYPE_E.INF_CYCLES);
            dictBurstType.Add("03", MelleVex.BURST_TYPE_E.GATED);

            // The shape label table covers the same thirteen shapes as the code table above, so
            // any shape decoded from a code has a label.
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE, "Sine");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY, "Arbitrary");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL, "DC Level");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_DECAY, "Exponential Decay");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_RISE, "Exponential Rise");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN, "Gaussian");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_HAVERSINE, "Haversine");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_LORENTZ, "Lorentz");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE, "Noise");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE, "Pulse");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_RAMP, "Ramp");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINC, "Sinc");
            dictWaveformShapeLabels.Add(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SQUARE, "Square");

            // This table also labels DC level and external, which have no code in
            // dictModulationWaveformShape, so they can be displayed even though they cannot be
            // selected by code.
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_ARBITRARY, "Arbitrary");
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_DC_LEVEL, "DC Level");
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_DOWN_RAMP, "Down Ramp");
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_EXTERNAL, "External");
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_NOISE, "Noise");
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_RAMP, "Ramp");
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SINE, "Sine");
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SQUARE, "Square");
            dictModulationWaveformShapeLabels.Add(MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_UP_RAMP, "Up Ramp");

            // The AM, FM and PM labels end with "by " and a trailing space, so appending a
            // modulation shape label such as "Sine" gives "AM Modulated by Sine". The other labels
            // are complete on their own.
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE, "AM Modulated by ");
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_BURST, "Burst Mode");
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_FREQUENCY, "FM Modulated by ");
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_FSK, "FSK Modulated");
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_NONE, "None");
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_PHASE, "PM Modulated by ");
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_PSK, "PSK Modulated");
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_PWM, "PWM Modulated");
            dictModulationTypeLabels.Add(MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP, "Sweep Mode");

            // All three burst generation modes share the label "Burst", so this label cannot be
            // used to tell them apart or to map back to a mode.
            dictGenerationModeLabels.Add(MelleVex.GENERATION_MODE_E.BURST_GATED, "Burst");
            dictGenerationModeLabels.Add(MelleVex.GENERATION_MODE_E.BURST_TRIGGERED, "Burst");
            dictGenerationModeLabels.Add(MelleVex.GENERATION_MODE_E.BURST_TRIGGERED_INFINITE, "Burst");
            dictGenerationModeLabels.Add(MelleVex.GENERATION_MODE_E.CONTINUOUS, "Continuous");
            dictGenerationModeLabels.Add(MelleVex.GENERATION_MODE_E.MODULATION, "Modulation");
            dictGenerationModeLabels.Add(MelleVex.GENERATION_MODE_E.SWEEP, "Sweep");

            // The infinite burst label uses the "∞" character, so the source file's encoding and
            // the display font must support it.
            dictBurstModeLabels.Add(MelleVex.BURST_TYPE_E.ONE_CYCLE, "1 Cycle");
            dictBurstModeLabels.Add(MelleVex.BURST_TYPE_E.N_CYCLES, "N Cycles");
            dictBurstModeLabels.Add(MelleVex.BURST_TYPE_E.INF_CYCLES, "∞ Cycles");
            dictBurstModeLabels.Add(MelleVex.BURST_TYPE_E.GATED, "Gated");

            // The staircase sweep mode is shown as "Upstair", not "Staircase".
            dictSweepTypeLabels.Add(MelleVex.SWEEP_MODE_E.SWEEP_LINEAR, "Linear");
            dictSweepTypeLabels.Add(MelleVex.SWEEP_MODE_E.SWEEP_LOGARITHMIC, "Logarithmic");
            dictSweepTypeLabels.Add(MelleVex.SWEEP_MODE_E.SWEEP_STAIRCASE, "Upstair");
            dictSweepTypeLabels.Add(MelleVex.SWEEP_MODE_E.SWEEP_USER_DEFINED, "User Defined");
        }
    }
}
