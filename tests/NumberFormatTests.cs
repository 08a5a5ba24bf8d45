/*
 * Checks that driver calls taking fractional numbers write them with a period as the decimal
 * separator even while the thread culture uses a comma. Each row of Jobs pairs one driver call
 * with the command strings it must write. The theory primes the meter's replies, switches
 * CurrentCulture to German, runs the call, restores the culture and then looks for each expected
 * string among the written commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Agilent.Etms.Drivers;
using Agilent.Etms.Drivers.Interfaces;
using Xunit;

/// <summary>Numbers go to the meter with a decimal point whatever the culture of the process.</summary>
public class NumberFormatTests : DriverTest
{
    /// <summary>
    /// Every value carries a .5 fraction so that culture-sensitive formatting would show up: under
    /// de-DE, -10.5 would come out as "-10,5" and the expected string would not be found.
    /// </summary>
    public static TheoryData<Action<PwrMtr_xx>, string[]> Jobs = new TheoryData<Action<PwrMtr_xx>, string[]>
    {
        { d => d.ChannelSetup.SetChannelUpperLimitdBm(PwrMtrChannel.Channel1, -10.5), new[] { "SENSe1:LIMit:UPPer:DATA -10.5" } },
        { d => d.ChannelSetup.SetChannelLowerLimitdBm(PwrMtrChannel.Channel1, -30.5), new[] { "SENSe1:LIMit:LOWer:DATA -30.5" } },
        { d => d.SensorSetup.SetCalibrationFactor(PwrMtrChannel.Channel1, 98.5), new[] { "SENSe1:CORRection:CFACtor:INPut:MAGNitude 98.5" } },
        { d => d.SensorSetup.SetChannelOffsetCorrection(PwrMtrChannel.Channel1, -1.5), new[] { "SENSe1:CORRection:LOSS2:INPut:MAGNitude -1.5" } },
        { d => d.SensorSetup.SetFrequencyHz(PwrMtrChannel.Channel1, PwrMtrSensorFrequencyType.Continuous, 50000000.5), new[] { "SENSe1:FREQuency:CW 50000000.5Hz" } },
        { d => d.MeasurementSetup.Configure(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Absolute, -10.5), new[] { "CONFigure1:SCALar:POWer:AC -10.5" } },
        { d => d.MeasurementSetup.Configure(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Absolute, -10.5, PwrMtrDisplayResolution.ThreePlaces), new[] { "CONFigure1:SCALar:POWer:AC -10.5,3" } },
        { d => d.MeasurementSetup.Configure(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Absolute, -10.5, PwrMtrDisplayResolution.ThreePlaces, PwrMtrSensorList.ChannelA),
            new[] { "CONFigure1:SCALar:POWer:AC -10.5,3,(@1)" } },
        { d => d.CalFactorSetup.StoreCFactorDataInPowerMeter(PwrMtrChannel.Channel1, "CUSTOM_A",
                new List<CalFactorDataItem> { new CalFactorDataItem { Frequency = 1.5, FrequencyUnits = "GHZ", CalFactor = 97.5 } }),
            new[] { "MEMory:TABLe:FREQuency 1.5GHZ", "MEMory:TABLe:GAIN:MAGNitude 100,97.5" } },
        { d => d.SimpleCommandSet.CreateSensorCalTable(PwrMtrCalTables.CUSTOM_B, 98.5, new double[,] { { 50.5 }, { 99.5 } }),
            new[] { "MEM:TABL:FREQ 50.5MHz", "MEM:TABL:GAIN 98.5,99.5" } },
    };

    [Theory]
    [MemberData(nameof(Jobs))]
    public void UnderACommaCulture(Action<PwrMtr_xx> job, string[] commands)
    {
        // Replies are primed for the sensor-type and error-queue queries so that any job issuing
        // them receives an answer.
        meter.Reply("SERV:SENS1:TYPE?", "A");
        meter.Reply("SYSTem:ERRor?", "+0,\"No error\"");
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture uses a comma decimal separator, so any number formatted with the current
        // culture differs from the expected text.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            job(driver);
        }
        finally
        {
            // The restore sits in finally, so a job that throws does not leave the German culture
            // in place for later tests on the same thread.
            CultureInfo.CurrentCulture = culture;
        }

        // Contains, not Equal, because a job may also write queries or other commands; only each
        // expected string's presence is checked, not order.
        foreach (string command in commands) Assert.Contains(command, meter.Written);
    }
}
