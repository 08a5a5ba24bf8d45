using System;
using System.Globalization;
using System.Text;
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.TMFramework.ComponentModel;

namespace Agilent.Etms.Drivers
{
    /// <summary>
    /// Acquisition driver. Each query raises the IO timeout for the duration of the read, then
    /// restores it and parses the reply as an invariant-culture double.
    /// </summary>
    public class PwrMtrMeasurementAcquisition_xx : PwrMtrMeasurementAcquisition
    {
        internal int totalBits = 15;

        #region COMMON ACCESS
        internal IDirectIO DIO = null;
        private CommonLibrary_xx common = null;
        private PwrMtrUniqueLibrary_xx unique = null;
        private PwrMtrMeasurementSetup_xx mMeasurementSetupRef = null;
        private PwrMtrTriggering_xx mTriggeringRef = null;

        /// <summary>
        /// All five references must be supplied before use. The MeasureExpectedPower overloads with
        /// a measurement type use mMeasurementSetupRef, and FetchExpectedPower uses mTriggeringRef.
        /// </summary>
        public void Initialize(PwrMtrUniqueLibrary_xx uniqueLibraryRef, PwrMtrMeasurementSetup_xx mMeasurementSetup, PwrMtrTriggering_xx mTriggering, IDirectIO IO, CommonLibrary_xx commonLib)                                
        {
            this.DIO = IO;
            this.common = commonLib;
            this.unique = uniqueLibraryRef;
            this.mMeasurementSetupRef = mMeasurementSetup;
            this.mTriggeringRef = mTriggering;
        }
        #endregion

        #region INTERNAL ACCESS

        // Triggers immediately, then fetches the expected Power reading from the Power Meter
        public override double FetchExpectedPower(PwrMtrChannel window)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("FETCh");
            string measReading = "";
            double measTimeOutms = 45000;   // Max time to wait for a measurement
            // The caller's timeout is saved so it can be put back after the read. It is restored
            // only if nothing in between throws, because there is no finally block.
            double defaultTimeOutms = DIO.TimeOutmSec;
            // A 45 s timeout here, longer than the 40 s used by the Measure calls.
            DIO.TimeOutmSec = measTimeOutms;
            
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Querying(Fetch) device for expected Power reading..."));

            // -------
            // ---- Build command string, Query for an expected Power Reading
            cmndMessage.Append(unique.ConvertChannelEnum(window));
            cmndMessage.Append(":SCALar:POWer:AC?");
            
            // -------
            // ---- Send command string and query for a response
            mTriggeringRef.SetTriggerImmediate(window);
            // On a read error measReading may stay empty, and the parse below then throws a
            // FormatException.
            erroredCmds = common.ReadDevice(cmndMessage.ToString(), ref measReading);

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to query the device for an expected Power reading."));
            
            // -------
            // ---- Reset default TimeOut
            DIO.TimeOutmSec = defaultTimeOutms;

            // -------
            // ---- Return reading to caller
            try
            {
                // InvariantCulture makes sure a reply like "-12.345E+00" parses the same whatever
                // the host culture is.
                return Double.Parse(measReading, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this line.
                throw ex;
            }
        }

        // Request an expected Power reading synchronously from the Power Meter
        public override double MeasureExpectedPower(PwrMtrChannel window)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("MEASure");
            string measReading = "";
            double measTimeOutms = 40000;	// Max time to wait for a result response
            double defaultTimeOutms = DIO.TimeOutmSec;
            DIO.TimeOutmSec = measTimeOutms;

            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Querying device for expected Power reading..."));

            // -------
            // ---- Build command string, Query for an expected Power Reading
            cmndMessage.Append(unique.ConvertChannelEnum(window));
            // Each MEASure query here uses the fixed ":SCALar:POWer:AC?" form, with no separate
            // Configure step.
            cmndMessage.Append(":SCALar:POWer:AC?");
            erroredCmds = common.ReadDevice(cmndMessage.ToString(), ref measReading);

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to query the device for an expected Power reading."));
            
            // -------
            // ---- Reset default TimeOut
            DIO.TimeOutmSec = defaultTimeOutms;

            // -------
            // ---- Return reading to caller
            try
            {
                return Double.Parse(measReading, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Request an expected Power reading synchronously from the Power Meter
        public override double MeasureExpectedPower(PwrMtrChannel window, PwrMtrMeasurementType measurement)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("MEASure");
            string measReading = "";
            double measTimeOutms = 40000;	// Max time to wait for a result response
            double defaultTimeOutms = DIO.TimeOutmSec;
            DIO.TimeOutmSec = measTimeOutms;

            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Querying device for expected Power reading..."));

            // -------
            // ---- Configure the PowerMeter for a measurement
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring the Power Meter for a Measurement..."));
            // The configure step must happen before the bare "MEASure<n>?" query, because the
            // query carries no measurement type and relies on the configuration sent here.
            mMeasurementSetupRef.Configure(window, measurement);

            // -------
            // ---- Build command string, Query for an expected Power Reading
            cmndMessage.Append(unique.ConvertChannelEnum(window));
            // Only "?" follows the channel text, so the reading reflects whatever Configure just
            // set up for that window.
            cmndMessage.Append("?");
            erroredCmds = common.ReadDevice(cmndMessage.ToString(), ref measReading);

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to query the device for an expected Power reading."));
            
            // -------
            // ---- Reset default TimeOut
            DIO.TimeOutmSec = defaultTimeOutms;

            
            // -------
            // ---- Return reading to caller
            try
            {
                return Double.Parse(measReading, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Request an expected Power reading synchronously from the Power Meter
        public override double MeasureExpectedPower(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("MEASure");
            string measReading = "";
            double measTimeOutms = 40000;	// Max time to wait for a result response
            double defaultTimeOutms = DIO.TimeOutmSec;
            DIO.TimeOutmSec = measTimeOutms;

            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Querying device for expected Power reading..."));

            // -------
            // ---- Configure the PowerMeter for a measurement
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring the Power Meter for a Measurement..."));
            // The expected value goes only into the CONFigure command. The query itself is
            // unchanged.
            mMeasurementSetupRef.Configure(window, measurement, expectedValue);

 
            // -------
            // ---- Build command string, Query for an expected Power Reading
            cmndMessage.Append(unique.ConvertChannelEnum(window));
            cmndMessage.Append("?");
            erroredCmds = common.ReadDevice(cmndMessage.ToString(), ref measReading);

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to query the device for an expected Power reading."));

            // -------
            // ---- Reset default TimeOut
            DIO.TimeOutmSec = defaultTimeOutms;

            
            // -------
            // ---- Return reading to caller
            try
            {
                return Double.Parse(measReading, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Request an expected Power reading synchronously from the Power Meter
        public override double MeasureExpectedPower(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue, PwrMtrDisplayResolution resolution)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("MEASure");
            string measReading = "";
            double measTimeOutms = 40000;	// Max time to wait for a result response
            double defaultTimeOutms = DIO.TimeOutmSec;
            DIO.TimeOutmSec = measTimeOutms;

            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Querying device for expected Power reading..."));

            // -------
            // ---- Configure the PowerMeter for a measurement
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring the Power Meter for a Measurement..."));
            // Resolution is passed only to Configure, which adds it after the expected value.
            mMeasurementSetupRef.Configure(window, measurement, expectedValue, resolution);


            // -------
            // ---- Build command string, Query for an expected Power Reading
            cmndMessage.Append(unique.ConvertChannelEnum(window));
            cmndMessage.Append("?");
            erroredCmds = common.ReadDevice(cmndMessage.ToString(), ref measReading);

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to query the device for an expected Power reading."));
            
            // -------
            // ---- Reset default TimeOut
            DIO.TimeOutmSec = defaultTimeOutms;

            // -------
            // ---- Return reading to caller
            try
            {
                return Double.Parse(measReading, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        // Request an expected Power reading synchronously from the Power Meter
        public override double MeasureExpectedPower(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue, PwrMtrDisplayResolution resolution, PwrMtrSensorList sensorList)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("MEASure");
            string measReading = "";
            double measTimeOutms = 40000;	// Max time to wait for a result response
            double defaultTimeOutms = DIO.TimeOutmSec;
            DIO.TimeOutmSec = measTimeOutms;

            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Querying device for expected Power reading..."));

            // -------
            // ---- Configure the PowerMeter for a measurement
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Configuring the Power Meter for a Measurement..."));
            // The sensor list is forwarded to the five-argument Configure and is not part of the
            // query.
            mMeasurementSetupRef.Configure(window, measurement, expectedValue, resolution, sensorList);

            // -------
            // ---- Build command string, Query for an expected Power Reading
            cmndMessage.Append(unique.ConvertChannelEnum(window));
            cmndMessage.Append("?");
            erroredCmds = common.ReadDevice(cmndMessage.ToString(), ref measReading);

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to query the device for an expected Power reading."));

            // -------
            // ---- Reset default TimeOut
            DIO.TimeOutmSec = defaultTimeOutms;

            
            // -------
            // ---- Return reading to caller
            try
            {
                return Double.Parse(measReading, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion

        #region UI ACCESS

        // Read the exisitng power measurement
        public override double ReadExpectedPower(PwrMtrChannel window)
        {
            // Reading is passed to the unique library with no timeout change here.
            return unique.ReadExpectedPower(window);
        }

        #endregion
    }
}
