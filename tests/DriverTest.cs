/*
 * Gives each test a fresh meter, a scripted operator and a driver initialized on them, the way a
 * host would start it. xUnit creates a new instance for every test, so replies, written commands
 * and answers never carry over between tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.Etms.Drivers;
using Stubs;

/// <summary>The driver started through PwrMtr_xx against the stand-in meter, as a host would.</summary>
public abstract class DriverTest
{
    protected readonly PwrMtrStandIn meter = new PwrMtrStandIn();
    protected readonly ScriptedConnect prompt = new ScriptedConnect();
    protected readonly PwrMtr_xx driver = new PwrMtr_xx();

    protected DriverTest()
    {
        // Tests compare TimeOutmSec with this 1000 after a driver call.
        meter.TimeOutmSec = 1000;
        driver.Initialize(meter, new CommonLibrary_xx(meter), new BinaryFunctions_xx(), prompt);
    }

    protected int Sent(string command)
    {
        return meter.Written.Count(written => written == command);
    }
}

/// <summary>The operator, answering each prompt in turn.</summary>
public class ScriptedConnect : IConnect
{
    public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();

    public void TryConnect(string connection, string message, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, out DialogResult result)
    {
        // Dequeue throws InvalidOperationException when no answer is left, so an unexpected extra
        // prompt fails the test.
        result = Answers.Dequeue();
    }

    public void TryReconnect(string connection, string message, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, out DialogResult result)
    {
        result = Answers.Dequeue();
    }
}
