/*
 * Checks the strings that measurement setup and acquisition send and how the replies are parsed.
 * Configure is expected to add a suffix for each measurement type and then its arguments. Each
 * acquisition path must return -12.345 for the reply "-1.2345E+01" with TimeOutmSec back at 1000,
 * and must throw FormatException for a reply that is not a number.
 */
using System;
using Agilent.Etms.Drivers;
using Agilent.Etms.Drivers.Interfaces;
using Xunit;

public class MeasurementSetupTests : DriverTest
{
    /// <summary>
    /// Absolute adds no suffix. Relative adds :RELative. The difference and ratio types add
    /// :DIFFerence or :RATio, followed by :RELative for their relative kinds.
    /// </summary>
    [Theory]
    [InlineData(PwrMtrMeasurementType.Absolute, "CONFigure1:SCALar:POWer:AC")]
    [InlineData(PwrMtrMeasurementType.Relative, "CONFigure1:SCALar:POWer:AC:RELative")]
    [InlineData(PwrMtrMeasurementType.DifferenceAbsolute, "CONFigure1:SCALar:POWer:AC:DIFFerence")]
    [InlineData(PwrMtrMeasurementType.DifferenceRelative, "CONFigure1:SCALar:POWer:AC:DIFFerence:RELative")]
    [InlineData(PwrMtrMeasurementType.RatioAbsolute, "CONFigure1:SCALar:POWer:AC:RATio")]
    [InlineData(PwrMtrMeasurementType.RatioRelative, "CONFigure1:SCALar:POWer:AC:RATio:RELative")]
    public void ConfigureSendsTheMeasurementTypeSuffix(PwrMtrMeasurementType type, string command)
    {
        driver.MeasurementSetup.Configure(PwrMtrChannel.Channel1, type);

        Assert.Equal(new[] { command }, meter.Written);
    }

    [Fact]
    public void ConfigureArguments()
    {
        var setup = driver.MeasurementSetup;
        setup.Configure(PwrMtrChannel.Channel2, PwrMtrMeasurementType.Absolute, PwrMtrSensorList.ChannelAB);
        setup.Configure(PwrMtrChannel.Channel3, PwrMtrMeasurementType.Absolute, -10);
        setup.Configure(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Absolute, -10, PwrMtrDisplayResolution.ThreePlaces);
        setup.Configure(PwrMtrChannel.Channel1, PwrMtrMeasurementType.RatioAbsolute, -10, PwrMtrDisplayResolution.TwoPlaces, PwrMtrSensorList.ChannelBA);

        // With a sensor list but no expected value, DEF fills both the expected-value and
        // resolution places. A resolution goes out as its number of places, so ThreePlaces gives
        // 3. ChannelAB gives (@1),(@2) and ChannelBA gives the reverse.
        Assert.Equal(new[] {
            "CONFigure2:SCALar:POWer:AC DEF,DEF,(@1),(@2)",
            "CONFigure3:SCALar:POWer:AC -10",
            "CONFigure1:SCALar:POWer:AC -10,3",
            "CONFigure1:SCALar:POWer:AC:RATio -10,2,(@2),(@1)" }, meter.Written);
    }
}

public class MeasurementAcquisitionTests : DriverTest
{
    /// <summary>
    /// Overloads that take a measurement type send CONFigure first and then the short MEASure1?
    /// query, while the plain overload sends the full MEASure query alone. Fetch sends
    /// TRIGger1:IMMediate before the FETCh query.
    /// </summary>
    public static TheoryData<Func<PwrMtr_xx, double>, string[]> Acquisitions = new TheoryData<Func<PwrMtr_xx, double>, string[]>
    {
        { d => d.MeasurementAcquisition.MeasureExpectedPower(PwrMtrChannel.Channel1),
            new[] { "MEASure1:SCALar:POWer:AC?" } },
        { d => d.MeasurementAcquisition.MeasureExpectedPower(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Relative),
            new[] { "CONFigure1:SCALar:POWer:AC:RELative", "MEASure1?" } },
        { d => d.MeasurementAcquisition.MeasureExpectedPower(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Absolute, -10),
            new[] { "CONFigure1:SCALar:POWer:AC -10", "MEASure1?" } },
        { d => d.MeasurementAcquisition.MeasureExpectedPower(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Absolute, -10, PwrMtrDisplayResolution.OnePlace),
            new[] { "CONFigure1:SCALar:POWer:AC -10,1", "MEASure1?" } },
        { d => d.MeasurementAcquisition.MeasureExpectedPower(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Absolute, -10, PwrMtrDisplayResolution.OnePlace, PwrMtrSensorList.ChannelA),
            new[] { "CONFigure1:SCALar:POWer:AC -10,1,(@1)", "MEASure1?" } },
        { d => d.MeasurementAcquisition.FetchExpectedPower(PwrMtrChannel.Channel1),
            new[] { "TRIGger1:IMMediate", "FETCh1:SCALar:POWer:AC?" } },
        { d => d.MeasurementAcquisition.ReadExpectedPower(PwrMtrChannel.Channel1),
            new[] { "READ1:SCALar:POWer:AC?" } },
        { d => d.SimpleCommandSet.ReadExpectedPower(PwrMtrChannel.Channel1),
            new[] { "READ1:SCALar:POWer:AC?" } },
    };

    void ReplyToEveryReading(string reply)
    {
        // All four reading queries get the same reply so every path in Acquisitions finds one. A
        // query with no reply set would make the meter throw TimeoutException instead.
        foreach (var query in new[] { "MEASure1:SCALar:POWer:AC?", "MEASure1?", "FETCh1:SCALar:POWer:AC?", "READ1:SCALar:POWer:AC?" })
        {
            meter.Reply(query, reply);
        }
    }

    [Theory]
    [MemberData(nameof(Acquisitions))]
    public void ReadingIsParsedAndTimeoutPutBack(Func<PwrMtr_xx, double> acquire, string[] commands)
    {
        ReplyToEveryReading("-1.2345E+01");

        Assert.Equal(-12.345, acquire(driver));
        Assert.Equal(commands, meter.Written);
        Assert.Equal(1000, meter.TimeOutmSec);
    }

    [Theory]
    [MemberData(nameof(Acquisitions))]
    public void ReplyThatIsNotANumberThrows(Func<PwrMtr_xx, double> acquire, string[] commands)
    {
        ReplyToEveryReading("overload");

        Assert.Throws<FormatException>(() => acquire(driver));
        // Only the count is compared: each command must still be sent before the parse fails.
        Assert.Equal(commands.Length, meter.Written.Count);
    }
}
