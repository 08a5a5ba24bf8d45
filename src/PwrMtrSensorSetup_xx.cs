/*
 * Sets up the sensor side of each power-meter channel by building command strings and sending them
 * through the common library's ReadDevice and WriteDevice. Channel-specific commands get their
 * channel suffix from the unique library's ConvertChannelEnum. Some setters (auto-range, table
 * name and state, frequency, range) just forward to that library. Queries parse the meter's text
 * reply: the device condition register is tested bit by bit, and the sensor type letter decides
 * E-Series membership. Write errors are logged, not returned, so a caller cannot tell from the
 * call whether a setting took effect. Initialize must run first.
 */
using System;
using System.Globalization;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.TMFramework.ComponentModel;


namespace Agilent.Etms.Drivers
{
	#region PwrMtrSensorSetup_xx class definition
    public class PwrMtrSensorSetup_xx : PwrMtrSensorSetup
    {



        private CommonLibrary_xx common;
        internal IDirectIO DIO;

        private PwrMtrUniqueLibrary_xx unique;

        private BinaryFunctions_xx bf;

        internal int totalBits = 15;	// bits in a register

        #region Initialize

        /// <summary>
        /// Stores the collaborators. The common library is used by every command and query, unique
        /// supplies channel suffixes and forwarded settings, and bf tests register bits in
        /// IsSensorConnected.
        /// </summary>
        public void Initialize(PwrMtrUniqueLibrary_xx uniqueLibraryRef, IDirectIO IO, CommonLibrary_xx commonLib, BinaryFunctions_xx binaryLib)
        {
            DIO = IO;

            // Initialize Interface
            this.common = commonLib;

            unique = uniqueLibraryRef;
            bf = binaryLib;
        }

        #endregion




        #region Overriden Members

        //################################################ 

        public override bool IsSensorConnected(PwrMtrChannel channel)
        {
            // Reads STATus:DEVice:CONDition? and tests one bit per channel with BitState: bit 1
            // for CH1, bit 2 for CH2, bit 3 for CH3. Any other channel returns false without
            // looking at the reply. A failed read is only logged. For the three mapped channels, a
            // reply that is empty or not an integer makes int.Parse throw FormatException.
            Errors errorCode = Errors.NO_ERROR;

            StringBuilder bldr = new StringBuilder("STATus:DEVice:CONDition?");

            string txnBuf = "";
            bool result = false;
            
            // port reading here

            common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Querying the Device Status Register..."));
            errorCode = common.ReadDevice(bldr.ToString(), ref txnBuf);
            if (errorCode != Errors.NO_ERROR)
            {
                common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to query the device status register."));
            }


            switch (channel)
            {
                case PwrMtrChannel.CH1:
                    if (bf.BitState(int.Parse(txnBuf, CultureInfo.InvariantCulture), 1) == true) result = true;
                    break;
                case PwrMtrChannel.CH2:
                    if (bf.BitState(int.Parse(txnBuf, CultureInfo.InvariantCulture), 2) == true) result = true;
                    break;
                case PwrMtrChannel.CH3:
                    if (bf.BitState(int.Parse(txnBuf, CultureInfo.InvariantCulture), 3) == true) result = true;
                    break;
            }
            return result;

        }

        //################################################ 

        public override bool IsSensorESeries(PwrMtrChannel channel)
        {
            // Queries SERV:SENS<n>:TYPE?, where n is the channel suffix, and reads the trimmed,
            // upper-cased reply as a type letter. Only A, B, D and H return false; any other reply
            // returns true. That includes an empty reply after a failed read, which makes
            // StoreCFactorDataInPowerMeter skip loading the table. Example: a reply of " d"
            // followed by a newline becomes "D" and gives false.
            Errors errorCode = Errors.NO_ERROR;

            StringBuilder cmdBuf = new StringBuilder("SERV:SENS");
            string txnBuf = "";

            common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Querying the Sensor type..."));

            // build the string
            cmdBuf.Append(unique.ConvertChannelEnum(channel));
            cmdBuf.Append(":TYPE?");

            // port reading here
            errorCode = common.ReadDevice(cmdBuf.ToString(), ref txnBuf);
            if (errorCode != Errors.NO_ERROR)
            {
                common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to query the sensor type connected to device."));
            }

            string readBuffer=txnBuf.ToUpper().Trim();
            #region "Analize Buffer"
            switch (readBuffer)
            {
                case "A":
                case "B":
                case "D":
                case "H":
                    return false;
            }
            #endregion

            return true;
        }

        //################################################ 

        public override void SetAutoRangeState(PwrMtrChannel channel, OnOff state)
        {

            // Forwards to the unique library; this class sends no command and logs nothing itself.
            unique.SetAutoRangeState(channel, state);

        }

        //################################################ 

        public override void SetCalibrationFactor(PwrMtrChannel channel, double value)
        {
            // Builds SENSe<n>:CORRection:CFACtor:INPut:MAGNitude followed by the value and writes
            // it. For example, suffix 1 and value 97.5 give
            // SENSe1:CORRection:CFACtor:INPut:MAGNitude 97.5. A write error is only logged.
            Errors errorCode = Errors.NO_ERROR;

            StringBuilder cmdBuf = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.DISPLAY,
                common.createLogMessage("Setting the Calibration Factor..."));

            // build the string
            cmdBuf.Append(unique.ConvertChannelEnum(channel));
            cmdBuf.Append(":CORRection:CFACtor:INPut:MAGNitude ");
            // The value is appended in the invariant culture's number format, which the meter
            // parses.
            cmdBuf.Append(value.ToString(CultureInfo.InvariantCulture));

            // port writing here
            errorCode = common.WriteDevice(cmdBuf.ToString());
            if (errorCode != Errors.NO_ERROR)
            {
                common.LogDebugInfo(LogVerbosityEnum.ERROR,
                    common.createLogMessage("An error occurred while attempting to Set the Calibration Factor."));
            }
        }

        //################################################ 

        public override void SetCalibrationTableName(PwrMtrChannel channel, PwrMtrCalTableSet cset, string tableName)
        {
            // Forwards to the unique library. StoreCFactorDataInPowerMeter calls this with set A
            // after loading a table.
            unique.SetCalibrationTableName(channel, cset, tableName);
        }

        //################################################ 

        public override void SetCalibrationTableState(PwrMtrChannel channel, PwrMtrCalTableSet cset, OnOff state)
        {
            // Forwards to the unique library. StoreCFactorDataInPowerMeter calls this with ON,
            // after naming the table.
            unique.SetCalibrationTableState(channel, cset, state);
        }

        //################################################ 

        public override void SetCorrectionLossState(PwrMtrChannel channel, OnOff state)
        {
            // Writes SENSe<n>:CORRection:LOSS2:STATe ON or OFF. Any other state value appends
            // nothing, so the command is sent with no argument.
            Errors errorCode = Errors.NO_ERROR;

            StringBuilder cmdBuf = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.DISPLAY,
                common.createLogMessage("Setting the Correction Loss State..."));

            // build the string
            cmdBuf.Append(unique.ConvertChannelEnum(channel));
            cmdBuf.Append(":CORRection:LOSS2:STATe ");
            switch (state)
            {
                case OnOff.OFF:
                    cmdBuf.Append("OFF");
                    break;
                case OnOff.ON:
                    cmdBuf.Append("ON");
                    break;
            }

            // port writing here
            errorCode = common.WriteDevice(cmdBuf.ToString());

            if (errorCode != Errors.NO_ERROR)
            {
                common.LogDebugInfo(LogVerbosityEnum.ERROR,
                    common.createLogMessage("An error occurred while attempting to Set the Correction Loss State."));
            }
        }

        //################################################ 

        public override void SetChannelOffsetCorrection(PwrMtrChannel channel, double correctionValue)
        {
            // Despite the method name, the value goes to the LOSS2 magnitude. That is the same
            // LOSS2 correction that SetCorrectionLossState turns on and off. The invariant culture
            // formats 1.5 as 1.5, never 1,5, so the meter sees one argument.
            Errors errorCode = Errors.NO_ERROR;

            StringBuilder cmdBuf = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.DISPLAY,
                common.createLogMessage("Setting the Correction Loss Value..."));

            // build the string
            cmdBuf.Append(unique.ConvertChannelEnum(channel));
            cmdBuf.Append(":CORRection:LOSS2:INPut:MAGNitude ");
            cmdBuf.Append(correctionValue.ToString(CultureInfo.InvariantCulture));

            // port writing here
            errorCode = common.WriteDevice(cmdBuf.ToString());

            if (errorCode != Errors.NO_ERROR)
            {
                common.LogDebugInfo(LogVerbosityEnum.ERROR,
                    common.createLogMessage("An error occurred while attempting to Set the Correction Loss Value."));
            }
        }

        //################################################ 

        public override void SetFrequencyHz(PwrMtrChannel channel, PwrMtrSensorFrequencyType type, double frequency)
        {

            // Forwards channel, frequency type and value to the unique library unchanged.
            unique.SetSensorFrequencyHz(channel, type, frequency);

        }

        //################################################ 

        public override void SetLinearity(PwrMtrChannel channel, PwrMtrSensorLinearity type)
        {
            // Writes SENSe<n>:V2P with ATYPe for ANALOG or DTYPe for DIODE. Any other enum value
            // sends the command with no argument.
            Errors errorCode = Errors.NO_ERROR;

            StringBuilder cmdBuf = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.DISPLAY,
                common.createLogMessage("Setting Linearity..."));

            // build the string
            cmdBuf.Append(unique.ConvertChannelEnum(channel));
            cmdBuf.Append(":V2P ");
            switch (type)
            {
                case PwrMtrSensorLinearity.ANALOG:
                    cmdBuf.Append("ATYPe");
                    break;
                case PwrMtrSensorLinearity.DIODE:
                    cmdBuf.Append("DTYPe");
                    break;
            }

            // port writing here
            errorCode = common.WriteDevice(cmdBuf.ToString());

            if (errorCode != Errors.NO_ERROR)
            {
                common.LogDebugInfo(LogVerbosityEnum.ERROR,
                    common.createLogMessage("An error occurred while attempting to Set Linearity ."));
            }
        }

        //################################################ 

        public override void SetRange(PwrMtrChannel channel, PwrMtrSensorRange range)
        {

            // Forwards to the unique library, which builds and sends the range command.
            unique.SetPowerSensorRange(channel, range);

        }

        #endregion

    }
	#endregion

}
