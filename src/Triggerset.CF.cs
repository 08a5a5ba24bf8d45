/*
 * Implements the triggering interface for one instrument: channel delay, source and continuous
 * state go to the unique library, while the abort, immediate and all-channel triggers are built
 * here as command strings and written through the common library. Any write error is logged and
 * not thrown. Initialize must be called first.
 */
using System.Text;

using Agilent.Etms.Drivers.Interfaces;    
using Agilent.Apa.MfgTools.MfgUtils;     


namespace Agilent.Etms.Drivers
{
public class PwrMtrTriggering_xx : PwrMtrTriggering
{ 
    private CommonLibrary_xx common;
    private PwrMtrUniqueLibrary_xx unique;
    internal IDirectIO DIO;

    /// <summary>
    /// Until this runs, common and unique are null and every member throws a
    /// NullReferenceException.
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

    
    // Implementation of PwrMtrTriggering
#region PwrMtrTriggering Implementation

    public override PwrMtrChannel AbortWaitForTrigger
    {
        // This property is write-only: assigning a channel sends the abort for that channel at the
        // moment of assignment.
        set
        {
            // Declaration Section
            Errors error = Errors.NoError;
            StringBuilder command = new StringBuilder("ABORt");
            
            // Execution Section
            common.LogDebugInfo(LogVerbosityEnum.Verbose, common.createLogMessage("Sending the Abort command..."));
            // The channel suffix from ConvertChannelEnum follows ABORt directly, with no separator
            // added here.
            command.Append(unique.ConvertChannelEnum(value));
            error = common.WriteDevice(command.ToString());
            if (error != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to send the Abort command."));
            }
        }
    }

    public override void InitiateContinousState(PwrMtrChannel channel, OnOff state)
    {
        unique.InitiateContinousTriggerState(channel, state);
    }

    public override void SetAllChannelsTrigger()
    {
        // Declaration Section
        Errors error = Errors.NoError;
        // *TRG names no channel, so it triggers the device as a whole rather than one channel.
        StringBuilder command = new StringBuilder("*TRG");
            
        // Execution Section
        common.LogDebugInfo(LogVerbosityEnum.Verbose, common.createLogMessage("Sending the All Channels Trigger command..."));
        error = common.WriteDevice(command.ToString());
        if (error != Errors.NoError)
        {
            common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to send the All Channels Trigger command."));
        }
    }

    public override void SetTriggerDelayState(PwrMtrChannel channel, OnOff state)
    {
        unique.SetTriggerDelayState(channel, state);
    }

    public override void SetTriggerImmediate(PwrMtrChannel channel)
    {
        // Declaration Section
        Errors error = Errors.NoError;
        StringBuilder command = new StringBuilder("TRIGger");
            
        // Execution Section
        common.LogDebugInfo(LogVerbosityEnum.Verbose, common.createLogMessage("Sending the Trigger Immediate command..."));
        command.Append(unique.ConvertChannelEnum(channel));
        // The channel suffix sits between TRIGger and :IMMediate, so the command reads TRIGger,
        // then the suffix, then :IMMediate.
        command.Append(":IMMediate");
        error = common.WriteDevice(command.ToString());
        if (error != Errors.NoError)
        {
            common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to send the Trigger Immediate command."));
        }
    }

    /// <summary>
    /// ConfigureTrigger in the simple command set makes this same unique library call after turning
    /// continuous initiation off; this method sets the source alone.
    /// </summary>
    public override void SetTriggerSource(PwrMtrChannel channel, PwrMtrTriggerSource trigger)
    {
        unique.SetTriggerSource(channel, trigger);
    }

    #endregion 

#region Private Data
    internal int totalBits = 15;
#endregion
}

}
