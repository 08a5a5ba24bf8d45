/*
 * Drives the sensor, channel, display and trigger setup groups through the driver and compares
 * what the meter recorded. Query tests prime one reply and check the parsed result. Command tests
 * assert the whole Written list with Equal, so both the order and the absence of extra commands
 * are fixed. The expected strings pin down the exact spelling, spacing and value mapping each
 * setter must produce.
 */
using Agilent.Etms.Drivers.Interfaces;
using Xunit;

public class SensorSetupTests : DriverTest
{
    /// <summary>
    /// The replies are bit masks: "2" sets CH1, "4" sets CH2 and "8" sets CH3, so channel n maps to
    /// bit value 2^n. "12" is 4 + 8, which covers CH2 and CH3 but not CH1, so CH1 reads as not
    /// connected.
    /// </summary>
    [Theory]
    [InlineData(PwrMtrChannel.CH1, "2", true)]
    [InlineData(PwrMtrChannel.CH2, "4", true)]
    [InlineData(PwrMtrChannel.CH3, "8", true)]
    [InlineData(PwrMtrChannel.CH1, "12", false)]
    public void IsSensorConnectedReadsTheChannelBit(PwrMtrChannel channel, string reply, bool connected)
    {
        meter.Reply("STATus:DEVice:CONDition?", reply);

        Assert.Equal(connected, driver.SensorSetup.IsSensorConnected(channel));
    }

    /// <summary>
    /// A, D, H and " b " (padded and lower case) count as not E-series, while "E" and "AB" count as
    /// E-series. The "AB" row shows that a reply which merely contains "A" is not taken as the A
    /// code.
    /// </summary>
    [Theory]
    [InlineData("A", false)]
    [InlineData(" b ", false)]
    [InlineData("D", false)]
    [InlineData("H", false)]
    [InlineData("E", true)]
    [InlineData("AB", true)]
    public void IsSensorESeriesByTypeCode(string reply, bool eSeries)
    {
        // Channel2 must query SENS2, so the channel number is carried into the query text.
        meter.Reply("SERV:SENS2:TYPE?", reply);

        Assert.Equal(eSeries, driver.SensorSetup.IsSensorESeries(PwrMtrChannel.Channel2));
    }

    [Fact]
    public void SensorCommands()
    {
        var sensor = driver.SensorSetup;
        sensor.SetCalibrationFactor(PwrMtrChannel.Channel1, 98.5);
        sensor.SetCorrectionLossState(PwrMtrChannel.Channel2, OnOff.On);
        sensor.SetChannelOffsetCorrection(PwrMtrChannel.Channel1, -1.5);
        // DIODE maps to DTYPe and ANALOG maps to ATYPe.
        sensor.SetLinearity(PwrMtrChannel.Channel1, PwrMtrSensorLinearity.DIODE);
        sensor.SetLinearity(PwrMtrChannel.Channel1, PwrMtrSensorLinearity.ANALOG);
        // HighPower is written as range 1; LowPower is written as 0 in the simple command set
        // tests.
        sensor.SetRange(PwrMtrChannel.Channel1, PwrMtrSensorRange.HighPower);
        sensor.SetAutoRangeState(PwrMtrChannel.Channel1, OnOff.Off);
        // Continuous frequency goes to FREQuency:CW. MinimumFrequency writes plain FREQuency, and
        // both use the Hz suffix.
        sensor.SetFrequencyHz(PwrMtrChannel.Channel1, PwrMtrSensorFrequencyType.Continuous, 50000000);
        sensor.SetFrequencyHz(PwrMtrChannel.Channel1, PwrMtrSensorFrequencyType.MinimumFrequency, 1000);
        // An empty table name is sent as "DEFAULT".
        sensor.SetCalibrationTableName(PwrMtrChannel.Channel1, PwrMtrCalTableSet.A, "");
        sensor.SetCalibrationTableState(PwrMtrChannel.Channel2, PwrMtrCalTableSet.B, OnOff.On);

        Assert.Equal(new[] {
            "SENSe1:CORRection:CFACtor:INPut:MAGNitude 98.5",
            "SENSe2:CORRection:LOSS2:STATe ON",
            "SENSe1:CORRection:LOSS2:INPut:MAGNitude -1.5",
            "SENSe1:V2P DTYPe",
            "SENSe1:V2P ATYPe",
            "SENSe1:POWer:AC:RANGe 1",
            "SENSe1:POWer:AC:RANGE:AUTO OFF",
            "SENSe1:FREQuency:CW 50000000Hz",
            "SENSe1:FREQuency 1000Hz",
            "SENSe1:CORRection:CSET1:SELect \"DEFAULT\"",
            "SENSe2:CORRection:CSET2:STATe ON" }, meter.Written);
        // The timeout must still read 1000 ms after these calls, so any setter that changes it has
        // to put it back.
        Assert.Equal(1000, meter.TimeOutmSec);
    }
}

public class ChannelSetupTests : DriverTest
{
    [Fact]
    public void ChannelCommands()
    {
        var channel = driver.ChannelSetup;
        channel.SetAveragingState(PwrMtrChannel.Channel1, OnOff.On);
        channel.SetAutoAveragingType(PwrMtrChannel.Channel1, PwrMtrAutoAveraging.Once);
        channel.SetAveragingFilterLength(PwrMtrChannel.Channel1, 16);
        channel.SetChannelSpeed(PwrMtrChannel.Channel2, PwrMtrChannelSpeed.Speed40);
        channel.SetChannelUpperLimitdBm(PwrMtrChannel.Channel1, -10.5);
        channel.SetChannelLowerLimitdBm(PwrMtrChannel.Channel1, -30);
        channel.SetChannelLimitState(PwrMtrChannel.Channel1, OnOff.On);

        // The double space after STATe in the first string is expected verbatim.
        Assert.Equal(new[] {
            "SENSe1:AVERage:STATe  ON",
            "SENSe1:AVERage:COUNt:AUTO ONCE",
            "SENSe1:AVERage:COUNt 16",
            "SENSe2:SPEed 40",
            "SENSe1:LIMit:UPPer:DATA -10.5",
            "SENSe1:LIMit:LOWer:DATA -30",
            "SENSe1:LIMit:STATe ON" }, meter.Written);
    }
}

public class DisplayTests : DriverTest
{
    [Fact]
    public void DisplayCommands()
    {
        driver.Display.SelectDisplayWindow(PwrMtrChannel.Channel2);
        driver.Display.SetMeasurementUnits(PwrMtrChannel.Channel2, PwrMtrDisplayUnits.dBm);
        driver.Display.SetWindowState(PwrMtrChannel.Channel1, OnOff.Off);
        driver.Display.SetWindowResolution(PwrMtrChannel.Channel1, PwrMtrDisplayResolution.ThreePlaces);
        driver.Display.SetWindowResolution(PwrMtrChannel.Channel1, PwrMtrNumericDisplay.Number2, PwrMtrDisplayResolution.TwoPlaces);

        // Both SetWindowResolution overloads write the same RESolution command here; the Number2
        // argument does not appear in this display's output.
        Assert.Equal(new[] {
            "DISPlay:WINDow2:SELect",
            "UNIT2:POWer DBM",
            "DISPlay:WINDow1:STATe OFF",
            "DISPlay:WINDow1:RESolution 3",
            "DISPlay:WINDow1:RESolution 2" }, meter.Written);
    }

    [Fact]
    public void N1914AResolutionHasItsNumericField()
    {
        driver.DisplayN1914A.SetWindowResolution(PwrMtrChannel.Channel1, PwrMtrDisplayResolution.ThreePlaces);
        driver.DisplayN1914A.SetWindowResolution(PwrMtrChannel.Channel2, PwrMtrNumericDisplay.Number2, PwrMtrDisplayResolution.FourPlaces);
        driver.DisplayN1914A.SetMeasurementUnits(PwrMtrChannel.Channel1, PwrMtrDisplayUnits.W);

        // Unlike the plain display, the N1914A variant inserts NUMeric. The overload without a
        // numeric-display argument uses NUMeric1.
        Assert.Equal(new[] {
            "DISPlay:WINDow1:NUMeric1:RESolution 3",
            "DISPlay:WINDow2:NUMeric2:RESolution 4",
            "UNIT1:POWer W" }, meter.Written);
    }
}

public class TriggeringTests : DriverTest
{
    [Fact]
    public void TriggerCommands()
    {
        var trigger = driver.TriggerSet;
        // Assigning this property writes ABORt with the channel number, and SetAllChannelsTrigger
        // writes the common *TRG.
        trigger.AbortWaitForTrigger = PwrMtrChannel.Channel2;
        trigger.SetAllChannelsTrigger();
        trigger.InitiateContinousState(PwrMtrChannel.Channel1, OnOff.On);
        trigger.SetTriggerSource(PwrMtrChannel.Channel1, PwrMtrTriggerSource.Bus);
        trigger.SetTriggerSource(PwrMtrChannel.Channel1, PwrMtrTriggerSource.Hold);
        trigger.SetTriggerDelayState(PwrMtrChannel.Channel1, OnOff.Off);
        trigger.SetTriggerImmediate(PwrMtrChannel.Channel3);

        Assert.Equal(new[] {
            "ABORt2",
            "*TRG",
            "INITiate1:CONTinuous ON",
            "TRIGger1:SOURce BUS",
            "TRIGger1:SOURce HOLD",
            "TRIGger1:DELay:AUTO OFF",
            "TRIGger3:IMMediate" }, meter.Written);
    }
}
