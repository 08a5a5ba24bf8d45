/*
 * Drives a power meter over a text command link. Each method builds a command or query from enum
 * arguments, sends it through common.WriteDevice or common.ReadDevice, and logs an error code
 * instead of throwing. Initialize must run before any device method, because every call goes
 * through the references it stores. Calibration, zeroing and the combined zero-and-calibrate run
 * the same sequence: raise the shared DIO timeout, optionally prompt the operator to move the
 * sensor, clear status, decide pass or fail from the error queue or a query reply, then restore
 * the caller's timeout. The converters turn enum values into the numbers and letters that command
 * headers embed.
 */
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;

using System;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

namespace Agilent.Etms.Drivers
{
    /// <summary>
    /// Keeps no device state beyond the four references that Initialize sets. The device methods
    /// log failed I/O codes rather than throwing. ReadExpectedPower is the one exception: a reply
    /// that cannot be parsed throws to the caller.
    /// </summary>
    public class PwrMtrUniqueLibrary_xx
    {
        /// <summary>
        /// Used here only through TimeOutmSec. The calibration, zero, read and frequency methods
        /// raise it for long device operations and then put the saved value back, so callers see
        /// their own timeout again afterwards.
        /// </summary>
        internal IDirectIO DIO;
        /// <summary>
        /// Carries every write, read, wait and log call in this class. It must be set by Initialize
        /// before any device method runs, or the first call through it throws.
        /// </summary>
        internal CommonLibrary_xx common;
        /// <summary>
        /// Only IsCalibrating uses it, passing the calibrating condition value and the channel
        /// number to BitState.
        /// </summary>
        internal BinaryFunctions_xx binaryLibrary;
        /// <summary>
        /// Shows the connect and reconnect prompts. It is used only when a calibration or zero
        /// method is called with a prompt option other than NoPrompt.
        /// </summary>
        internal IConnect driverConnect;

        // Setting the references to the standard library
        public void Initialize(IDirectIO mDirectIO, CommonLibrary_xx commonLib, BinaryFunctions_xx binaryLib, IConnect driverConnectRef)
        {
            // The references are stored exactly as passed, with no null checks. Calling Initialize
            // again simply replaces all four.
            DIO = mDirectIO;
            common = commonLib;
            binaryLibrary = binaryLib;
            driverConnect = driverConnectRef;
        }
        //*********************************************************************************
        //*                                                                               *
        //*  Initialization Methods                                                       *
        //*                                                                               *
        //*********************************************************************************

        //*********************************************************************************
        //*                                                                               *
        //*  Common Methods                                                               *
        //*                                                                               *
        //*********************************************************************************
        public PwrMtrChannelCal CalibratePowerMeter(PwrMtrChannel channel, DisplayUserPrompt displayUserPrompt)
        {
            //-----------------------------------------------------------------------------
            Errors err = Errors.NoError;
            // The channel's integer goes into the command header and, through
            // convertChannelNumberToLetter, into the prompt key and text. For example, value 2
            // gives CALibration2 and letter B.
            int calChannelValue = ConvertChannelEnum(channel);
            // The caller's I/O timeout is put back after the OK branch below, also on a Cancel.
            double savedTimeout = this.DIO.TimeOutmSec;
            // The poll interval in milliseconds between status checks.
            int calPollInterval = 100;
            // Becomes the I/O timeout so that every status read inside the polling loop can wait
            // for the device. 35.0 * 1000 gives 35000 ms.
            double calWaitTimeout = 35.0 * 1000; //Calibration can take up to 35 seconds.
            // Starts as OK so that when no prompt is shown, the calibration branch runs at once.
            // The prompts and the loop's outcomes overwrite it later.
            DialogResult cancelRetry = DialogResult.OK;
            // Records whether prompts were shown. That decides whether a failure offers Retry and
            // whether the operator is asked to reconnect the sensor at the end.
            bool userPromptEnabled = false;
            // Value 2 maps to B and any other value to A. The letter appears only in the prompt
            // key and message, never in a command.
            string channelLetter = convertChannelNumberToLetter(calChannelValue);
            // This stays Timedout only when the operator cancels at the first prompt. The loop
            // below sets Passed, or Failed on a -231.
            PwrMtrChannelCal calResult = PwrMtrChannelCal.Timedout;
            // Completed below as CALibration<n>:AUTO ONCE. For example, a channel with value 1
            // gives CALibration1:AUTO ONCE.
            System.Text.StringBuilder calibrationCmd = new System.Text.StringBuilder("CALibration");
            //-----------------------------------------------------------------------------
            //SETUP
            //----------
            // Set the DIO standard timeout to 35s for the Calibration Process
            this.DIO.TimeOutmSec = calWaitTimeout;

            // Prompt User if DisplayUserPrompt is selected
            if (displayUserPrompt != DisplayUserPrompt.NoPrompt) 
            {
                // Set before the prompt, so the reconnect prompt at teardown runs after a pass or
                // a failure alike.
                userPromptEnabled = true;
                // Only an OK result from this prompt enters the calibration branch. Any other
                // result skips straight to restoring the timeout and returns Timedout. The first
                // argument is built from the channel letter, for example PS_A.
                driverConnect.TryConnect("PS_"+channelLetter, "Connect Power Sensor connected to Channel " + channelLetter + " to the Power Reference Output on the Power Meter ", "Calibrate Power Meter", MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1, out cancelRetry);
            }

            //-----------------------------------------------------------------------------
            //TEST
            //--------
            if (cancelRetry == DialogResult.OK) 
            {
                // Cal
                common.LogInfo(LogVerbosityEnum.Low, "Calibrating the Power Sensor...", 5);
                // The integer is appended directly, giving for example CALibration1. The suffix
                // follows with no separator.
                calibrationCmd.Append(calChannelValue);
                calibrationCmd.Append(":AUTO ONCE");
                // *CLS empties the error queue before calibration, so the -231 check below sees
                // only errors raised since this point.
                ClearStatus();
                // Sends *ESE 1. Under IEEE 488.2 this enables only bit 0, Operation Complete, of
                // the Standard Event Status Register.
                StandardEventEnableRegister = 1;
                // Each pass re-sends the full calibration command. A Retry at the failure prompt
                // brings control back here for another full attempt.
                do
                {
                    // Only the most recent write's code is kept. A failure answered at the prompt
                    // overwrites it with Errors.Error.
                    err = common.WriteDevice(calibrationCmd.ToString());
                    // Waits 100 ms so the first status poll does not run immediately after the
                    // command is written.
                    common.waitmSec(calPollInterval);
                    // Repeats a status query every 100 ms while IsCalibrating returns true. Each
                    // query is a full device read bounded by the 35000 ms I/O timeout.
                    while (IsCalibrating(channel)) {   //Using only one channel instead of both
                        common.waitmSec(calPollInterval);
                    }
                    // Reads exactly one error-queue entry per pass. A reply containing -231 counts
                    // as a failure. Any other reply counts as a pass, including a different error
                    // number or an empty reply.
                    if (SystemErrorMessage.Contains("-231")) {
                        common.LogInfo(LogVerbosityEnum.HiddenYellowAndLogFail, "Calibration Power Sensor indicated a Failed condition.");

                        // With prompts, the operator picks Retry, which repeats the loop, or
                        // Cancel, which ends it. Without prompts, a failure ends the loop at once.
                        if (userPromptEnabled)
                        {
                            driverConnect.TryConnect("PS_"+channelLetter, "Calibrate Failed for Power Sensor connected to Channel " + channelLetter + ", Press the Retry button to try again or press Cancel.", "Calibrate Power Meter", MessageBoxButtons.RetryCancel, MessageBoxDefaultButton.Button1, out cancelRetry);
                            // Marks the run as failed, so the teardown step logs the error message
                            // even if the write itself succeeded.
                            err = Errors.Error;
                                }
                        else
                        {
                            // Without an operator there is no retry. Setting Cancel leaves the
                            // loop with Failed recorded.
                            cancelRetry = DialogResult.Cancel;
                        }
                        // Recorded on every failing pass. A later Retry that passes replaces it
                        // with Passed.
                        calResult = PwrMtrChannelCal.Failed;
                    }
                    else //Passed
                    {
                        common.LogInfo(LogVerbosityEnum.Low, "Calibration Power Sensor indicated a Passed condition.");
                        // Cancel here only ends the loop after a pass; it is not an operator
                        // choice.
                        cancelRetry = DialogResult.Cancel;
                        calResult = PwrMtrChannelCal.Passed;
                    }
                } while (cancelRetry != DialogResult.Cancel);
                
                //-----------------------------------------------------------------------------
                //TEARDOWN
                //------------
                // Re-Connect Power Sensor connected Channel to Re-Connect the Power Sensor Back to the Test Point/ System
                if (userPromptEnabled)
                    driverConnect.TryReconnect("PS_"+channelLetter, "Re-Connect Power Sensor connected to Channel " + channelLetter + " to it's original location", "Calibrate Power Meter", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, out cancelRetry);

                // Log the commands error message, if necessary
                if (err != Errors.NoError)
                {
                    // Reached when the last write returned an error, or when a failure went
                    // through the prompt. A failure without prompts leaves err holding the write's
                    // own code, so it is logged here only if that write failed.
                    common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage( "An error occurred while attempting to Calibrate the device."));
                }

                //-----------------------------------------------------------------------------

            }
            // Reset the standard DIO timeout
            this.DIO.TimeOutmSec = savedTimeout;
            
            // Passed or Failed once the calibration branch ran. Timedout when the first prompt
            // returned anything other than OK.
            return calResult;
        }
       
        /// <summary>
        /// Zeroes one channel with a single command. It waits on a blocking *OPC? query instead of
        /// polling a status register, then judges the result from one error-queue read. Unlike
        /// CalibratePowerMeter, it never offers a Retry.
        /// </summary>
        public PwrMtrChannelCal ZeroPowerMeter(PwrMtrChannel channel, DisplayUserPrompt displayUserPrompt)
        {
            //-----------------------------------------------------------------------------
            Errors err = Errors.NoError;
            // Used here for the channel letter. The header below converts the channel again,
            // producing the same number.
            int zeroChannelValue = ConvertChannelEnum(channel);
            double savedTimeout = this.DIO.TimeOutmSec;
            // Added to the 30000 ms zero time, so the I/O timeout becomes 30000 + 50000 = 80000 ms
            // while zeroing.
            int zeroTimeoutMargin = 50000;
            double zeroWaitTimeout = 30.0 * 1000; //Zeroing can take 30 seconds.
            // OK lets the path without prompts go straight to zeroing. The first prompt may
            // overwrite it.
            DialogResult cancelRetry = DialogResult.OK;
            bool userPromptEnabled = false;
            string channelLetter = convertChannelNumberToLetter(zeroChannelValue);
            // Stays Timedout only when the first prompt returns something other than OK.
            PwrMtrChannelCal calResult = PwrMtrChannelCal.Timedout;
            System.Text.StringBuilder calibrationCmd = new System.Text.StringBuilder("CALibration");
            //-----------------------------------------------------------------------------
            //SETUP
            //----------
            // Set the DIO standard timeout for the Zeroing Process
            this.DIO.TimeOutmSec = zeroWaitTimeout+zeroTimeoutMargin;

            // Prompt User if DisplayUserPrompt is selected
            if (displayUserPrompt != DisplayUserPrompt.NoPrompt) 
            {
                userPromptEnabled = true;
                // Any result other than OK skips zeroing entirely. The method then only restores
                // the timeout and returns Timedout.
                driverConnect.TryConnect("PS_"+channelLetter, "Disconnect Power Sensor connected to Channel " + channelLetter + " from any Power Source...", "Zero Power Meter", MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1, out cancelRetry);
            }

            //-----------------------------------------------------------------------------
            //TEST
            //--------
            if (cancelRetry == DialogResult.OK) 
            {

                common.LogInfo(LogVerbosityEnum.Low, "Zero'ing the Power Sensor...", 10);
                // Produces for example CALibration1:ZERO:AUTO ONCE for a channel with value 1.
                calibrationCmd.Append(ConvertChannelEnum(channel));
                calibrationCmd.Append(":ZERO:AUTO ONCE");
                // Clears status first so the single error-queue read below reflects only this zero
                // operation.
                ClearStatus();
                // Enables the Operation Complete bit, as the calibration path does.
                StandardEventEnableRegister = 1;
                // A failed write is kept in err, but the wait, the error check and the prompts
                // below still run.
                err = common.WriteDevice(calibrationCmd.ToString());

                // *OPC? answers only after pending operations finish. This read, under the 80000
                // ms timeout, is therefore the step that waits for zeroing to end.
                GetOperationComplete();
                // Logged once the wait returns, whether it ended on completion or on a failed
                // read.
                common.LogInfo(LogVerbosityEnum.Low, "Zeroing Power Meter --> COMPLETE");
                // The error-queue entry is read once. A reply containing "-231" is a failed zero,
                // any other reply a pass.
                if (SystemErrorMessage.Contains("-231")) //Zero failed
                {
                    calResult = PwrMtrChannelCal.Failed;
                }
                else
                {
                    calResult = PwrMtrChannelCal.Passed;
                }
                
                // The reconnect prompt follows both a pass and a failure. Its out value replaces
                // cancelRetry, which nothing reads afterwards.
                if (userPromptEnabled)
                {
                    driverConnect.TryReconnect("PS_"+channelLetter, "Re-Connect Power Sensor connected to Channel " + channelLetter + " to it's original location", "Zero Power Meter", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, out cancelRetry);
                }
                
                // Log the commands error message, if necessary
                if (err != Errors.NoError || calResult == PwrMtrChannelCal.Failed)
                {
                    // Success needs both a good write and no zeroing error from the instrument's
                    // error queue.
                    common.LogInfo(LogVerbosityEnum.HiddenYellowAndLogFail, "An error occurred while attempting to zero the device.");
                } 
                else
                {
                    // Reached only when the write succeeded and the error queue did not report
                    // -231.
                    common.LogInfo(LogVerbosityEnum.Low, "Power Sensor Zero Complete -> SUCCESSFUL");
                }

                //-----------------------------------------------------------------------------
            }
            // Reset the standard DIO timeout
            this.DIO.TimeOutmSec = savedTimeout;
            
            // Passed or Failed once zeroing ran. Otherwise Timedout.
            return calResult;
        }
        /// <summary>
        /// Runs zeroing and calibration as one query whose reply, +0 or +1, is the verdict, instead
        /// of reading the error queue. The prompts, the Retry handling and the timeout restore
        /// follow CalibratePowerMeter.
        /// </summary>
        public PwrMtrChannelCal ZeroAndCalibrate(PwrMtrChannel channel, DisplayUserPrompt displayUserPrompt)
        {
            //-----------------------------------------------------------------------------
            Errors err = Errors.NoError;
            int calChannelValue = ConvertChannelEnum(channel);
            // Receives each query reply. Its trimmed, upper-cased text alone decides the verdict
            // in the switch below.
            string zeroCalResult = "";
            double savedTimeout = this.DIO.TimeOutmSec;
            // This first value of 50000 ms is replaced below by the same figure computed from
            // zerocalTimeout.
            double zeroCalWaitTimeout = 50.0 * 1000;
            // Given in seconds. Multiplied by 1000.0 below, it yields the 50000 ms I/O timeout.
            int zerocalTimeout = 50; //Zeroing and Calibration combined can take up to 50 seconds.
            bool userPromptEnabled = false;
            DialogResult cancelRetry = DialogResult.OK;
            string channelLetter = convertChannelNumberToLetter(calChannelValue);

            // This stays Timedout when the operator cancels at the first prompt or a read fails.
            // The loop below sets Passed on a "+0" reply and Failed on a "+1" reply.
            PwrMtrChannelCal calResult = PwrMtrChannelCal.Timedout;
            System.Text.StringBuilder calibrationCmd = new System.Text.StringBuilder("CALibration");
            //-----------------------------------------------------------------------------
            //SETUP
            //----------
            // Set the DIO standard timeout to the largest possible as known at this time
            zeroCalWaitTimeout = zerocalTimeout * 1000.0;
            // The combined query blocks until the device replies, so this read may need up to
            // 50000 ms.
            this.DIO.TimeOutmSec = zeroCalWaitTimeout;
            // Logged before the prompt, so it appears even when the operator cancels.
            common.LogInfo(LogVerbosityEnum.Low, "Zeroing and Calibrating the Power Meter...", 15);

            // Prompt User if DisplayUserPrompt is selected
            if (displayUserPrompt != DisplayUserPrompt.NoPrompt) 
            {
                userPromptEnabled = true;
                // Only OK enters the zero-and-calibrate branch. Any other answer restores the
                // timeout and returns Timedout.
                driverConnect.TryConnect("PS_"+channelLetter, "Connect Power Sensor connected to Channel " + channelLetter + " to the Power Reference Output on the Power Meter ", "Calibrate Power Meter", MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1, out cancelRetry);
            }

            //-----------------------------------------------------------------------------
            //TEST
            //--------
            if (cancelRetry == DialogResult.OK) 
            {
                //Zero and Cal Begin
                //----------------------
                calibrationCmd.Append(ConvertChannelEnum(channel).ToString());
                // Gives for example CALibration1:ALL? for channel value 1. ReadDevice sends this
                // text and fills zeroCalResult with the reply.
                calibrationCmd.Append(":ALL?");
                // *CLS runs before the query. This procedure does not write *ESE, unlike the other
                // two.
                ClearStatus();
                // The query is repeated with no delay until a "+0" or "+1" reply, a failed read or
                // a Cancel ends the loop. Any other reply falls to the default case and queries
                // again.
                do
                {
                    // Each pass re-sends the query, which repeats the whole zero and calibration.
                    // The 50000 ms timeout bounds how long the reply may take.
                    err = common.ReadDevice(calibrationCmd.ToString(), ref zeroCalResult);
                    // Matching is case-insensitive and ignores surrounding whitespace; a reply in
                    // another format keeps looping.
                    switch (zeroCalResult.Trim().ToUpper()) 
                    {
                            // Zero and Calibration Passed...
                        case "+0":
                            common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage( "Zero and Calibration returned a Passed condition."));
                            // Cancel here only ends the loop after a pass.
                            cancelRetry = DialogResult.Cancel;
                            calResult = PwrMtrChannelCal.Passed;
                            break;

                            // Zero and Calibration Failed...
                        case "+1":
                            common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("Zero and Calibration returned a Failed condition."));
                            // With prompts, Retry runs the query again and Cancel ends the loop.
                            // Without prompts, the first +1 reply ends it.
                            if (userPromptEnabled)
                            {
                                driverConnect.TryConnect("PS_"+channelLetter, "Zero and Calibrate Failed for Power Sensor connected to Channel " + channelLetter + ", Press the Retry button to try again or press Cancel.", "Calibrate Power Meter", MessageBoxButtons.RetryCancel, MessageBoxDefaultButton.Button1, out cancelRetry);
                                err = Errors.Error;
                            }
                            else
                            {
                                cancelRetry = DialogResult.Cancel;
                            }
                            // Failed stays the result unless a retried query later returns +0.
                            calResult = PwrMtrChannelCal.Failed;
                            // Set on both the prompt path and the path without prompts, so every
                            // +1 reply leads to the error log at teardown.
                            err = Errors.Error;                          
                            break;
                            // Zero and Calibration still in progress...
                        default:                           
                            // A failed read ends the loop and leaves Timedout.
                            if (err != Errors.NoError) cancelRetry = DialogResult.Cancel;
                            break;
                    }
                } while (cancelRetry != DialogResult.Cancel);

                //Zero and Cal End
                //-----------------
                
                // Re-Connect Power Sensor connected Channel to Re-Connect the Power Sensor Back to the Test Point/ System
                if (userPromptEnabled)
                    driverConnect.TryReconnect("PS_"+channelLetter, "Re-Connect Power Sensor connected to Channel " + channelLetter + " to it's original location", "Calibrate Power Meter", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, out cancelRetry);
                
                // Log the commands error message, if necessary
                if (err != Errors.NoError)
                {
                    // Reached after any +1 reply, or after a read that failed and ended the loop.
                    common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to zero and Calibrate the device."));
                }

            }
            // Reset the standard DIO timeout
            this.DIO.TimeOutmSec = savedTimeout;
            //-----------------------------------------------------------------------------
            common.LogInfo(LogVerbosityEnum.Low, "Zeroing and Calibrating complete");
            // Passed or Failed from the last recognised reply. Timedout when the first prompt was
            // not OK, or when a read failed before any +0 or +1 arrived.
            return calResult;
        }
        //*********************************************************************************
        //*                                                                               *
        //*  Conversion Methods                                                           *
        //*                                                                               *
        //*********************************************************************************
        public int ConvertStateRegisterEnum(PwrMtrStateRegister value)
        {
            // Returns the state-register selector's underlying integer.
            int returnValue = 0;
            
            // The parse of ToString() round-trips through the name and yields the enum's
            // underlying integer. A value with no defined name comes back as its number. The same
            // pattern is used in the converters below.
            returnValue = (int)Enum.Parse(typeof(PwrMtrStateRegister), value.ToString(), true);
            
            return returnValue;
        }

        /// <summary>
        /// Every channel-addressed header in this class takes its number from here. For example, a
        /// channel with value 2 yields SENSe2, TRIGger2 or DISPlay:WINDow2.
        /// </summary>
        public int ConvertChannelEnum(PwrMtrChannel value)
        {
            int channelValue = 0;
            
            channelValue = (int)Enum.Parse(typeof(PwrMtrChannel), value.ToString(), true);
            
            return channelValue;
        }

        /// <summary>
        /// Supplies the number after NUMeric in the numeric-display resolution command. For
        /// example, value 2 gives NUMeric2.
        /// </summary>
        public int ConvertNumericDisplayChannelEnum(PwrMtrNumericDisplay value)
        {
            int returnValue = 0;
            
            returnValue = (int)Enum.Parse(typeof(PwrMtrNumericDisplay), value.ToString(), true);
            
            return returnValue;
        }

        /// <summary>
        /// Supplies the number after CSET in the calibration-table commands. For example, value 1
        /// gives CSET1.
        /// </summary>
        public int ConvertCalTableEnum(PwrMtrCalTableSet value)
        {
            int returnValue = 0;
            
            returnValue = (int)Enum.Parse(typeof(PwrMtrCalTableSet), value.ToString(), true);
            
            return returnValue;
        }

        /// <summary>
        /// Returns the speed enum's underlying integer, using the same name round trip as the other
        /// converters.
        /// </summary>
        public int ConvertChannelSpeedEnum(PwrMtrChannelSpeed value)
        {
            int returnValue = 0;
            
            returnValue = (int)Enum.Parse(typeof(PwrMtrChannelSpeed), value.ToString(), true);
            
            return returnValue;
        }

        /// <summary>
        /// Returns the range enum's underlying integer. SetPowerSensorRange maps its values itself
        /// and does not call this.
        /// </summary>
        public int ConvertSensorRangeEnum(PwrMtrSensorRange value)
        {
            int returnValue = 0;
            
            returnValue = (int)Enum.Parse(typeof(PwrMtrSensorRange), value.ToString(), true);
            
            return returnValue;
        }

        public string GenerateSensorListCmdSyntax(PwrMtrSensorList sensorList)
        {
            string returnValue = "";

            switch (sensorList)
            {
                case PwrMtrSensorList.ChannelA:
                    returnValue = "(@1)";
                    break;
                
                case PwrMtrSensorList.ChannelB:
                    returnValue = "(@2)";
                    break;
                
                case PwrMtrSensorList.ChannelAB:
                    returnValue = "(@1),(@2)";
                    break;

                case PwrMtrSensorList.ChannelBA:
                    returnValue = "(@2),(@1)";
                    break;

                // ChannelList1 and ChannelList2 produce the same text as ChannelAB and ChannelBA.
                case PwrMtrSensorList.ChannelList1:
                    returnValue = "(@1),(@2)";
                    break;
                 case PwrMtrSensorList.ChannelList2:
                     returnValue = "(@2),(@1)";
                    break;

                // Any other value is logged as invalid and falls back to (@1), so the caller still
                // receives a single-channel list.
                default:
                    returnValue = "(@1)";
                    common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage(sensorList.ToString() + " is not a valid selection type."));
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// ThreePlaces returns 0; every other value returns its underlying integer. The two
        /// resolution setters below write 3 for ThreePlaces themselves, so they never receive the
        /// 0.
        /// </summary>
        public int ConvertDisplayResolution(PwrMtrDisplayResolution value)
        {
            // The starting 1 is always replaced by one of the two branches.
            int returnValue = 1;

            if (value != PwrMtrDisplayResolution.ThreePlaces)
            {
                returnValue = (int)Enum.Parse(typeof(PwrMtrDisplayResolution), value.ToString(), true);
            }
            else
            {
                returnValue = 0;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the enum member's name as text, which serves as the table name. A value with no
        /// defined name comes back as its digits.
        /// </summary>
        public string ExtractSensorCalTableName(PwrMtrCalTables value)
        {
            string returnValue = "";

            returnValue = value.ToString();

            return returnValue;
        }

        /// <summary>
        /// Starts from :SCALar:POWer:AC and appends the sub-node for the measurement. For example,
        /// RatioRelative gives :SCALar:POWer:AC:RATio:RELative. Any unmatched value returns the
        /// base text unchanged.
        /// </summary>
        public string GenerateMeasureTypeCmdSyntax(PwrMtrMeasurementType measurement)
        {
            StringBuilder type = new StringBuilder(":SCALar:POWer:AC");

            switch (measurement)
            {
                case PwrMtrMeasurementType.DifferenceAbsolute:
                    type.Append(":DIFFerence");
                    break;

                case PwrMtrMeasurementType.DifferenceRelative:
                    type.Append(":DIFFerence:RELative");
                    break;

                case PwrMtrMeasurementType.RatioAbsolute:
                    type.Append(":RATio");
                    break;

                case PwrMtrMeasurementType.RatioRelative:
                    type.Append(":RATio:RELative");
                    break;

                case PwrMtrMeasurementType.Relative:
                    type.Append(":RELative");
                    break;

                default:
                    break;
            }

            return type.ToString();
        }
        /// <summary>
        /// Maps 2 to B and every other number, including 1, 0 and out-of-range values, to A.
        /// </summary>
        public string convertChannelNumberToLetter(int channelValue)
        {
            string channelLetter = "A";

            switch (channelValue)
            {

                case 2:
                    channelLetter = "B";
                    break;

            }
            return channelLetter;
        }

        //*********************************************************************************
        //*                                                                               *
        //*  Common commands                                                              *
        //*                                                                               *
        //*********************************************************************************

        //'******************************************
        //'** ClearStatus
        //** This subroutine resets the status reporting functions. This resets the operation state register, 
        //** measurement event register, standard operation registers, trigger registers, status byte 
        //** register; and sets the preset values on the error queue enable registers.
        //** Syntax: *CLS

        //'**
        public void ClearStatus()
        {
            // *CLS failures are logged, not thrown, so callers continue with whatever status the
            // meter already held.
            Errors err = Errors.NoError;
            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Clearing the Status Byte"));
            err = common.WriteDevice("*CLS");
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to clear the Status Byte"));
            }
        }

        //**** Event Register Commands ****// 
        // The following commands deal with the IEEE-488 Standard Event Register
        // and others that are readable.

        //'**
        public int StandardEventEnableRegister
        {
            // Write-only. Each assignment sends *ESE followed by the value as decimal text; for
            // example, 1 gives *ESE 1.
            set
            {
                Errors err = Errors.NoError;
                common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Event Status Enable Register..."));
                err = common.WriteDevice("*ESE " + value);
                if (err != Errors.NoError)
                {
                    common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to set the Event Status Register."));
                }
            }
        }

        //'**
        public bool IsCalibrating(PwrMtrChannel channel)
        {
            // Reports whether the given channel is still calibrating. The calibration loop calls
            // it every 100 ms until it returns false.
            Errors err = Errors.NoError;
            int calValue = 0;

            int channelValue = ConvertChannelEnum(channel);
            bool returnValue = false;
            
            // A condition register reflects the current state rather than latched events, so
            // repeated reads follow the calibration as it runs.
            err = common.ReadDevice("STATus:OPERation:CALibrating:SUMMary:CONDition?", ref calValue);
            // The channel's integer is the position argument given to BitState together with the
            // register value.
            returnValue = binaryLibrary.BitState(calValue, channelValue);

            return returnValue;
        }

        public string SystemErrorMessage
        {
            // Each get sends SYSTem:ERRor? and returns the raw reply. SCPI removes the entry it
            // reports, so every read consumes one error, and callers should keep the result of a
            // single read.
            get
            {
                Errors err = Errors.NoError;
                string returnValue = "";

                common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Querying for System Error Message"));
                err = common.ReadDevice("SYSTem:ERRor?", ref returnValue);

                if (err != Errors.NoError)
                {
                    common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An Error occurred while attempting to query the system error message"));
                }

                return returnValue;
            }
        }

        //**** Completion Queries ****//
        public bool GetOperationComplete()
        {
            // Returns true when the *OPC? reply parses as an integer under the invariant culture,
            // whatever that integer is. For example, "1" gives true, while an empty or non-numeric
            // reply gives false.
            Errors err = Errors.NoError;
            string operationComplete = "";
            bool returnValue = false;

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Querying for operation complete"));
            // *OPC? answers only once pending operations complete, so this read waits under
            // whatever I/O timeout the caller has set.
            err = common.ReadDevice("*OPC?", ref operationComplete);

            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to query for the operation complete state"));
            }
            
            // Parse exceptions are caught and discarded, leaving the result false.
            try
            {
                int.Parse(operationComplete, CultureInfo.InvariantCulture);
                returnValue = true;
            }
            catch (Exception)
            {
            }

            return returnValue;
        }

        //*********************************************************************************
        //*                                                                               *
        //*  Calibration commands                                                         *
        //*                                                                               *
        //*********************************************************************************

        //******** Calibration selection procedure ********//
        // To select and use a calibration factors table
        // 1) Select the table (forms set)
        // 2) Recall the stored calibration factor and table label
        //'**
        public void SetCalibrationTableState(PwrMtrChannel channel, PwrMtrCalTableSet cset, OnOff state)
        {
            Errors err = Errors.NoError;
            // Builds for example SENSe1:CORRection:CSET1:STATe ON. An OnOff value other than On or
            // Off sends the header with its trailing space and no argument.
            StringBuilder cmd = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Calibration Table State..."));
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":CORRection:CSET");
            cmd.Append(ConvertCalTableEnum(cset));
            cmd.Append(":STATe ");
            switch (state)
            {
                case OnOff.Off:
                    cmd.Append("OFF");
                    break;

                case OnOff.On:
                    cmd.Append("ON");
                    break;

                default:
                    break;
            }
            err = common.WriteDevice(cmd.ToString());

            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Calibration Table State."));
            }
        }


        //'**
        public void SetCalibrationTableName(PwrMtrChannel channel, PwrMtrCalTableSet cset, string tableName)
        {
            Errors err;
            char quote = '"';
            // Builds SENSe<ch>:CORRection:CSET<set>:SELect followed by the quoted name. For
            // example, SENSe1:CORRection:CSET1:SELect "DEFAULT".
            StringBuilder cmd = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Calibration Table Name..."));
            // An empty name is replaced by DEFAULT. tableName must not be null, because its Length
            // is read here first.
            if (tableName.Length == 0)
            {
                tableName = "DEFAULT";
            }
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":CORRection:CSET");
            cmd.Append(ConvertCalTableEnum(cset));
            cmd.Append(":SELect ");
            // The name is placed between double quote characters exactly as given.
            cmd.Append(quote.ToString() + tableName + quote.ToString());

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Calibration Table Name."));
            }

        }

        //*********************************************************************************
        //*                                                                               *
        //*  Measurement commands                                                         *
        //*                                                                               *
        //*********************************************************************************

        //'**
        public double ReadExpectedPower(PwrMtrChannel window)
        {
            Errors err = Errors.NoError;
            // Builds READ<ch>:SCALar:POWer:AC?, for example READ1:SCALar:POWer:AC?, and returns
            // the reply parsed as a double.
            StringBuilder cmd = new StringBuilder("READ");
            string queryResult = "";
            double savedTimeoutValue = this.DIO.TimeOutmSec;
            // A READ query takes a fresh measurement before replying, so the timeout is raised to
            // 40000 ms. The finally block restores it.
            this.DIO.TimeOutmSec = 40000; //40 sec for reading

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Querying device for expected Power reading..."));
            cmd.Append(ConvertChannelEnum(window));
            cmd.Append(":SCALar:POWer:AC?");

            // A failed read is only logged. The parse below then decides whether the method
            // returns a value or throws.
            err = common.ReadDevice(cmd.ToString(), ref queryResult);

            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to query the device for an expected Power reading."));
            }

            try
            {
                // The invariant culture parses a reply such as -1.234E+01 as -12.34 regardless of
                // the machine's locale.
                return double.Parse(queryResult, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // A parse exception goes back to the caller. The finally block still restores the
                // timeout first.
                throw ex;
            }
            finally
            {
                // Runs on both the normal return and the exception path.
                this.DIO.TimeOutmSec = savedTimeoutValue;
            }
        }

        //*********************************************************************************
        //*                                                                               *
        //*  System Related commands                                                      *
        //*                                                                               *
        //*********************************************************************************

        //** Reset Command
        public void Reset()
        {
            Errors err = Errors.NoError;

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Sending the Reset command..."));
            // *RST returns the meter to its reset settings. A failure is logged, not thrown.
            err = common.WriteDevice("*RST");
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to send the Reset command."));
            }
        }

        //*********************************************************************************
        //*                                                                               *
        //*  Measurement Configuration commands                                           *
        //*                                                                               *
        //*********************************************************************************

        //'**
        public void SetMeasurementUnits(PwrMtrChannel window, PwrMtrDisplayUnits units)
        {
            Errors err = Errors.NoError;
            // Builds UNIT<ch>:POWer followed by DBM or W. Any other unit value sends no argument.
            StringBuilder cmd = new StringBuilder("UNIT");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Display Units..."));
            cmd.Append(ConvertChannelEnum(window));
            cmd.Append(":POWer ");
            switch (units)
            {
                case PwrMtrDisplayUnits.dBm:
                    cmd.Append("DBM");
                    break;

                case PwrMtrDisplayUnits.W:
                    cmd.Append("W");
                    break;

                default:
                    break;
            }
            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to set the display units."));
            }
        }

        //'**
        public void SetAutoRangeState(PwrMtrChannel channel, OnOff state)
        {
            Errors err = Errors.NoError;
            // Builds for example SENSe1:POWer:AC:RANGE:AUTO ON. Other state values send the header
            // without an argument.
            StringBuilder cmd = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Auto Range State..."));
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":POWer:AC:RANGE:AUTO ");
            switch (state)
            {
                case OnOff.Off:
                    cmd.Append("OFF");
                    break;

                case OnOff.On:
                    cmd.Append("ON");
                    break;

                default:
                    break;
            }
            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Auto Range State."));
            }
        }
        //'**
        public void SetPowerSensorRange(PwrMtrChannel channel, PwrMtrSensorRange range)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Sensor Range..."));
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":POWer:AC:RANGe ");
            // Writes 0 for LowPower and 1 for HighPower, mapped here directly. Any other value
            // sends no argument.
            switch (range)
            {
                case PwrMtrSensorRange.LowPower:
                    cmd.Append("0");
                    break;

                case PwrMtrSensorRange.HighPower:
                    cmd.Append("1");
                    break;

                default:
                    break;
            }

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Sensor Range."));
            }
        }

        //*********************************************************************************
        //*                                                                               *
        //*  Trigger Subsystem Related commands                                           *
        //*                                                                               *
        //*********************************************************************************

        //*********************************************************************************
        //*                                                                               *
        //*  Initiate Subsystem Commands                                                  *
        //*                                                                               *
        //*********************************************************************************

        //'**
        public void InitiateContinousTriggerState(PwrMtrChannel channel, OnOff state)
        {
            Errors err = Errors.NoError;
            // Builds for example INITiate1:CONTinuous ON. The switch has no default, so other
            // values leave the header ending in a space.
            StringBuilder cmd = new StringBuilder("INITiate");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Initiate Continuous State..."));
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":CONTinuous ");
            switch (state)
            {
                case OnOff.Off:
                    cmd.Append("OFF");
                    break;

                case OnOff.On:
                    cmd.Append("ON");
                    break;
            }

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to set the Initiate Continuous State."));
            }

        }
        //'**
        public void SetTriggerSource(PwrMtrChannel channel, PwrMtrTriggerSource trigger)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("TRIGger");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Sending the Trigger Source command..."));
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":SOURce ");
            // Appends BUS, HOLD or IMMediate after TRIGger<ch>:SOURce, for example TRIGger1:SOURce
            // IMMediate. Other values send no argument.
            switch (trigger)
            {
                case PwrMtrTriggerSource.Bus:
                    cmd.Append("BUS");
                    break;

                case PwrMtrTriggerSource.Hold: //Continuous
                    cmd.Append("HOLD");
                    break;

                case PwrMtrTriggerSource.Immediate:
                    cmd.Append("IMMediate");
                    break;

                default:
                    break;
            }
            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to send the Trigger Source command."));
            }
        }

        //'**
        public void SetTriggerDelayState(PwrMtrChannel channel, OnOff state)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("TRIGger");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Trigger Delay State command..."));
            cmd.Append(ConvertChannelEnum(channel));
            // Builds TRIGger<ch>:DELay:AUTO followed by OFF or ON.
            cmd.Append(":DELay:AUTO ");
            switch (state)
            {
                case OnOff.Off:
                    cmd.Append("OFF");
                    break;

                case OnOff.On:
                    cmd.Append("ON");
                    break;

                default:
                    break;
            }
            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to set the Trigger Delay State command."));
            }

        }


        //*********************************************************************************
        //*                                                                               *
        //*  SENSE Subsystem Commands                                                     *
        //*                                                                               *
        //*********************************************************************************

        //'**
        public void SetAveragingState(PwrMtrChannel channel, OnOff state)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Averaging State..."));
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":AVERage:STATe ");
            // The header already ends in a space and the argument adds one more, so the text reads
            // SENSe1:AVERage:STATe followed by two spaces and ON.
            switch (state)
            {
                case OnOff.Off:
                    cmd.Append(" OFF");
                    break;

                case OnOff.On:
                    cmd.Append(" ON");
                    break;

                default:
                    break;
            }
            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Averaging State."));
            }
        }
        //'**
        public void SetAutoAveragingType(PwrMtrChannel channel, PwrMtrAutoAveraging state)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Channel Averaging Type..."));
            cmd.Append(ConvertChannelEnum(channel));
            // This header has no trailing space; each argument carries its own. For example,
            // SENSe1:AVERage:COUNt:AUTO ONCE.
            cmd.Append(":AVERage:COUNt:AUTO");
            switch (state)
            {
                case PwrMtrAutoAveraging.Off:
                    cmd.Append(" OFF");
                    break;

                case PwrMtrAutoAveraging.On:
                    cmd.Append(" ON");
                    break;

                case PwrMtrAutoAveraging.Once:
                    cmd.Append(" ONCE");
                    break;

                default:
                    break;
            }
            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Channel Averaging Type."));
            }
        }
        //'**
        public void SetAutoStepDetection(PwrMtrChannel channel, OnOff state)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Channel Auto Step Detection..."));
            cmd.Append(ConvertChannelEnum(channel));
            // Builds SENSe<ch>:AVERage:SDETect ON or OFF. Other values send the bare header.
            cmd.Append(":AVERage:SDETect");
            switch (state)
            {
                case OnOff.Off:
                    cmd.Append(" OFF");
                    break;

                case OnOff.On:
                    cmd.Append(" ON");
                    break;
            }
            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Channel Averaging Type."));
            }

        }
        //'**
        public void SetAveragingFilterLength(PwrMtrChannel channel, int filterLength)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("SENSe");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Channel Averaging Filter Length..."));
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":AVERage:COUNt");
            // The length is written as given, with no range check here. For example, 16 gives
            // SENSe1:AVERage:COUNt 16.
            cmd.Append(" " + filterLength);

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Channel Averaging Filter Length."));
            }

        }
        //'**
        public void SetSensorFrequencyHz(PwrMtrChannel channel, PwrMtrSensorFrequencyType type, double frequency)
        {
            Errors err = Errors.NoError;
            double savedTimeout = this.DIO.TimeOutmSec;
            StringBuilder cmd = new StringBuilder("SENSe");
            // Raised to 45000 ms for this write and restored after it.
            this.DIO.TimeOutmSec = 45000;

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Frequency..."));
            cmd.Append(ConvertChannelEnum(channel));
            cmd.Append(":FREQuency");
            // Continuous adds :CW and FixedFrequency adds :FIXed. MinimumFrequency and any other
            // value add nothing, leaving SENSe<ch>:FREQuency.
            switch (type)
            {
                case PwrMtrSensorFrequencyType.Continuous:
                    cmd.Append(":CW");
                    break;

                case PwrMtrSensorFrequencyType.FixedFrequency:
                    cmd.Append(":FIXed");
                    break;

                case PwrMtrSensorFrequencyType.MinimumFrequency:
                    break;
            }
            // The invariant culture keeps a period as the decimal separator. For example,
            // 50000000.5 on a channel with value 1 as Continuous gives SENSe1:FREQuency:CW
            // 50000000.5Hz.
            cmd.Append(" " + frequency.ToString(CultureInfo.InvariantCulture));
            cmd.Append("Hz");

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to Set the Frequency."));
            }

            // Restored after the write whether it succeeded or failed.
            this.DIO.TimeOutmSec = savedTimeout;
        }

        //*********************************************************************************
        //*                                                                               *
        //*  Display Subsystem Commands                                                   *
        //*                                                                               *
        //*********************************************************************************

        //'**
        internal virtual void SelectDisplayWindow(PwrMtrChannel window)
        {
            Errors err = Errors.NoError;
            // Sends DISPlay:WINDow<n>:SELect. The method is virtual, so a subclass can send a
            // different command.
            StringBuilder cmd = new StringBuilder("DISPlay:WINDow");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Selecting the Display window..."));
            cmd.Append(ConvertChannelEnum(window));
            cmd.Append(":SELect");

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to select the display window."));
            }
        }

        //'**
        internal virtual void SetWindowResolution(PwrMtrChannel window, PwrMtrDisplayResolution resolution)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("DISPlay:WINDow");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Display Resolution..."));
            cmd.Append(ConvertChannelEnum(window));
            cmd.Append(":RESolution ");
            // ThreePlaces writes 3 directly. Any other value writes its underlying number from
            // ConvertDisplayResolution.
            if (resolution == PwrMtrDisplayResolution.ThreePlaces)
            {
                cmd.Append("3");
            }
            else
            {
                cmd.Append(ConvertDisplayResolution(resolution));
            }

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to set the display resolution."));
            }
            
        }

        /// <summary>
        /// Like SetWindowResolution, but addresses a numeric display inside the window. For
        /// example, window and display values 1 and 2 with ThreePlaces give
        /// DISPlay:WINDow1:NUMeric2:RESolution 3.
        /// </summary>
        internal virtual void SetWindowResolution_N1914A(PwrMtrChannel window, PwrMtrNumericDisplay numericDisp, PwrMtrDisplayResolution resolution)
        {
            Errors err = Errors.NoError;
            StringBuilder cmd = new StringBuilder("DISPlay:WINDow");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Display Resolution..."));
            cmd.Append(ConvertChannelEnum(window));
            cmd.Append(":NUMeric");
            cmd.Append(ConvertNumericDisplayChannelEnum(numericDisp));
            cmd.Append(":RESolution ");
            if (resolution == PwrMtrDisplayResolution.ThreePlaces)
            {
                cmd.Append("3");
            }
            else
            {
                cmd.Append(ConvertDisplayResolution(resolution));
            }

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to set the display resolution."));
            }
        }

        //'**
        internal virtual void SetWindowState(PwrMtrChannel window, OnOff state)
        {
            Errors err = Errors.NoError;
            // Sends DISPlay:WINDow<n>:STATe followed by ON or OFF. Any other value sends no
            // argument.
            StringBuilder cmd = new StringBuilder("DISPlay:WINDow");

            common.LogDebugInfo(LogVerbosityEnum.Man, common.createLogMessage("Setting the Display Window State..."));
            cmd.Append(ConvertChannelEnum(window));
            cmd.Append(":STATe ");
            switch (state)
            {
                case OnOff.Off:
                    cmd.Append("OFF");
                    break;

                case OnOff.On:
                    cmd.Append("ON");
                    break;

                default:
                    break;
            }

            err = common.WriteDevice(cmd.ToString());
            if (err != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.HiddenYellowAndLogFail, common.createLogMessage("An error occurred while attempting to set the display window state."));
            }
        }
    }
}
