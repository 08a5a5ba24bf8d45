/*
 * Checks how the calibration-factor part stores, renames, lists and clears tables by comparing the
 * strings the meter received. Storing is expected to query the sensor type, select the table and
 * read the error queue, then send frequencies and gains, then select and enable the table in CSET1
 * of the channel. An "E" sensor type, an empty list or a null list must stop right after the type
 * query.
 */
using System;
using System.Collections.Generic;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.Etms.Drivers.Interfaces;
using Xunit;

public class CalFactorSetupTests : DriverTest
{
    static CalFactorDataItem Item(double frequency, string units, double calFactor)
    {
        return new CalFactorDataItem { Frequency = frequency, FrequencyUnits = units, CalFactor = calFactor };
    }

    [Fact]
    public void StoreWritesTheTableThenSelectsIt()
    {
        meter.Reply("SERV:SENS1:TYPE?", "A");
        meter.Reply("SYSTem:ERRor?", "+0,\"No error\"");

        driver.CalFactorSetup.StoreCFactorDataInPowerMeter(PwrMtrChannel.Channel1, "CUSTOM_A",
            new List<CalFactorDataItem> { Item(50, "MHZ", 99), Item(1, "GHZ", 97.5), Item(2, "GHZ", 96) });

        // The gain list has one more entry than the frequency list: 99 leads as the reference gain
        // and appears again as the 50MHZ item's own factor, which also stays in the frequency
        // list.
        Assert.Equal(new[] {
            "SERV:SENS1:TYPE?",
            "MEMory:TABLe:SELect \"CUSTOM_A\"",
            "SYSTem:ERRor?",
            "MEMory:TABLe:FREQuency 50MHZ,1GHZ,2GHZ",
            "MEMory:TABLe:GAIN:MAGNitude 99,99,97.5,96",
            "SENSe1:CORRection:CSET1:SELect \"CUSTOM_A\"",
            "SENSe1:CORRection:CSET1:STATe ON" }, meter.Written);
    }

    /// <summary>
    /// Each row is expected to send nothing after the type query: an "E" sensor type, then an empty
    /// list, then a null list.
    /// </summary>
    public static TheoryData<string, List<CalFactorDataItem>> NoTable = new TheoryData<string, List<CalFactorDataItem>>
    {
        { "E", new List<CalFactorDataItem> { Item(1, "GHZ", 97.5) } },
        { "A", new List<CalFactorDataItem>() },
        { "A", null },
    };

    [Theory]
    [MemberData(nameof(NoTable))]
    public void StoreWritesNoTable(string sensorType, List<CalFactorDataItem> data)
    {
        meter.Reply("SERV:SENS1:TYPE?", sensorType);

        driver.CalFactorSetup.StoreCFactorDataInPowerMeter(PwrMtrChannel.Channel1, "CUSTOM_A", data);

        Assert.Equal(new[] { "SERV:SENS1:TYPE?" }, meter.Written);
    }

    [Fact]
    public void StoreThrowsWhenTheTableCannotBeSelected()
    {
        meter.Reply("SERV:SENS1:TYPE?", "A");
        meter.Reply("SYSTem:ERRor?", "-224,\"Illegal parameter value\"");

        // Assert.Throws matches only System.Exception itself, not a subclass. A nonzero code from
        // SYSTem:ERRor? after the select must stop the call before any frequency or gain goes out.
        Assert.Throws<Exception>(() => driver.CalFactorSetup.StoreCFactorDataInPowerMeter(PwrMtrChannel.Channel1, "NOPE",
            new List<CalFactorDataItem> { Item(1, "GHZ", 97.5) }));
        Assert.Equal(new[] { "SERV:SENS1:TYPE?", "MEMory:TABLe:SELect \"NOPE\"", "SYSTem:ERRor?" }, meter.Written);
    }

    /// <summary>
    /// In the first row, the item at frequency -1 supplies the reference gain 98.5 and is left out
    /// of the frequencies. In the second row there is no such item, and the reference gain is 100.
    /// </summary>
    public static TheoryData<List<CalFactorDataItem>, string, string> ReferenceFactors = new TheoryData<List<CalFactorDataItem>, string, string>
    {
        { new List<CalFactorDataItem> { Item(-1, "", 98.5), Item(1, "GHZ", 97) }, "MEMory:TABLe:FREQuency 1GHZ", "MEMory:TABLe:GAIN:MAGNitude 98.5,97" },
        { new List<CalFactorDataItem> { Item(1, "GHZ", 97), Item(2, "GHZ", 96) }, "MEMory:TABLe:FREQuency 1GHZ,2GHZ", "MEMory:TABLe:GAIN:MAGNitude 100,97,96" },
    };

    [Theory]
    [MemberData(nameof(ReferenceFactors))]
    public void ReferenceFactorComesFirst(List<CalFactorDataItem> data, string frequencies, string gains)
    {
        meter.Reply("SERV:SENS1:TYPE?", "A");
        meter.Reply("SYSTem:ERRor?", "+0,\"No error\"");

        driver.CalFactorSetup.StoreCFactorDataInPowerMeter(PwrMtrChannel.Channel1, "CUSTOM_A", data);

        // Indexes 3 and 4 come after the type query, the table select and the error query.
        Assert.Equal(frequencies, meter.Written[3]);
        Assert.Equal(gains, meter.Written[4]);
    }

    /// <summary>
    /// A -224 code after the MOVE is expected to give Errors.NOT_SUPPORTED rather than
    /// Errors.Error, and +0 gives NoError.
    /// </summary>
    [Theory]
    [InlineData("+0,\"No error\"", Errors.NoError)]
    [InlineData("-224,\"Illegal parameter value\"", Errors.NOT_SUPPORTED)]
    public void Rename(string error, Errors result)
    {
        meter.Reply("SYSTem:ERRor?", error);

        Assert.Equal(result, driver.CalFactorSetup.RenameCalFactorTableName("CUSTOM_A", "CUSTOM_B"));
        Assert.Equal("MEMory:TABLe:MOVE \"CUSTOM_A\",\"CUSTOM_B\"", meter.Written[0]);
    }

    [Fact]
    public void CatalogAndClear()
    {
        meter.Reply("MEMory:CATalog:TABLe?", "\"CUSTOM_A\",\"CUSTOM_B\"");

        // The single reply holds both names, quoted and comma-separated, and the list must come
        // back without the quotes.
        Assert.Equal(new[] { "CUSTOM_A", "CUSTOM_B" }, driver.CalFactorSetup.CatalogCalFactorTables());
        driver.CalFactorSetup.ClearTableCalFactors("CUSTOM_A");
        // Index 1, because the catalog query is Written[0].
        Assert.Equal("MEMory:CLEar:NAME \"CUSTOM_A\"", meter.Written[1]);
    }
}
