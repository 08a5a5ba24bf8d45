/*
 * Loads a sensor's calibration-factor table into the power meter's memory, and renames, lists and
 * clears tables by name. StoreCFactorDataInPowerMeter runs the load in a fixed order. It selects
 * the named table with ActivateSensorCalTable, then writes the frequency list, then writes the
 * gain list headed by the value from GetReferenceCalFactor. Last, through the sensor-setup object,
 * it assigns the table to set A on the channel and turns that set on. Every command goes through
 * the common library, and the error check goes through the system object. Initialize must run
 * first, or those references are null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.TMFramework.ComponentModel;


namespace Agilent.Etms.Drivers
{
	#region PwrMtrCalFactorSetup_xx class definition
	public class PwrMtrCalFactorSetup_xx : PwrMtrCalFactorSetup
	{
        /// <summary>
        /// Sends MEMory:TABLe:SELect with the name wrapped in double quotes, e.g.
        /// MEMory:TABLe:SELect "MyTable". After the write it checks the meter's system error text.
        /// If -224 appears there, NOT_SUPPORTED replaces whatever WriteDevice returned. So a
        /// rejected name is reported even when the write itself succeeded.
        /// </summary>
        internal Errors ActivateSensorCalTable(string cfTableName)
		{
			Errors errorCode = Errors.NO_ERROR;
			char quote = (char)0x22;			// Ascii value for Quote



			StringBuilder memoryTables = new StringBuilder();
			memoryTables.Append("MEMory:TABLe:SELect ");

			//  Load Default Calibration Factor Table
			common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Activating the cal factor table " + cfTableName));
			memoryTables.Append(quote + cfTableName + quote);
			errorCode = common.WriteDevice(memoryTables.ToString());

			if (pwrMtrSystem.SystemErrorMessage.Contains("-224"))			// Illegal parameter value.  Not found *probably*
			{
				errorCode = Errors.NOT_SUPPORTED;
			}
			if (errorCode != Errors.NO_ERROR)
			{
				common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to Activate the cal Table."));
			}

			return errorCode;
		}

        /// <summary>
        /// Writes the gain list for the table already selected. The reference factor comes first,
        /// then the CalFactor of each item whose Frequency is above zero, in list order. Example:
        /// items (-1, 98.5), (50, 99), (100, 97.2) give "MEMory:TABLe:GAIN:MAGNitude 98.5,99,97.2".
        /// A write error is only logged and nothing is returned, so the caller carries on.
        /// </summary>
        internal void EnterCalibrationFactors(string cfTableName, List<CalFactorDataItem> cfactor)
        {
            Errors errorCode = Errors.NO_ERROR;
            StringBuilder cfactorTables = new StringBuilder();

            common.LogDebugInfo(LogVerbosityEnum.DISPLAY,
                common.createLogMessage("Entering Cal Factors for the cal factor table " + cfTableName));
            cfactorTables.Append("MEMory:TABLe:GAIN:MAGNitude ");
            cfactorTables.Append(GetReferenceCalFactor(cfactor).ToString(CultureInfo.InvariantCulture));

            for (int i = 0; i <= cfactor.Count - 1; i++)
            {
                if (cfactor[i].Frequency > 0.0)
                    cfactorTables.Append("," + cfactor[i].CalFactor.ToString(CultureInfo.InvariantCulture));
            }
            errorCode = common.WriteDevice(cfactorTables.ToString());
            if (errorCode != Errors.NO_ERROR)
            {
                common.LogDebugInfo(LogVerbosityEnum.ERROR,
                    common.createLogMessage("An error occurred while attempting to enter cal factors in memory."));
            }
        }

        /// <summary>
        /// Takes the CalFactor of the first item, in list order, whose Frequency is negative or
        /// exactly 50. With no such item, or an empty list, it returns 100.0. Whichever entry comes
        /// first wins. Example: (100, 97), (50, 99), (-1, 98) returns 99, because the 50 entry is
        /// met before the negative one.
        /// </summary>
        internal double GetReferenceCalFactor(List<CalFactorDataItem> cfactor)
        {
            int refFreq = 50;
            double refValue = 100.0;     // 100%
            for (int i = 0; i <= cfactor.Count - 1; i++)
            {
                if (cfactor[i].Frequency < 0.0 || cfactor[i].Frequency.Equals(refFreq))
                {
                    refValue = cfactor[i].CalFactor;
                    break;
                }
            }

            return refValue;
        }


        /// <summary>
        /// Writes each frequency followed directly by its FrequencyUnits text, separated by commas.
        /// Only the first item is checked for a negative frequency; if it is negative it is
        /// skipped, and every later item is written as is. Example: (-1, 98.5), (50, 99), (100,
        /// 97.2) with units "MHz" give "MEMory:TABLe:FREQuency 50MHz,100MHz". An empty list makes
        /// cfFreq[0] throw ArgumentOutOfRangeException, so StoreCFactorDataInPowerMeter checks
        /// Count first. Write errors are only logged.
        /// </summary>
        internal void EnterCalibrationFrequencies(string cfTableName, List<CalFactorDataItem> cfFreq)
        {
            Errors errorCode = Errors.NO_ERROR;
            StringBuilder cfactorTables = new StringBuilder();

            common.LogDebugInfo(LogVerbosityEnum.DISPLAY,
                common.createLogMessage("Entering Cal Factors Frequencies for the cal factor table " + cfTableName));
            cfactorTables.Append("MEMory:TABLe:FREQuency ");
            
            int i, start = 0;
            if (cfFreq[0].Frequency < 0.0) start = 1;
            for (i = start; i <= cfFreq.Count - 1; i++)
            {
                // The comparison is against start, not zero, so that the list never begins with a
                // comma, even when the first item was skipped.
                if (i == start)
                {
                    // Numbers are formatted in the invariant culture, so a decimal point never
                    // splits one value into two list items.
                    cfactorTables.Append(cfFreq[i].Frequency.ToString(CultureInfo.InvariantCulture) + cfFreq[i].FrequencyUnits);
                }
                else
                {
                    cfactorTables.Append("," + cfFreq[i].Frequency.ToString(CultureInfo.InvariantCulture) + cfFreq[i].FrequencyUnits);
                }
            }
            errorCode = common.WriteDevice(cfactorTables.ToString());
            if (errorCode != Errors.NO_ERROR)
            {
                common.LogDebugInfo(LogVerbosityEnum.ERROR,
                    common.createLogMessage("An error occurred while attempting to enter cal factors Frequencies in memory."));
            }
        }


		/// <summary>
		/// Sends MEMory:TABLe:MOVE with the quoted current name, then the quoted new name, e.g.
		/// MEMory:TABLe:MOVE "Old","New". As in ActivateSensorCalTable, -224 in the system error
		/// text overrides the write result with NOT_SUPPORTED.
		/// </summary>
		public override Errors RenameCalFactorTableName(string currentName, string newName)
		{
			Errors errorCode = Errors.NO_ERROR;
			char quote = (char)0x22;			// Ascii value for Quote



			StringBuilder memoryTables = new StringBuilder();
			memoryTables.Append("MEMory:TABLe:MOVE ");

			common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Renaming calFactor Table " + currentName+" to "+newName+"..."));

			memoryTables.Append(quote + currentName + quote);
			memoryTables.Append(",");
			memoryTables.Append(quote + newName + quote);
			errorCode = common.WriteDevice(memoryTables.ToString());

			if (pwrMtrSystem.SystemErrorMessage.Contains("-224"))			// Illegal parameter value.  Not found *probably*
			{
				errorCode = Errors.NOT_SUPPORTED;
			}
			if (errorCode != Errors.NO_ERROR)
			{
				common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to Rename the Cal Factor Table Name."));
			}
			return errorCode;
		}

        /// <summary>
        /// Queries MEMory:CATalog:TABLe? and returns the list that ReadDevice filled. On a read
        /// error it logs the error and still returns the list, which may be empty. Callers get no
        /// error code.
        /// </summary>
        public override List<string> CatalogCalFactorTables()
		{
			Errors errorCode = Errors.NO_ERROR;
			List<string> calTableList = new List<string>();

			StringBuilder memoryTables = new StringBuilder();
			memoryTables.Append("MEMory:CATalog:TABLe?");
			common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Cataloging the Cal Factor Tables in Memory..."));
 
            // request/read
			errorCode = common.ReadDevice(memoryTables.ToString(),ref calTableList);

			if (errorCode != Errors.NO_ERROR)
			{
				common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to Catalog the available Cal Factor Tables."));
			}

			return calTableList;
		}

        /// <summary>
        /// Only logs, without writing anything, when the sensor is E-Series, when the data is null
        /// or when the data is empty. IsSensorESeries answers true for any type reply other than A,
        /// B, D or H, including an empty one, and that also skips the load. Otherwise the order
        /// matters. The table must be selected before the frequency and gain writes, because those
        /// writes go to the selected table. It is assigned to the channel and turned on only after
        /// it holds data. Only an activation failure throws; later write errors are logged and the
        /// method still completes.
        /// </summary>
        public override void StoreCFactorDataInPowerMeter(PwrMtrChannel channel, string cfTableName, List<CalFactorDataItem> calFactorData)
        {
            Errors errorCode = Errors.NO_ERROR;

            if (!mSensorSetupRef.IsSensorESeries(channel))
            {
                if (calFactorData != null)
                {
                    if (calFactorData.Count > 0)
                    {
						errorCode = ActivateSensorCalTable(cfTableName);

						// Any activation error, NOT_SUPPORTED or a failed write, aborts before data
						// could go into another table.
						if (errorCode != Errors.NO_ERROR)
						{
							throw new Exception("Unable to Activate the Power Meter Sensor calibration Table name of [" + cfTableName + "].  Sensor calibration data will not be available in Power Meter's Memory!");
						}

                        // Enter Frequency
						EnterCalibrationFrequencies(cfTableName, calFactorData);
                        // Enter Cal factors
						EnterCalibrationFactors(cfTableName, calFactorData);
                        // Set the calibration table on the sensor
                        mSensorSetupRef.SetCalibrationTableName(channel, PwrMtrCalTableSet.A, cfTableName);
                        // Set the cal table state on
                        mSensorSetupRef.SetCalibrationTableState(channel, PwrMtrCalTableSet.A, OnOff.ON);
                    }
                    else
                    {
                        common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage(
                            "No Power Sensor Cal Factors found on File System for Sensor on Channel " +
                            (unique.convertChannelNumberToLetter(unique.ConvertChannelEnum(channel)))));
                    }
                }
                else
                {
                    common.LogDebugInfo(LogVerbosityEnum.ERROR,
                   common.createLogMessage("The Power Sensor Cal Factor object is NULL."));
                }
            }
            else
            {
                common.LogDebugInfo(LogVerbosityEnum.DISPLAY,
                   common.createLogMessage("E-Series Sensor does not require this process."));
            }
        }

		/// <summary>
		/// Sends MEMory:CLEar:NAME with the quoted table name. Unlike activate and rename, it does
		/// not check the system error text. A write error is only logged.
		/// </summary>
		public override void ClearTableCalFactors(string cfTablename)
		{
			Errors errorCode = Errors.NO_ERROR;
			char quote = (char)0x22;			// Ascii value for Quote



			StringBuilder memoryTables = new StringBuilder();
			memoryTables.Append("MEMory:CLEar:NAME ");

			common.LogDebugInfo(LogVerbosityEnum.DISPLAY, common.createLogMessage("Clearing the cal factors for table " + cfTablename + "..."));

			memoryTables.Append(quote + cfTablename + quote);
			errorCode = common.WriteDevice(memoryTables.ToString());

			if (errorCode != Errors.NO_ERROR)
			{
				common.LogDebugInfo(LogVerbosityEnum.ERROR, common.createLogMessage("An error occurred while attempting to Catalog the available Cal Factor Tables."));
			}
		}

		#region Local Attributes

        internal string psModelNumber = "";
        internal string psSerialNumber = "";

        private CommonLibrary_xx common;
        internal IDirectIO DIO;

        private PwrMtrUniqueLibrary_xx unique;

        internal PwrMtrSensorSetup_xx mSensorSetupRef;
        private PwrMtrSystem_xx pwrMtrSystem;

        internal int totalBits = 15;	// bits in a register


		

		#endregion

		#region constructor
		public PwrMtrCalFactorSetup_xx()
		{ }
		#endregion

        #region Initialize

        /// <summary>
        /// Stores the collaborators without checking them. A null reference here only shows up
        /// later, as a NullReferenceException in the first method that uses it.
        /// </summary>
        public void Initialize(PwrMtrUniqueLibrary_xx uniqueLibraryRef, PwrMtrSensorSetup_xx mSensorSetup, PwrMtrSystem_xx pwrMtrSystemRef,IDirectIO IO, CommonLibrary_xx commonLib)
        {
            DIO = IO;

            // Initialize Interface
            this.common = commonLib;

            unique = uniqueLibraryRef;

            mSensorSetupRef = mSensorSetup;

            pwrMtrSystem = pwrMtrSystemRef;
        }

        #endregion

		
	}
	#endregion

}
