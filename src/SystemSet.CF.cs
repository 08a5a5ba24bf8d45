using System;
using System.Text;

using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;

namespace Agilent.Etms.Drivers
{
/// <summary>
/// Wraps the common and unique libraries so that system-level commands go to one power meter;
/// Initialize must run before any member is used or the library fields are still null.
/// </summary>
public class PwrMtrSystem_xx : PwrMtrSystem 
{ 
    private CommonLibrary_xx common;
    private PwrMtrUniqueLibrary_xx  unique;

    internal IDirectIO DIO;

    /// <summary>
    /// Stores the references passed in; calling it again replaces them for every later call on this
    /// object.
    /// </summary>
    public void Initialize(PwrMtrUniqueLibrary_xx uniqueLibraryRef, IDirectIO IO, CommonLibrary_xx commonLib)
	{
        // Grab the passed parameters
        // This is the only place where these are grabbed
        // The rest of the program uses parameters passed through the
        // class hierarchy
        
        DIO = IO;
        common = commonLib;
        unique = uniqueLibraryRef;
	}


    // Implementation of PwrMtrSystem
#region PwrMtrSystem Implementation
    public override void ClearSystemErrorQueue()
    {
        // Declaration section
        StringBuilder errMsg = new StringBuilder();
        // errCount counts the extra reads made after the first one, so the logged total does not
        // include the first reply.
        int errCount = 0 ;
        int errThreshold = 0;

        // Initialization section
        errMsg.Append("");
        errCount = 0 ;
        // Caps the drain loop at 30 extra reads so a device that keeps reporting errors cannot
        // hold the caller forever.
        errThreshold = 30;
            
        // Execution Section
        try
        {
            common.LogDebugInfo(LogVerbosityEnum.Verbose,common.createLogMessage("Clearing System Error Queue"));

            // Retrieve the system error
            errMsg.Append(SystemErrorMessage);

            // Loop to clear all the errors
            while (!errMsg.ToString().Contains("+0"))
            {

                // Make sure we're not dealing with a bad device
                if (errCount >= errThreshold)
                {
                    // At the cap the loop stops quietly and the remaining errors stay in the
                    // device queue; no exception is raised.
                    break;
                }
                errCount ++;
            
                // Reset the Stringbuilder object
                errMsg.Remove(0, errMsg.Length);

                // Retrieve the system error
                errMsg.Append(SystemErrorMessage);
            }

            common.LogDebugInfo(LogVerbosityEnum.Verbose,common.createLogMessage(errCount.ToString() + " System Errors cleared"));
        }
        catch (Exception eXp)
        {
            common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("Exception Caught: " + eXp.Message.ToString()));
            // Rethrowing with the caught variable resets the stack trace to this method.
            throw (eXp);
        }
    }

    /// <summary>
    /// Returns the *IDN? reply, or whatever ID holds after a failed read, which is empty unless
    /// ReadDevice filled it; callers get no error signal apart from the log.
    /// </summary>
    public override string Identity
    {
        get
        {
            // Declaration Section
            Errors error = Errors.NoError;
            string ID = "" ;
            
            // Execution Section
            common.LogDebugInfo(LogVerbosityEnum.Verbose,common.createLogMessage("Querying for the Device Identification..."));
            error = common.ReadDevice("*IDN?", ref ID);
            if (error != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to query the device Identification."));
            }
            return ID;
        }
    }

    /// <summary>
    /// Same contract as Identity, but for *OPT?; a failed query gives back the options string as
    /// ReadDevice left it and only writes a log entry.
    /// </summary>
    public override string InstallOptions
    {
        get
        {
            // Declaration Section
            Errors error = Errors.NoError;
            string options = "" ;
            
            // Execution Section
            common.LogDebugInfo(LogVerbosityEnum.Verbose,common.createLogMessage("Querying for Installed Device options..."));
            
            // Format command for debugging output
            common.LogDebugInfo(LogVerbosityEnum.Commands,common.createLogMessage("-> *OPT?"));
            
            // Prepare string for analysis of device type
            error = common.ReadDevice("*OPT?", ref options);
            if (error != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to query for install options."));
            }
            return options;
        }
    }

    /// <summary>
    /// The getter goes through the unique library while the setter writes *OPC directly, so the two
    /// sides can behave differently between models.
    /// </summary>
    public override bool OperationComplete
    {
        get
        {
            return unique.GetOperationComplete();
        }
        set
        {
            // Declaration Section
            Errors error = Errors.NoError;
            
            // Execution Section
            common.LogDebugInfo(LogVerbosityEnum.Verbose,common.createLogMessage("Setting operation complete "));
            // *OPC takes no parameter: true sends "*OPC", and false has no command to send.
            if(value){error = common.WriteDevice("*OPC");}
            if (error != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to set the Operation Complete state"));
            }
        }
    }

    public override bool PerformGpibSelfTest()
    {
        // Declaration Section
        Errors error = Errors.NoError;
        string returnValue = "" ;
        // Saves the caller's timeout so the finally block can put it back whatever happens.
        double onTimeTest = DIO.TimeOutmSec;
        StringBuilder commandString = new StringBuilder("*TST?");
        
        // Extend the onTime so that this command completes
        DIO.TimeOutmSec = 300000.0;

        // Execution Section
        common.LogDebugInfo(LogVerbosityEnum.Verbose, common.createLogMessage("Performing the GPIB Self Test..."));
        // The read runs outside the try, so an exception thrown here skips the finally and leaves
        // the five-minute timeout in place.
        error = common.ReadDevice(commandString.ToString(), ref returnValue);
        
        // Check for errors and Resturn
        if (error != Errors.NoError)
        {
            common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to send the Perform GPIB Self Test command."));
        }
        
        try // to convert the string value to integer value
        {
            // Parse return value
            switch(Convert.ToInt32(returnValue))
            {
                case 0:
                    return true;   //   returns 0 with no errors and 1 with errors 
                case 1:
                    return false;  //   returns 0 with no errors and 1 with errors 
                default:
                    // Any code other than 0 or 1 is reported as a failure.
                    return false;  //   returns 0 with no errors and 1 with errors 
            }
        }
        catch // to throw an exception if conversion fails
        {
            // Push exception to caller
            throw;
        }
        finally
        {
            // put back timeout 
            DIO.TimeOutmSec = onTimeTest;
        }
    }

    /// <summary>
    /// Write-only; the register enum is turned into the command suffix by the unique library, so
    /// the exact text of *RCL depends on that conversion.
    /// </summary>
    public override PwrMtrStateRegister RecallDeviceState
    {
        set
        {
            // Declaration Section
            Errors error = Errors.NoError;
            StringBuilder commandString = new StringBuilder("*RCL ");

            // Execution Section
            common.LogDebugInfo(LogVerbosityEnum.Verbose,common.createLogMessage("Sending the Recall Device State command..."));
            commandString.Append(unique.ConvertStateRegisterEnum(value));
            error = common.WriteDevice(commandString.ToString());
            if (error != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to send the Recall Device State command."));
            }
        }
    }

    public override void Reset()
    {
        unique.Reset();
    }

    /// <summary>
    /// Write-only counterpart of RecallDeviceState, building *SAV with the same suffix conversion.
    /// </summary>
    public override PwrMtrStateRegister StoreDeviceState
    {
        set
        {
            // Declaration Section
            Errors error = Errors.NoError;
            StringBuilder commandString = new StringBuilder("*SAV ");

            // Execution Section
            common.LogDebugInfo(LogVerbosityEnum.Verbose,common.createLogMessage("Sending the Save Device State command..."));
            commandString.Append(unique.ConvertStateRegisterEnum(value));
            error = common.WriteDevice(commandString.ToString());
            if (error != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to send the Save Device State command."));
            }
        }
    }

    /// <summary>
    /// ClearSystemErrorQueue reads this property over and over, so every get must pull the next
    /// entry from the device queue.
    /// </summary>
    public override string SystemErrorMessage
    {
        get
        {
            return unique.SystemErrorMessage;
        }
    }

    #endregion
    
#region Private Data
    internal int totalBits = 15;
#endregion
    }

}
