using System.Globalization;
using System.Text;
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.TMFramework.ComponentModel;


namespace Agilent.Etms.Drivers
{
	/// <summary>
	/// Builds CONFigure&lt;n&gt; commands from the window, measurement-type syntax and optional
	/// arguments, and writes them to the device.
	/// </summary>
	public class PwrMtrMeasurementSetup_xx : PwrMtrMeasurementSetup
	{
		internal int totalBits = 15;

		#region COMMON ACCESS
		internal IDirectIO DIO = null;
		private CommonLibrary_xx common = null;
		private PwrMtrUniqueLibrary_xx unique = null;

		public void Initialize(PwrMtrUniqueLibrary_xx uniqueLibraryRef, IDirectIO IO, CommonLibrary_xx commonLib)
		{
			this.DIO = IO;
			this.common = commonLib;
			this.unique = uniqueLibraryRef;
		}
		#endregion

		#region INTERNAL ACCESS

		// ----------------------
		// Public API methods

		// Configure the Power Meter for the given measurement type not specifying an expected values
		public override void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement)
		{
			Errors erroredCmds = Errors.NoErrors;
			StringBuilder cmndMessage = new StringBuilder("CONFigure");
			common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring Power Meter..."));

			// -------
			// ---- Build command string, Configure the pwr meter to make a measurement
			switch (window)
			{
				case PwrMtrChannel.Channel1:
					cmndMessage.Append("1");
					break;
				case PwrMtrChannel.Channel2:
					cmndMessage.Append("2");
					break;
				case PwrMtrChannel.Channel3:
					cmndMessage.Append("3");
					break;
			}
			cmndMessage.Append(unique.GenerateMeasureTypeCmdSyntax(measurement));
			erroredCmds = common.WriteDevice(cmndMessage.ToString());
			
			// ---- Error detection
			if (erroredCmds != Errors.NoErrors)
				common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Configure the Power Meter."));
		}
		
		// Configure the Power Meter for the given measurement type and sensor list using default expected value and resolution
		public override void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement, PwrMtrSensorList sensorMeasurement)
		{
			Errors erroredCmds = Errors.NoErrors;
			StringBuilder cmndMessage = new StringBuilder("CONFigure");
			common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring Power Meter for " + measurement.ToString() + " measurements..."));

			// -------
			// ---- Build command string, Configure the pwr meter to make a measurement
			switch (window)
			{
				case PwrMtrChannel.Channel1:
					cmndMessage.Append("1");
					break;
				case PwrMtrChannel.Channel2:
					cmndMessage.Append("2");
					break;
				case PwrMtrChannel.Channel3:
					cmndMessage.Append("3");
					break;
			}
			cmndMessage.Append(unique.GenerateMeasureTypeCmdSyntax(measurement));
			// DEF,DEF fills the expected-value and resolution positions, so the sensor list lands
			// in the third argument. Example: "CONFigure1<type> DEF,DEF,<list>".
			cmndMessage.Append(" DEF,DEF");
			cmndMessage.Append("," + unique.GenerateSensorListCmdSyntax(sensorMeasurement));
			erroredCmds = common.WriteDevice(cmndMessage.ToString());
			
			// ---- Error detection
			if (erroredCmds != Errors.NoErrors)
				common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Configure the Power Meter."));
		}

		// Configure the Power Meter for the given measurement type specifying an expected value
		public override void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue)
		{
			Errors erroredCmds = Errors.NoErrors;
			StringBuilder cmndMessage = new StringBuilder("CONFigure");
			common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring Power Meter..."));

			// -------
			// ---- Build command string, Configure the pwr meter to make a measurement
			switch (window)
			{
				case PwrMtrChannel.Channel1:
					cmndMessage.Append("1");
					break;
				case PwrMtrChannel.Channel2:
					cmndMessage.Append("2");
					break;
				case PwrMtrChannel.Channel3:
					cmndMessage.Append("3");
					break;
			}
			cmndMessage.Append(unique.GenerateMeasureTypeCmdSyntax(measurement));
			// Invariant-culture formatting applies to the expected value, so a comma decimal
			// separator never changes the argument list the device receives.
			cmndMessage.Append(" " + expectedValue.ToString(CultureInfo.InvariantCulture));
			erroredCmds = common.WriteDevice(cmndMessage.ToString());
			
			// ---- Error detection
			if (erroredCmds != Errors.NoErrors)
				common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Configure the Power Meter."));
		}

		// Configure the Power Meter for the given measurement type specifying an expected value 
		// and result resolution
		public override void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue, PwrMtrDisplayResolution resolution)
		{
			Errors erroredCmds = Errors.NoErrors;
			StringBuilder cmndMessage = new StringBuilder("CONFigure");
			common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring Power Meter..."));

			// -------
			// ---- Build command string, Configure the pwr meter to make a measurement
			switch (window)
			{
				case PwrMtrChannel.Channel1:
					cmndMessage.Append("1");
					break;
				case PwrMtrChannel.Channel2:
					cmndMessage.Append("2");
					break;
				case PwrMtrChannel.Channel3:
					cmndMessage.Append("3");
					break;
			}
			cmndMessage.Append(unique.GenerateMeasureTypeCmdSyntax(measurement));
			cmndMessage.Append(" " + expectedValue.ToString(CultureInfo.InvariantCulture));
			// The resolution is sent as its number of places, the enum's value, for example ",3".
			cmndMessage.Append("," + (int)resolution);
			erroredCmds = common.WriteDevice(cmndMessage.ToString());
			
			// ---- Error detection
			if (erroredCmds != Errors.NoErrors)
				common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Configure the Power Meter."));
		}


		// Configure the Power Meter for the given measurement type 
		// specifying an expected value 
		// specifying result resolution
		// specifying sensor list
		public override void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue, 
			PwrMtrDisplayResolution resolution, PwrMtrSensorList sensorMeasurement)
		{
			Errors erroredCmds = Errors.NoErrors;
			StringBuilder cmndMessage = new StringBuilder("CONFigure");
			common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring Power Meter..."));

			// -------
			// ---- Build command string, Configure the pwr meter to make a measurement
			switch (window)
			{
				case PwrMtrChannel.Channel1:
					cmndMessage.Append("1");
					break;
				case PwrMtrChannel.Channel2:
					cmndMessage.Append("2");
					break;
				case PwrMtrChannel.Channel3:
					cmndMessage.Append("3");
					break;
			}
			cmndMessage.Append(unique.GenerateMeasureTypeCmdSyntax(measurement));
			cmndMessage.Append(" " + expectedValue.ToString(CultureInfo.InvariantCulture));
			// The argument order must stay expected value, then resolution, then sensor list to
			// match the positions used in the DEF,DEF overload.
			cmndMessage.Append("," + (int)resolution);
			cmndMessage.Append("," + unique.GenerateSensorListCmdSyntax(sensorMeasurement));
			erroredCmds = common.WriteDevice(cmndMessage.ToString());
			
			// ---- Error detection
			if (erroredCmds != Errors.NoErrors)
				common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Configure the Power Meter."));
		}
		#endregion
	}
}
