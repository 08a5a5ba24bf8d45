using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.Etms.Drivers;
using Agilent.Etms.Drivers.Interfaces;
using Stubs;
using Xunit;

public class DriverTests
{
    readonly PwrMtrStandIn meter = new PwrMtrStandIn();
    readonly PwrMtr_xx driver = new PwrMtr_xx();

    public DriverTests()
    {
        driver.Initialize(meter, new CommonLibrary_xx(meter), new BinaryFunctions_xx(), null);
    }

    [Fact]
    public void ReadExpectedPowerParsesTheReply()
    {
        meter.Reply("READ1:SCALar:POWer:AC?", "-1.2345E+01");

        Assert.Equal(-12.345, driver.MeasurementAcquisition.ReadExpectedPower(PwrMtrChannel.Channel1));
    }
}
