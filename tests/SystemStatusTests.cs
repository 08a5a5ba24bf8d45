/*
 * Covers the system and status groups. Identity and option queries must return the reply text
 * unchanged, and state properties must write the matching common commands. The self test passes
 * only on "0", and clearing the error queue reads until a "+0" reply or a fixed cap. The register
 * properties parse numeric replies, but they treat non-numeric replies in different ways.
 */
using System;
using Agilent.Etms.Drivers.Interfaces;
using Xunit;

public class SystemTests : DriverTest
{
    [Fact]
    public void IdentityAndOptionsAreTheReplies()
    {
        meter.Reply("*IDN?", "Maker,Meter,123,A1");
        meter.Reply("*OPT?", "001,002");

        Assert.Equal("Maker,Meter,123,A1", driver.SystemSet.Identity);
        Assert.Equal("001,002", driver.SystemSet.InstallOptions);
    }

    [Fact]
    public void StateCommands()
    {
        driver.SystemSet.Reset();
        driver.SystemSet.StoreDeviceState = PwrMtrStateRegister.Register7;
        driver.SystemSet.RecallDeviceState = PwrMtrStateRegister.Register7;
        // Assigning false writes nothing; only true produces *OPC.
        driver.SystemSet.OperationComplete = false;
        driver.SystemSet.OperationComplete = true;

        Assert.Equal(new[] { "*RST", "*SAV 7", "*RCL 7", "*OPC" }, meter.Written);
    }

    [Theory]
    [InlineData("0", true)]
    [InlineData("1", false)]
    [InlineData("2", false)]
    public void SelfTestResultAndTimeoutPutBack(string reply, bool passed)
    {
        meter.Reply("*TST?", reply);

        Assert.Equal(passed, driver.SystemSet.PerformGpibSelfTest());
        // The self test must leave the timeout at 1000 ms after its reply.
        Assert.Equal(1000, meter.TimeOutmSec);
    }

    [Fact]
    public void ClearErrorQueueReadsUntilNoError()
    {
        // Replies are served in order, and reading stops at "+0", so three queries go out.
        meter.Reply("SYSTem:ERRor?", "-113,\"Undefined header\"", "-221,\"Settings conflict\"", "+0,\"No error\"");

        driver.SystemSet.ClearSystemErrorQueue();

        Assert.Equal(3, Sent("SYSTem:ERRor?"));
    }

    [Fact]
    public void ClearErrorQueueStopsAfterThirtyExtraReads()
    {
        // One error reply repeats without end. The loop stops after the first read plus thirty
        // more, 31 in all.
        meter.Reply("SYSTem:ERRor?", "-100,\"Command error\"");

        driver.SystemSet.ClearSystemErrorQueue();

        Assert.Equal(31, Sent("SYSTem:ERRor?"));
    }
}

public class StatusTests : DriverTest
{
    [Theory]
    [InlineData("DeviceStatusRegister", ":STATus:DEVice:CONDition?")]
    [InlineData("StandardEventRegister", "*ESR?")]
    [InlineData("StatusByte", "*STB?")]
    [InlineData("QuestionableRegister", ":STATus:QUEStionable:CONDition?")]
    [InlineData("OperationConditionRegister", ":STATus:OPERation:CONDition?")]
    public void RegisterReadsParseTheReply(string register, string query)
    {
        // A leading plus sign must parse, so "+12" gives 12. Each property is read by name through
        // reflection.
        meter.Reply(query, "+12");

        Assert.Equal(12, typeof(PwrMtrStatus).GetProperty(register).GetValue(driver.Status));
    }

    [Fact]
    public void ReplyThatIsNotANumber()
    {
        // The two registers handle bad text differently: the device register falls back to 0,
        // while the event register throws FormatException.
        meter.Reply(":STATus:DEVice:CONDition?", "busy");
        meter.Reply("*ESR?", "busy");

        Assert.Equal(0, driver.Status.DeviceStatusRegister);
        Assert.Throws<FormatException>(() => driver.Status.StandardEventRegister);
    }

    [Fact]
    public void ClearAndEnableCommands()
    {
        driver.Status.ClearStatus();
        driver.Status.StandardEventEnableRegister = 5;

        Assert.Equal(new[] { "*CLS", "*ESE 5" }, meter.Written);
    }

    [Theory]
    [InlineData(PwrMtrChannel.Channel1, false)]
    [InlineData(PwrMtrChannel.Channel2, true)]
    public void IsCalibratingTestsTheChannelBit(PwrMtrChannel channel, bool calibrating)
    {
        // A reply of 4 is bit value 4, which is Channel2's bit under the same 2^n mapping, so
        // Channel1 (bit value 2) is false.
        meter.Reply("STATus:OPERation:CALibrating:SUMMary:CONDition?", "4");

        Assert.Equal(calibrating, driver.Status.IsCalibrating(channel));
    }
}
