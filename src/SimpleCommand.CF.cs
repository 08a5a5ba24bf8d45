/*
 * Adapts the generic power meter command set to one instrument: nearly every override forwards to
 * the unique library, some of them making several of its calls in a fixed order, while cal table
 * programming formats the table here and writes it through the common library. Initialize must run
 * first, because every member uses the references it stores. Device write errors in this class are
 * logged, not thrown.
 */
using System;
using System.Globalization;

using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;


namespace Agilent.Etms.Drivers
{
public class PwrMtrSimpleCommandSet_xx : PwrMtrSimpleCommandSet
{ 

    private CommonLibrary_xx common;
    private PwrMtrUniqueLibrary_xx unique;

    internal IDirectIO DIO;

    /// <summary>
    /// Stores the shared library and I/O references; until it runs, the common and unique fields
    /// are null and any override throws a NullReferenceException.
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

    
    // Implementation of PwrMtrSimpleCommandSet
#region PwrMtrSimpleCommandSet Implementation
    public override void SetAveragingCount(PwrMtrChannel channel, int averagingCount)
    {
        unique.SetAveragingFilterLength(channel, averagingCount);
    }

    public override void SetExpectedFrequencyHz(PwrMtrChannel channel, PwrMtrSensorFrequencyType type, double frequency)
    {
        unique.SetSensorFrequencyHz(channel, type, frequency);
    }

    public override void Reset()
    {
        unique.Reset();
    }

    public override double ReadExpectedPower(PwrMtrChannel channel)
    {
        return unique.ReadExpectedPower(channel);
    }

    public override PwrMtrChannelCal ZeroPowerMeter(PwrMtrChannel channel, DisplayUserPrompt displayUserPrompt)
    {
        return unique.ZeroPowerMeter(channel, displayUserPrompt);
    }

    public override PwrMtrChannelCal CalibratePowerMeter(PwrMtrChannel channel, DisplayUserPrompt displayUserPrompt)
    {
        return unique.CalibratePowerMeter(channel, displayUserPrompt);
    }

    /// <summary>
    /// The value returned by GetOperationComplete is discarded, and nothing here waits or retries
    /// if it reports that the operation is incomplete.
    /// </summary>
    public override void OPC()
    {
        // *OPC does not require a return value so we are going to just get the ESR to clear the 
        // event register.
        unique.GetOperationComplete();
    }

    /// <summary>
    /// Units are always set first. With auto range on, the range argument is ignored; with it off,
    /// auto ranging is disabled before the fixed range is applied.
    /// </summary>
    public override void ConfigureRange(PwrMtrChannel channel, PwrMtrDisplayUnits units, OnOff autoRangeEnabled, PwrMtrSensorRange range)
    {
        // Set measurement units
        unique.SetMeasurementUnits(channel, units);

        // Configure range
        switch (autoRangeEnabled)
        {
            case OnOff.On:
                unique.SetAutoRangeState(channel, autoRangeEnabled);
                break;
            case OnOff.Off:
                unique.SetAutoRangeState(channel, autoRangeEnabled);
                unique.SetPowerSensorRange(channel, range); 
                break;
        }
    }

    /// <summary>
    /// Continuous initiation is switched off on every call, whatever the trigger source, and then
    /// the source and delay state are set in that order.
    /// </summary>
    public override void ConfigureTrigger(PwrMtrChannel channel, PwrMtrTriggerSource triggerSource, OnOff autoDelayEnabled)
    {
        // Config trigger mode
        unique.InitiateContinousTriggerState(channel, OnOff.Off); 
        unique.SetTriggerSource(channel, triggerSource);
        unique.SetTriggerDelayState(channel, autoDelayEnabled);
    }

    public override void ConfigureAveraging(PwrMtrChannel channel, OnOff avgEnabled, PwrMtrAutoAveraging autoFilterMode, OnOff AutoStepDetectionMode)
    {
       // Config average mode
        unique.SetAveragingState(channel, avgEnabled);
        unique.SetAutoAveragingType(channel, autoFilterMode);
        unique.SetAutoStepDetection(channel, AutoStepDetectionMode);
    }

    /// <summary>
    /// Row 0 of calArray holds frequencies in MHz and row 1 the matching cal factors, and the
    /// column count sets the table length. The reference factor is put first in the gain list, so
    /// that list has one more entry than the frequency list. All three writes are sent even if an
    /// earlier one fails, and failures are only logged; exceptions, such as index -1 from an array
    /// with no columns, are rethrown unchanged.
    /// </summary>
    public override void CreateSensorCalTable(PwrMtrCalTables tableName, double refCalFactor, double[,] calArray)
    {
        // Program cal table data
        try
        {
           // Declaration section
            int index = 0;
            int size = 0;
            string calFreqStr = "";
            string calFactorStr = "";
            Errors error = Errors.NoError;
            Errors error2 = Errors.NoError;
            Errors error3 = Errors.NoError;
            
            // Execution section
            
            // decompose cal array
            common.LogDebugInfo(LogVerbosityEnum.Verbose, common.createLogMessage("Formatting Sensor cal data..."));
            string tableNameStr = unique.ExtractSensorCalTableName(tableName);
            // Length of the last dimension: for a 2 by 3 array GetUpperBound(1) is 2, so size is
            // 3.
            size = calArray.GetUpperBound(calArray.Rank - 1) + 1;
            double refCalFac = 0;
            // Clamps the reference factor to the range 1 to 150: 200 becomes 150 and 0.5 becomes
            // 1.
            refCalFac = Math.Max(1, refCalFactor);
            refCalFac = Math.Min(150, refCalFac);
            // InvariantCulture keeps the decimal point a period, so a culture that uses a decimal
            // comma can't split one value across the comma-separated list.
            calFactorStr = calFactorStr + Math.Round(refCalFac, 3).ToString(CultureInfo.InvariantCulture) + ",";
            // Every column but the last gets a trailing comma; the last is appended after the
            // loop, so neither list ends in a separator. Example: frequencies 50, 100, 1000 and
            // factors 98.1234, 99.5, 100 with a reference of 200 give 50MHz,100MHz,1000MHz and
            // 150,98.123,99.5,100.
            for (index = 0; index <= size - 2; index ++)
            {
                calFreqStr = calFreqStr + calArray[0, index].ToString(CultureInfo.InvariantCulture) + "MHz,";
                calFactorStr = calFactorStr + Math.Round(calArray[1, index], 3).ToString(CultureInfo.InvariantCulture) + ",";
            }

            calFreqStr = calFreqStr + calArray[0, size - 1].ToString(CultureInfo.InvariantCulture) + "MHz";
            calFactorStr = calFactorStr + Math.Round(calArray[1, size - 1], 3).ToString(CultureInfo.InvariantCulture);


            common.LogDebugInfo(LogVerbosityEnum.Verbose, common.createLogMessage("Selecting Power Meter Cal Table..."));
            // Select the appropriate storrage location 
            error = common.WriteDevice("MEM:TABL:SEL \"" + tableNameStr + "\"");

            common.LogDebugInfo(LogVerbosityEnum.Verbose, common.createLogMessage("Writing cal Frequencies to Power Meter..."));
            error2 = common.WriteDevice("MEM:TABL:FREQ " + calFreqStr);

            common.LogDebugInfo(LogVerbosityEnum.Verbose, common.createLogMessage("Writing cal factors to Power Meter..."));
            error3 = common.WriteDevice("MEM:TABL:GAIN " + calFactorStr);

            if(error != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to select the cal table."));
            }
            if(error2 != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to write cal frequencies to power meter."));
            }
            if(error3 != Errors.NoError)
            {
                common.LogDebugInfo(LogVerbosityEnum.Errors,common.createLogMessage("An error occurred while attempting to write cal factors to power meter."));
            }
         }
        catch (Exception)
        {
            // Push to caller for handling
            throw;
        }        
    }

    public override void SelectSensorCalTable(PwrMtrChannel channel, PwrMtrCalTableSet cset, PwrMtrCalTables tableName)
    {
        // Declaration section
        string tableNameStr = "";
        
        // Execution section
        tableNameStr = unique.ExtractSensorCalTableName(tableName);
        // The enum goes through the same name conversion that CreateSensorCalTable uses, so a
        // table written there is selected here by the same name.
        unique.SetCalibrationTableName(channel, cset, tableNameStr);
     }

    public override void ActivateCalTable(PwrMtrChannel channel, PwrMtrCalTableSet cset, OnOff Enabled)
    {
        unique.SetCalibrationTableState(channel, cset, Enabled);
    }


    #endregion
    
#region Private Data
    internal int totalBits = 15;
#endregion
}

}
