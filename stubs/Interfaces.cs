// Replacement for the test host's driver interfaces (Agilent.Etms.Drivers.Interfaces), which the
// host that loads this driver defines and which no registry serves. Written from the callers in
// src/ only: the abstract members that the _xx classes override and the enum members they name.
using System.Collections.Generic;
using Agilent.Apa.MfgTools.MfgUtils;

namespace Agilent.Etms.Drivers.Interfaces
{
    /// <summary>The value is the instrument channel number.</summary>
    public enum PwrMtrChannel { Channel1 = 1, Channel2 = 2, Channel3 = 3, CH1 = 1, CH2 = 2, CH3 = 3 }

    public enum OnOff { Off, On, OFF = Off, ON = On }

    public enum PwrMtrChannelCal { Passed, Failed, Timedout, Cancelled }

    /// <summary>The value is the CSET number.</summary>
    public enum PwrMtrCalTableSet { A = 1, B = 2 }

    public enum PwrMtrNumericDisplay { Number1 = 1, Number2 = 2 }

    /// <summary>The value is the number of places.</summary>
    public enum PwrMtrDisplayResolution { OnePlace = 1, TwoPlaces = 2, ThreePlaces = 3, FourPlaces = 4 }

    /// <summary>The value is what SENSe&lt;n&gt;:SPEed sends.</summary>
    public enum PwrMtrChannelSpeed { Speed20 = 20, Speed40 = 40, Speed200 = 200 }

    /// <summary>The value is the register number sent after *SAV / *RCL.</summary>
    public enum PwrMtrStateRegister
    {
        Register1 = 1, Register2 = 2, Register3 = 3, Register4 = 4, Register5 = 5,
        Register6 = 6, Register7 = 7, Register8 = 8, Register9 = 9, Register10 = 10
    }

    /// <summary>The member name is the table name sent.</summary>
    public enum PwrMtrCalTables { CUSTOM_A, CUSTOM_B }

    public enum PwrMtrDisplayUnits { dBm, W }

    public enum PwrMtrSensorRange { LowPower, HighPower }

    public enum PwrMtrAutoAveraging { Off, On, Once }

    public enum PwrMtrTriggerSource { Bus, Hold, Immediate }

    public enum PwrMtrSensorFrequencyType { Continuous, FixedFrequency, MinimumFrequency }

    public enum PwrMtrSensorLinearity { ANALOG, DIODE }

    public enum PwrMtrSensorList { ChannelA, ChannelB, ChannelAB, ChannelBA, ChannelList1, ChannelList2 }

    public enum PwrMtrMeasurementType { Absolute, DifferenceAbsolute, DifferenceRelative, RatioAbsolute, RatioRelative, Relative }

    public class CalFactorDataItem
    {
        public double Frequency { get; set; }
        public double CalFactor { get; set; }
        public string FrequencyUnits { get; set; }
    }

    public abstract class PwrMtrSystem
    {
        public abstract void ClearSystemErrorQueue();
        public abstract string Identity { get; }
        public abstract string InstallOptions { get; }
        public abstract bool OperationComplete { get; set; }
        public abstract bool PerformGpibSelfTest();
        public abstract PwrMtrStateRegister RecallDeviceState { set; }
        public abstract void Reset();
        public abstract PwrMtrStateRegister StoreDeviceState { set; }
        public abstract string SystemErrorMessage { get; }
    }

    public abstract class PwrMtrTriggering
    {
        public abstract PwrMtrChannel AbortWaitForTrigger { set; }
        public abstract void InitiateContinousState(PwrMtrChannel channel, OnOff state);
        public abstract void SetAllChannelsTrigger();
        public abstract void SetTriggerDelayState(PwrMtrChannel channel, OnOff state);
        public abstract void SetTriggerImmediate(PwrMtrChannel channel);
        public abstract void SetTriggerSource(PwrMtrChannel channel, PwrMtrTriggerSource trigger);
    }

    public abstract class PwrMtrStatus
    {
        public abstract void ClearStatus();
        public abstract int DeviceStatusRegister { get; }
        public abstract int StandardEventRegister { get; }
        public abstract int StatusByte { get; }
        public abstract int QuestionableRegister { get; }
        public abstract int OperationConditionRegister { get; }
        public abstract int StandardEventEnableRegister { set; }
        public abstract bool IsCalibrating(PwrMtrChannel channel);
    }

    public abstract class PwrMtrSensorSetup
    {
        public abstract bool IsSensorConnected(PwrMtrChannel channel);
        public abstract bool IsSensorESeries(PwrMtrChannel channel);
        public abstract void SetAutoRangeState(PwrMtrChannel channel, OnOff state);
        public abstract void SetCalibrationFactor(PwrMtrChannel channel, double value);
        public abstract void SetCalibrationTableName(PwrMtrChannel channel, PwrMtrCalTableSet cset, string tableName);
        public abstract void SetCalibrationTableState(PwrMtrChannel channel, PwrMtrCalTableSet cset, OnOff state);
        public abstract void SetCorrectionLossState(PwrMtrChannel channel, OnOff state);
        public abstract void SetChannelOffsetCorrection(PwrMtrChannel channel, double correctionValue);
        public abstract void SetFrequencyHz(PwrMtrChannel channel, PwrMtrSensorFrequencyType type, double frequency);
        public abstract void SetLinearity(PwrMtrChannel channel, PwrMtrSensorLinearity type);
        public abstract void SetRange(PwrMtrChannel channel, PwrMtrSensorRange range);
    }

    public abstract class PwrMtrCalFactorSetup
    {
        public abstract Errors RenameCalFactorTableName(string currentName, string newName);
        public abstract List<string> CatalogCalFactorTables();
        public abstract void StoreCFactorDataInPowerMeter(PwrMtrChannel channel, string cfTableName, List<CalFactorDataItem> calFactorData);
        public abstract void ClearTableCalFactors(string cfTablename);
    }

    public abstract class PwrMtrChannelSetup
    {
        public abstract void SetAveragingState(PwrMtrChannel channel, OnOff state);
        public abstract void SetAutoAveragingType(PwrMtrChannel channel, PwrMtrAutoAveraging state);
        public abstract void SetAveragingFilterLength(PwrMtrChannel channel, int filterLength);
        public abstract void SetChannelSpeed(PwrMtrChannel channel, PwrMtrChannelSpeed speed);
        public abstract void SetChannelUpperLimitdBm(PwrMtrChannel channel, double limit);
        public abstract void SetChannelLowerLimitdBm(PwrMtrChannel channel, double limit);
        public abstract void SetChannelLimitState(PwrMtrChannel channel, OnOff state);
    }

    public abstract class PwrMtrDisplay
    {
        public abstract void SelectDisplayWindow(PwrMtrChannel window);
        public abstract void SetMeasurementUnits(PwrMtrChannel window, PwrMtrDisplayUnits units);
        public abstract void SetWindowResolution(PwrMtrChannel window, PwrMtrDisplayResolution resolution);
        public abstract void SetWindowResolution(PwrMtrChannel window, PwrMtrNumericDisplay numericDisp, PwrMtrDisplayResolution resolution);
        public abstract void SetWindowState(PwrMtrChannel window, OnOff state);
    }

    public abstract class PwrMtrMeasurementSetup
    {
        public abstract void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement);
        public abstract void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement, PwrMtrSensorList sensorMeasurement);
        public abstract void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue);
        public abstract void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue, PwrMtrDisplayResolution resolution);
        public abstract void Configure(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue, PwrMtrDisplayResolution resolution, PwrMtrSensorList sensorMeasurement);
    }

    public abstract class PwrMtrMeasurementAcquisition
    {
        public abstract double FetchExpectedPower(PwrMtrChannel window);
        public abstract double MeasureExpectedPower(PwrMtrChannel window);
        public abstract double MeasureExpectedPower(PwrMtrChannel window, PwrMtrMeasurementType measurement);
        public abstract double MeasureExpectedPower(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue);
        public abstract double MeasureExpectedPower(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue, PwrMtrDisplayResolution resolution);
        public abstract double MeasureExpectedPower(PwrMtrChannel window, PwrMtrMeasurementType measurement, double expectedValue, PwrMtrDisplayResolution resolution, PwrMtrSensorList sensorList);
        public abstract double ReadExpectedPower(PwrMtrChannel window);
    }

    public abstract class PwrMtrSimpleCommandSet
    {
        public abstract void SetAveragingCount(PwrMtrChannel channel, int averagingCount);
        public abstract void SetExpectedFrequencyHz(PwrMtrChannel channel, PwrMtrSensorFrequencyType type, double frequency);
        public abstract void Reset();
        public abstract double ReadExpectedPower(PwrMtrChannel channel);
        public abstract PwrMtrChannelCal ZeroPowerMeter(PwrMtrChannel channel, DisplayUserPrompt displayUserPrompt);
        public abstract PwrMtrChannelCal CalibratePowerMeter(PwrMtrChannel channel, DisplayUserPrompt displayUserPrompt);
        public abstract void OPC();
        public abstract void ConfigureRange(PwrMtrChannel channel, PwrMtrDisplayUnits units, OnOff autoRangeEnabled, PwrMtrSensorRange range);
        public abstract void ConfigureTrigger(PwrMtrChannel channel, PwrMtrTriggerSource triggerSource, OnOff autoDelayEnabled);
        public abstract void ConfigureAveraging(PwrMtrChannel channel, OnOff avgEnabled, PwrMtrAutoAveraging autoFilterMode, OnOff AutoStepDetectionMode);
        public abstract void CreateSensorCalTable(PwrMtrCalTables tableName, double refCalFactor, double[,] calArray);
        public abstract void SelectSensorCalTable(PwrMtrChannel channel, PwrMtrCalTableSet cset, PwrMtrCalTables tableName);
        public abstract void ActivateCalTable(PwrMtrChannel channel, PwrMtrCalTableSet cset, OnOff Enabled);
    }
}

namespace Agilent.TMFramework.ComponentModel
{
    // src/ only imports this namespace of the host's; an assembly records a namespace only
    // through a type in it, so it holds this empty one.
    internal class ComponentModelNamespace { }
}
