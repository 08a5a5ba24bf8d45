/*
 * Checks the composite calls of the simple command set, which expand into ordered command
 * sequences. It also checks how the reference factor of a sensor calibration table is bounded and
 * rounded before it leads the gain list. Every test compares the full Written list, so order and
 * extra commands both matter.
 */
using Agilent.Etms.Drivers.Interfaces;
using Xunit;

public class SimpleCommandSetTests : DriverTest
{
    /// <summary>
    /// With auto range on, only the units and AUTO ON are written. With it off, an explicit range
    /// follows, and LowPower gives 0.
    /// </summary>
    [Theory]
    [InlineData(OnOff.On, new[] { "UNIT1:POWer W", "SENSe1:POWer:AC:RANGE:AUTO ON" })]
    [InlineData(OnOff.Off, new[] { "UNIT1:POWer W", "SENSe1:POWer:AC:RANGE:AUTO OFF", "SENSe1:POWer:AC:RANGe 0" })]
    public void ConfigureRange(OnOff autoRange, string[] commands)
    {
        driver.SimpleCommandSet.ConfigureRange(PwrMtrChannel.Channel1, PwrMtrDisplayUnits.W, autoRange, PwrMtrSensorRange.LowPower);

        Assert.Equal(commands, meter.Written);
    }

    [Fact]
    public void ConfigureTriggerAndAveraging()
    {
        // The OnOff argument ends up as the delay AUTO state, while continuous initiation is
        // written as OFF.
        driver.SimpleCommandSet.ConfigureTrigger(PwrMtrChannel.Channel1, PwrMtrTriggerSource.Immediate, OnOff.On);
        // The three switches map in order to averaging STATe, COUNt:AUTO and SDETect.
        driver.SimpleCommandSet.ConfigureAveraging(PwrMtrChannel.Channel2, OnOff.Off, PwrMtrAutoAveraging.On, OnOff.On);

        Assert.Equal(new[] {
            "INITiate1:CONTinuous OFF",
            "TRIGger1:SOURce IMMediate",
            "TRIGger1:DELay:AUTO ON",
            "SENSe2:AVERage:STATe  OFF",
            "SENSe2:AVERage:COUNt:AUTO ON",
            "SENSe2:AVERage:SDETect ON" }, meter.Written);
    }

    [Fact]
    public void SingleCommands()
    {
        // OPC reads a reply, so "*OPC?" is primed to give it one.
        meter.Reply("*OPC?", "1");

        driver.SimpleCommandSet.SetAveragingCount(PwrMtrChannel.Channel1, 8);
        driver.SimpleCommandSet.SetExpectedFrequencyHz(PwrMtrChannel.Channel1, PwrMtrSensorFrequencyType.FixedFrequency, 1000000000);
        driver.SimpleCommandSet.Reset();
        driver.SimpleCommandSet.OPC();
        driver.SimpleCommandSet.SelectSensorCalTable(PwrMtrChannel.Channel2, PwrMtrCalTableSet.B, PwrMtrCalTables.CUSTOM_A);
        driver.SimpleCommandSet.ActivateCalTable(PwrMtrChannel.Channel1, PwrMtrCalTableSet.A, OnOff.Off);

        Assert.Equal(new[] {
            "SENSe1:AVERage:COUNt 8",
            "SENSe1:FREQuency:FIXed 1000000000Hz",
            "*RST",
            "*OPC?",
            "SENSe2:CORRection:CSET2:SELect \"CUSTOM_A\"",
            "SENSe1:CORRection:CSET1:STATe OFF" }, meter.Written);
    }

    /// <summary>
    /// The rows show the reference factor bounded to 1..150 and rounded to three places: 0.5
    /// becomes 1, 200 becomes 150 and 98.76543 becomes 98.765. The table gains follow, also at
    /// three places, so 99.12345 becomes 99.123.
    /// </summary>
    [Theory]
    [InlineData(0.5, "MEM:TABL:GAIN 1,99.123,97.5")]
    [InlineData(200, "MEM:TABL:GAIN 150,99.123,97.5")]
    [InlineData(98.76543, "MEM:TABL:GAIN 98.765,99.123,97.5")]
    public void CreateSensorCalTable(double referenceFactor, string gains)
    {
        // Row 0 of the array holds the frequencies, which are written with MHz. Row 1 holds the
        // matching gains, and each column is one table point.
        driver.SimpleCommandSet.CreateSensorCalTable(PwrMtrCalTables.CUSTOM_B, referenceFactor, new double[,] { { 50, 1000 }, { 99.12345, 97.5 } });

        Assert.Equal(new[] { "MEM:TABL:SEL \"CUSTOM_B\"", "MEM:TABL:FREQ 50MHz,1000MHz", gains }, meter.Written);
    }
}
