/*
 * Reads the meter's status registers by sending IEEE 488.2 and SCPI status queries through the
 * common library and parsing each reply as an integer. DeviceStatusRegister and
 * QuestionableRegister raise the TimeOutmSec of the shared IDirectIO to 30000 for their query,
 * then restore the earlier value in a finally block. The other reads use whatever timeout is set.
 * If the reply will not parse, the device-status read returns 0 and the others throw. Clearing
 * status, the event enable register and the calibration check are handed to the unique library.
 * Initialize must be called first.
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
	#region PwrMtrStatus_xx class definition
    public class PwrMtrStatus_xx : PwrMtrStatus
    {
        #region Overriden Members

        //################################################ 

        public override void ClearStatus()
        {
            // Forwards to the unique library; no command is built here.
            unique.ClearStatus();
        }

        //################################################ 

        public override int DeviceStatusRegister
        {
            // The timeout is saved before being raised to 30000 ms so that the finally can put it
            // back, on both the normal return and the caught-exception path. A reply that is empty
            // or not an integer, such as after a failed read, returns 0. Callers cannot tell that
            // 0 apart from a register with no bits set.
            get
            {
                Errors errorCode = Errors.NO_ERROR;

                StringBuilder cmdBuf = new StringBuilder(":STATus:DEVice:CONDition?");

                string txnBuf = "";
                double previousTimeOut = DIO.TimeOutmSec;
                DIO.TimeOutmSec = 30000;

                common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Querying the Device Status Register..."));
                errorCode = common.ReadDevice(cmdBuf.ToString(), ref txnBuf);
                if (errorCode != Errors.NO_ERROR)
                {
                    common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to query the Device Status Register."));
                }

                // return the register value
                try
                {
                    return (int.Parse(txnBuf, CultureInfo.InvariantCulture));
                }
                catch (Exception)
                {
                    return 0; ;
                }
                finally
                {
                     DIO.TimeOutmSec = previousTimeOut;
                }

            }
        }

        //################################################ 

        public override int StandardEventRegister
        {
            // Queries *ESR? with the current timeout. Under IEEE 488.2, reading this register also
            // clears it in the meter, so each read shows only the events since the previous read.
            // A failed read is only logged; if the reply is then not an integer, the
            // FormatException reaches the caller.
            get
            {
                Errors errorCode = Errors.NO_ERROR;

                StringBuilder cmdBuf = new StringBuilder("*ESR?");

                string txnBuf = "";
                int statusReg = 0;

                common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Querying the Device Status Register..."));
                errorCode = common.ReadDevice(cmdBuf.ToString(), ref txnBuf);
                if (errorCode != Errors.NO_ERROR)
                {
                    common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to query the Device Status Register."));
                }

                // return the register value
                try
                {
                    statusReg = (int.Parse(txnBuf, CultureInfo.InvariantCulture));
                }
                catch (Exception e)
                {
                    throw e;
                }

                return statusReg;
            }
        }

        //################################################ 

        public override int StatusByte
        {
            // Queries *STB? with the current timeout. Under IEEE 488.2 this reads the status byte
            // without clearing it. Parse failures reach the caller, as in StandardEventRegister.
            get
            {
                Errors errorCode = Errors.NO_ERROR;

                StringBuilder cmdBuf = new StringBuilder("*STB?");

                string txnBuf = "";
                int statusReg = 0;

                common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Querying the Device Status Register..."));
                errorCode = common.ReadDevice(cmdBuf.ToString(), ref txnBuf);
                if (errorCode != Errors.NO_ERROR)
                {
                    common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to query the Device Status Register."));
                }

                // return the register value
                try
                {
                    statusReg = (int.Parse(txnBuf, CultureInfo.InvariantCulture));
                }
                catch (Exception e)
                {
                    throw e;
                }

                return statusReg;
            }
        }

        //################################################ 

        public override int QuestionableRegister
        {
            // Raises and restores the timeout the same way as DeviceStatusRegister. Unlike it, a
            // reply that is not an integer throws. The finally still restores the previous timeout
            // before the exception leaves.
            get
            {
                Errors errorCode = Errors.NO_ERROR;

                StringBuilder cmdBuf = new StringBuilder(":STATus:QUEStionable:CONDition?");
                string txnBuf = "";
                int statusReg = 0;
                double previousTimeOut = DIO.TimeOutmSec;
                DIO.TimeOutmSec = 30000;

                common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Query the Questionable Calibration Register..."));
                errorCode = common.ReadDevice(cmdBuf.ToString(), ref txnBuf);
                if (errorCode != Errors.NO_ERROR)
                {
                    common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to query the Questionable Calibration Register."));
                }
                try
                {
                    statusReg = (int.Parse(txnBuf, CultureInfo.InvariantCulture));

                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    DIO.TimeOutmSec = previousTimeOut;
                }
                return statusReg;
            }
        }

        //################################################ 

        public override int OperationConditionRegister
        {
            // Reads the current operation condition bits with the current timeout. A failed read
            // is only logged, and a reply that is not an integer throws to the caller.
            get
            {
                Errors errorCode = Errors.NO_ERROR;

                StringBuilder cmdBuf = new StringBuilder(":STATus:OPERation:CONDition?");

                string txnBuf = "";
                int statusReg = 0;

                common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Query the Operation Register..."));
                errorCode = common.ReadDevice(cmdBuf.ToString(), ref txnBuf);
                if (errorCode != Errors.NO_ERROR)
                {
                    common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to query the Operation Register."));
                }

                // return the register value
                try
                {
                    statusReg = (int.Parse(txnBuf, CultureInfo.InvariantCulture));
                }
                catch (Exception e)
                {
                    throw e;
                }

                return statusReg;
            }
        }

        public override int StandardEventEnableRegister
        {
            // This property has only a setter. The value goes straight to the unique library, with
            // no logging or error check here.
            set
            {
                unique.StandardEventEnableRegister = value;
            }
        }

        public override bool IsCalibrating(PwrMtrChannel channel)
        {
            // Returns the unique library's answer for the channel unchanged.
            return (unique.IsCalibrating(channel));
        }


        #endregion







        private CommonLibrary_xx common;
        internal IDirectIO DIO;

		private PwrMtrUniqueLibrary_xx unique;
        
        private BinaryFunctions_xx bf;

		internal int totalBits = 15;	// bits in a register


	
		#region constructor
		public PwrMtrStatus_xx()
		{ }
		#endregion

        #region Initialize

        /// <summary>
        /// Stores DIO, whose TimeOutmSec two register reads change for the length of their query,
        /// and the common library used by every query. Reading a register before this runs throws
        /// NullReferenceException.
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

		
	}
	#endregion

}
