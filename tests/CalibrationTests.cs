/*
 * Drives calibration and zeroing through SimpleCommandSet and Unique, using scripted meter replies
 * and operator answers. Each test checks the result enum and the commands sent, and most also
 * check that TimeOutmSec is 1000 again, the value DriverTest set.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.Etms.Drivers.Interfaces;
using Xunit;

public class CalibrationTests : DriverTest
{
    const string Calibrating = "STATus:OPERation:CALibrating:SUMMary:CONDition?";
    const string Passes = "+0,\"No error\"";
    const string Fails = "-231,\"Data questionable\"";

    [Theory]
    [InlineData(Passes, PwrMtrChannelCal.Passed)]
    [InlineData(Fails, PwrMtrChannelCal.Failed)]
    public void CalibrateWithoutPrompt(string error, PwrMtrChannelCal result)
    {
        // The replies "2" then "0" make the condition query appear twice: it is expected to repeat
        // until it reads 0.
        meter.Reply(Calibrating, "2", "0");
        meter.Reply("SYSTem:ERRor?", error);

        Assert.Equal(result, driver.SimpleCommandSet.CalibratePowerMeter(PwrMtrChannel.Channel1, DisplayUserPrompt.NoPrompt));
        Assert.Equal(new[] { "*CLS", "*ESE 1", "CALibration1:AUTO ONCE", Calibrating, Calibrating, "SYSTem:ERRor?" }, meter.Written);
        Assert.Equal(1000, meter.TimeOutmSec);
    }

    /// <summary>
    /// Every answer in a row must be used up. First row: the first calibration meets Fails, Retry
    /// leads to a second that meets Passes. Second row: Cancel instead ends as Failed after one
    /// calibration. Third row: a Cancel at the first prompt gives Timedout with no calibration
    /// sent.
    /// </summary>
    [Theory]
    [InlineData(new[] { DialogResult.OK, DialogResult.Retry, DialogResult.OK }, PwrMtrChannelCal.Passed, 2)]
    [InlineData(new[] { DialogResult.OK, DialogResult.Cancel, DialogResult.OK }, PwrMtrChannelCal.Failed, 1)]
    [InlineData(new[] { DialogResult.Cancel }, PwrMtrChannelCal.Timedout, 0)]
    public void CalibrateWithPrompt(DialogResult[] answers, PwrMtrChannelCal result, int calibrations)
    {
        foreach (var answer in answers) prompt.Answers.Enqueue(answer);
        meter.Reply(Calibrating, "0");
        meter.Reply("SYSTem:ERRor?", Fails, Passes);

        Assert.Equal(result, driver.SimpleCommandSet.CalibratePowerMeter(PwrMtrChannel.Channel2, DisplayUserPrompt.DisplayPrompt));
        Assert.Equal(calibrations, Sent("CALibration2:AUTO ONCE"));
        Assert.Empty(prompt.Answers);
    }

    [Theory]
    [InlineData(Passes, PwrMtrChannelCal.Passed)]
    [InlineData(Fails, PwrMtrChannelCal.Failed)]
    public void Zero(string error, PwrMtrChannelCal result)
    {
        meter.Reply("*OPC?", "1");
        meter.Reply("SYSTem:ERRor?", error);

        Assert.Equal(result, driver.SimpleCommandSet.ZeroPowerMeter(PwrMtrChannel.Channel2, DisplayUserPrompt.NoPrompt));
        Assert.Equal(new[] { "*CLS", "*ESE 1", "CALibration2:ZERO:AUTO ONCE", "*OPC?", "SYSTem:ERRor?" }, meter.Written);
        Assert.Equal(1000, meter.TimeOutmSec);
    }

    [Theory]
    [InlineData("+0", PwrMtrChannelCal.Passed)]
    [InlineData("+1", PwrMtrChannelCal.Failed)]
    public void ZeroAndCalibrateQueriesUntilAResult(string reply, PwrMtrChannelCal result)
    {
        // Two "+2" replies keep the query going, and the third ends it: Passed for +0, Failed for
        // +1.
        meter.Reply("CALibration1:ALL?", "+2", "+2", reply);

        Assert.Equal(result, driver.Unique.ZeroAndCalibrate(PwrMtrChannel.Channel1, DisplayUserPrompt.NoPrompt));
        Assert.Equal(3, Sent("CALibration1:ALL?"));
        Assert.Equal(1000, meter.TimeOutmSec);
    }

    [Fact]
    public async Task ZeroAndCalibrateEndsOnAPaddedReplyOrAFailedRead()
    {
        // The "+1 " reply with a trailing space must end the call as Failed, without going on to
        // the "+0" reply.
        meter.Reply("CALibration1:ALL?", "+1 ", "+0");
        Assert.Equal(PwrMtrChannelCal.Failed, driver.Unique.ZeroAndCalibrate(PwrMtrChannel.Channel1, DisplayUserPrompt.NoPrompt));

        // No reply is set for channel 2, so ReadString throws TimeoutException. The call must
        // return Timedout within 5 s after sending the query once.
        var unanswered = Task.Run(() => driver.Unique.ZeroAndCalibrate(PwrMtrChannel.Channel2, DisplayUserPrompt.NoPrompt));
        Assert.Same(unanswered, await Task.WhenAny(unanswered, Task.Delay(5000)));
        Assert.Equal(PwrMtrChannelCal.Timedout, await unanswered);
        Assert.Equal(1, Sent("CALibration2:ALL?"));
    }
}
