using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using AFGTouchUI;
using DraviVex;
using MelleVex;
using Xunit;

// One class, so the tests that drive the simulated instrument (static state) never run at once.
public class AFGTouchUITests
{
	// Copy channel (command bar): every carrier, modulation and trigger setting of the source,
	// the arbitrary carrier samples included, lands on the destination.
	[Fact]
	public void CopyChannel_CopiesEverySetting()
	{
		clsFGDevice objDevice = new clsFGDevice(2);
		clsFGChannel objSrc = objDevice.ListFGChannel[0];
		clsFGChannel objDst = objDevice.ListFGChannel[1];
		object[] aSrcParts = { objSrc, objSrc.FGChannelCarrier, objSrc.FGChannelModulation, objSrc.FGChannelTrigger };
		object[] aDstParts = { objDst, objDst.FGChannelCarrier, objDst.FGChannelModulation, objDst.FGChannelTrigger };
		for (int i = 0; i < aSrcParts.Length; i++)
		{
			foreach (PropertyInfo prop in aSrcParts[i].GetType().GetProperties())
			{
				if (prop.Name != "IsEnable")
				{
					prop.SetValue(aSrcParts[i], OtherValue(prop.PropertyType, prop.GetValue(aDstParts[i])));
				}
			}
		}

		objDevice.CopyChannel(0, 1);

		for (int i = 0; i < aSrcParts.Length; i++)
		{
			foreach (PropertyInfo prop in aSrcParts[i].GetType().GetProperties())
			{
				if (prop.PropertyType.IsValueType || prop.PropertyType == typeof(string) || prop.PropertyType.IsArray)
				{
					Assert.True(Equals(prop.GetValue(aSrcParts[i]), prop.GetValue(aDstParts[i])), prop.Name);
				}
			}
		}
	}

	// Setup save/load (.set): every channel setting written to a setup file, the arbitrary carrier
	// samples and the device's coupling and clock included, comes back when the file is read.
	[Fact]
	public void SetupFile_ReadsBackWhatWasWritten()
	{
		clsFGDevice objDevice = new clsFGDevice(2);
		clsFGChannel objCh = objDevice.ListFGChannel[1];
		object[] aParts = { objCh, objCh.FGChannelCarrier, objCh.FGChannelModulation, objCh.FGChannelTrigger };
		foreach (object objPart in aParts)
		{
			foreach (PropertyInfo prop in objPart.GetType().GetProperties())
			{
				if (prop.CanWrite)
				{
					prop.SetValue(objPart, OtherValue(prop.PropertyType, prop.GetValue(objPart)));
				}
			}
		}
		objDevice.AreChannelCoupled = true;
		objDevice.ExtRefClockFreq = 10e6;
		string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".set");

		clsFGDevice.WriteSetupFile(strFile, objDevice);
		clsFGDevice objRead = clsFGDevice.ReadSetupFile(strFile);
		File.Delete(strFile);

		clsFGChannel objReadCh = objRead.ListFGChannel[1];
		object[] aReadParts = { objReadCh, objReadCh.FGChannelCarrier, objReadCh.FGChannelModulation, objReadCh.FGChannelTrigger };
		for (int i = 0; i < aParts.Length; i++)
		{
			foreach (PropertyInfo prop in aParts[i].GetType().GetProperties())
			{
				if (prop.PropertyType.IsValueType || prop.PropertyType == typeof(string))
				{
					Assert.True(Equals(prop.GetValue(aParts[i]), prop.GetValue(aReadParts[i])), prop.Name);
				}
			}
		}
		Assert.Equal(objCh.FGChannelCarrier.SamplesArbitrary, objReadCh.FGChannelCarrier.SamplesArbitrary);
		Assert.True(objRead.AreChannelCoupled);
		Assert.Equal(10e6, objRead.ExtRefClockFreq);
		Assert.Equal(2, objRead.ListFGChannel.Count);
	}

	private static object OtherValue(Type type, object objCurrent)
	{
		if (type == typeof(double)) return (double)objCurrent + 1.25;
		if (type == typeof(uint)) return (uint)objCurrent + 3;
		if (type == typeof(bool)) return !(bool)objCurrent;
		if (type == typeof(string)) return "wave.csv";
		if (type == typeof(double[])) return new double[] { 0.0, 0.5, -0.5 };
		if (type.IsEnum)
		{
			Array aValues = Enum.GetValues(type);
			return aValues.GetValue(aValues.Length - 1).Equals(objCurrent) ? aValues.GetValue(0) : aValues.GetValue(aValues.Length - 1);
		}
		return objCurrent;
	}

	// Coupling (device settings): channel A's burst, run mode, modulation type and trigger go to
	// every other channel, nothing else does; uncoupled, nothing moves.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CoupleChannels_SpreadsChannelACoupledSettings(bool bCoupled)
	{
		clsFGDevice objDevice = new clsFGDevice(4);
		clsFGChannel objA = objDevice.ListFGChannel[0];
		objA.BurstNumber = 5;
		objA.GenerationMode = GENERATION_MODE_E.BURST_GATED;
		objA.FGChannelModulation.BurstType = BURST_TYPE_E.GATED;
		objA.FGChannelModulation.ModulationType = MODULATION_TYPE_E.MODULATION_FSK;
		objA.FGChannelTrigger.TriggerSource = TRIGGER_SOURCE_E.TRIGGER_SOURCE_EXTERNAL;
		objA.FGChannelTrigger.TriggerInterval = 0.25;
		objA.FGChannelCarrier.Amplitude = 1.75;
		objDevice.AreChannelCoupled = bCoupled;

		objDevice.CoupleChannels();

		for (int i = 1; i < 4; i++)
		{
			clsFGChannel objCh = objDevice.ListFGChannel[i];
			Assert.Equal(bCoupled ? 5u : 0u, objCh.BurstNumber);
			Assert.Equal(bCoupled ? GENERATION_MODE_E.BURST_GATED : GENERATION_MODE_E.CONTINUOUS, objCh.GenerationMode);
			Assert.Equal(bCoupled, objCh.FGChannelModulation.BurstType == BURST_TYPE_E.GATED);
			Assert.Equal(bCoupled, objCh.FGChannelModulation.ModulationType == MODULATION_TYPE_E.MODULATION_FSK);
			Assert.Equal(bCoupled, objCh.FGChannelTrigger.TriggerSource == TRIGGER_SOURCE_E.TRIGGER_SOURCE_EXTERNAL);
			Assert.Equal(bCoupled ? 0.25 : 0.001, objCh.FGChannelTrigger.TriggerInterval);
			Assert.NotEqual(1.75, objCh.FGChannelCarrier.Amplitude);
		}
	}

	// High/Low level entry: the levels become amplitude and offset for each kind of shape (a low
	// level above the high one counts as the high one), and back again.
	[Theory]
	[InlineData(WAVEFORM_SHAPE_E.WAVEFORM_SINE, 3.0, -1.0, 2.0, 1.0)]
	[InlineData(WAVEFORM_SHAPE_E.WAVEFORM_SINE, 1.0, 3.0, 0.0, 1.0)]
	[InlineData(WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN, 3.0, 1.0, 2.0, 1.0)]
	[InlineData(WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY, 2.0, 0.0, 2.0, 1.0)]
	public void HighLowLevel_ToAmplitudeOffset_AndBack(WAVEFORM_SHAPE_E eShape, double dHigh, double dLow, double dAmplitude, double dOffset)
	{
		double dAmp, dOff, dHighBack, dLowBack;

		clsUtility.HighLowLevelToAmplitude(eShape, dHigh, dLow, 0.0, out dAmp, out dOff);
		clsUtility.AmplitudeToHighLowLevel(eShape, dAmp, dOff, 0.0, out dHighBack, out dLowBack);

		Assert.Equal(dAmplitude, dAmp);
		Assert.Equal(dOffset, dOff);
		Assert.Equal(dHigh, dHighBack);
		Assert.Equal(Math.Min(dLow, dHigh), dLowBack);
	}

	// Channel output settings: the output limits shown in volts go to the instrument as fractions
	// of its 2 V span (-1 V is 0, +1 V is 1) and its ranges come back in volts; the noise level
	// goes over half its 2 V full scale, so 0.25 V is 0.25.
	[Fact]
	public void ChannelSettings_VoltsToInstrumentFractionsAndBack()
	{
		Assert.Equal(0.0, clsUtility.VoltageToPercentageConversion(-1.0, 2.0));
		Assert.Equal(0.75, clsUtility.VoltageToPercentageConversion(0.5, 2.0));
		Assert.Equal(0.5, clsUtility.PercentageToVoltageConversion(0.75, 2.0));
		Assert.Equal(0.25, clsUtility.NoiseLevelVoltageToPercentage(0.25));
		Assert.Equal(1.0, clsUtility.NoiseLevelPercentageToVoltage(1.0));
	}

	// Trace log: once started, each record (such as an exception caught in the service hand-over)
	// goes to this start's log file under the data folder.
	[Fact]
	public void TraceLog_WritesTheRecordToTheLogFile()
	{
		string strOldPath = CommonFunctions.UtilsShare.m_strPathData;
		string strRoot = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(strRoot);
		// The log joins its folders with '\' as on Windows: here they are part of the names.
		CommonFunctions.UtilsShare.m_strPathData = Path.Combine(strRoot, "data");
		try
		{
			clsAtTrace.Init();
			clsAtTrace.Log(new InvalidOperationException("pipe lost"));

			string strLog = Assert.Single(Directory.GetFiles(strRoot, "*trace_*.log", SearchOption.AllDirectories));
			// The log keeps its file open for writing.
			using (StreamReader objReader = new StreamReader(new FileStream(strLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				Assert.Contains("pipe lost", objReader.ReadToEnd());
			}
		}
		finally
		{
			CommonFunctions.UtilsShare.m_strPathData = strOldPath;
			Trace.Close();
			Directory.Delete(strRoot, true);
		}
	}

	// A value the instrument refuses: the error text the program shows names the instrument's
	// error code and the channel.
	[Fact]
	public void GetErrorDescription_ReportsRefusedValue()
	{
		Assert.Equal(RETURN_CODE_E.RETURN_NOT_OK, clsHWInterface.SetCarrierFrequency(CHANNEL_E.CHANNEL_B, 1e12));

		string strError = clsUtility.GetErrorDescription();

		Assert.Contains("AT ERROR CODE: " + (uint)ERROR_CODE_E.CHECK_ERROR, strError);
		Assert.Contains("SUB ERROR CODE: 2", strError);
	}

	// Start-up and exit hand-over with the remote-control service (stand-in started here): the
	// program pauses the service and takes the instrument, then gives it back and resumes it.
	[Fact]
	public async Task PauseSCPIService_PausesAndResumesTheService()
	{
		string strBase = AppContext.BaseDirectory;
		string strConfig = new DirectoryInfo(strBase).Parent.Name;
		string strService = Path.GetFullPath(Path.Combine(strBase, "..", "..", "..", "..", "stubs", "Vxi11Service", "bin", strConfig, "net10.0", "Vxi11Service.dll"));
		Assert.True(File.Exists(strService), strService);
		Process procService = Process.Start(new ProcessStartInfo("dotnet", "\"" + strService + "\"") { RedirectStandardOutput = true });
		NamedPipeServiceCommands objService = new NamedPipeServiceCommands();
		try
		{
			Assert.True(SpinWait.SpinUntil(() => objService.Status == ServiceControllerStatus.Running, 10000));

			await Task.Run(() => clsUtility.PauseSCPIService(true)).WaitAsync(TimeSpan.FromSeconds(10));
			Assert.Equal(RETURN_CODE_E.RETURN_OK, clsHWInterface.FunctionGeneratorRun());
			Assert.True(SpinWait.SpinUntil(() => objService.Status == ServiceControllerStatus.Paused, 5000));

			await Task.Run(() => clsUtility.PauseSCPIService(false)).WaitAsync(TimeSpan.FromSeconds(10));
			Assert.Equal(RETURN_CODE_E.RETURN_NOT_OK, clsHWInterface.FunctionGeneratorRun());
			Assert.True(SpinWait.SpinUntil(() => objService.Status == ServiceControllerStatus.Running, 5000));

			Assert.True(objService.Stop());
			Assert.True(procService.WaitForExit(5000));
			Assert.True(SpinWait.SpinUntil(() => objService.Status == ServiceControllerStatus.Stopped, 5000));
		}
		finally
		{
			objService.Dispose();
			if (!procService.HasExited)
			{
				procService.Kill();
			}
		}
	}
}
