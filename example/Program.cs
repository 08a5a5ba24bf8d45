// Starts the driver as the host would, against the stand-in meter from stubs/, configures
// channel 1, reads its expected power and prints what the stand-in received.
using System;
using System.Diagnostics;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.Etms.Drivers;
using Agilent.Etms.Drivers.Interfaces;
using Stubs;

class Program
{
    static void Main()
    {
        var meter = new PwrMtrStandIn();
        meter.Reply("*IDN?", "Stand-in,Power Meter,0,1.0");
        meter.Reply("READ1:SCALar:POWer:AC?", "-1.2345E+01");

        var driver = new PwrMtr_xx();
        driver.Initialize(meter, new CommonLibrary_xx(meter), new BinaryFunctions_xx(), new MessageBoxConnect());
        Trace.Listeners.Clear();
        Trace.Listeners.Add(new StandAloneTraceListener(driver));

        Console.WriteLine("Identity: " + driver.SystemSet.Identity);
        driver.MeasurementSetup.Configure(PwrMtrChannel.Channel1, PwrMtrMeasurementType.Absolute, -10);
        Console.WriteLine("Channel 1: " + driver.MeasurementAcquisition.ReadExpectedPower(PwrMtrChannel.Channel1) + " dBm");
        Console.WriteLine("Commands received:");
        foreach (string command in meter.Written)
        {
            Console.WriteLine("  " + command);
        }
    }
}
