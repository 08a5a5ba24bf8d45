/*
 * Builds the driver's parts and wires them together. Initialize first creates a shared
 * PwrMtrUniqueLibrary_xx, then hands it, with the same I/O session and common library, to each
 * other part; the host reaches every part through the public fields. CalFactorSetup also receives
 * SensorSetup and SystemSet, and MeasurementAcquisition receives MeasurementSetup and TriggerSet,
 * so those are built before them. Until Initialize runs, every field is null.
 */
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;

namespace Agilent.Etms.Drivers
{
    /// <summary>
    /// The driver's start: creates the _xx classes and joins them to the I/O session, the common
    /// and binary libraries and the operator prompt that the host hands in.
    /// </summary>
    public class PwrMtr_xx
    {
        public PwrMtrUniqueLibrary_xx Unique;
        public PwrMtrSystem_xx SystemSet;
        public PwrMtrTriggering_xx TriggerSet;
        public PwrMtrStatus_xx Status;
        public PwrMtrSensorSetup_xx SensorSetup;
        public PwrMtrCalFactorSetup_xx CalFactorSetup;
        public PwrMtrChannelSetup_xx ChannelSetup;
        public PwrMtrDisplay_xx Display;
        public PwrMtrDisplayN1914A_xx DisplayN1914A;
        public PwrMtrMeasurementSetup_xx MeasurementSetup;
        public PwrMtrMeasurementAcquisition_xx MeasurementAcquisition;
        public PwrMtrSimpleCommandSet_xx SimpleCommandSet;

        #region Initialize

        /// <summary>
        /// A second call replaces every part with a new object, while references the host kept from
        /// the first call still point to the old parts.
        /// </summary>
        public void Initialize(IDirectIO IO, CommonLibrary_xx commonLib, BinaryFunctions_xx binaryLib, IConnect driverConnect)
        {
            // Unique comes first because every later Initialize call takes it, and driverConnect
            // is passed to Unique alone; binaryLib goes only to Unique, Status and SensorSetup.
            Unique = new PwrMtrUniqueLibrary_xx();
            Unique.Initialize(IO, commonLib, binaryLib, driverConnect);

            SystemSet = new PwrMtrSystem_xx();
            SystemSet.Initialize(Unique, IO, commonLib);
            TriggerSet = new PwrMtrTriggering_xx();
            TriggerSet.Initialize(Unique, IO, commonLib);
            Status = new PwrMtrStatus_xx();
            Status.Initialize(Unique, IO, commonLib, binaryLib);
            SensorSetup = new PwrMtrSensorSetup_xx();
            SensorSetup.Initialize(Unique, IO, commonLib, binaryLib);
            CalFactorSetup = new PwrMtrCalFactorSetup_xx();
            // SensorSetup and SystemSet must already be assigned here, or this call would receive
            // null references.
            CalFactorSetup.Initialize(Unique, SensorSetup, SystemSet, IO, commonLib);
            ChannelSetup = new PwrMtrChannelSetup_xx();
            ChannelSetup.Initialize(Unique, IO, commonLib);
            Display = new PwrMtrDisplay_xx();
            Display.Initialize(Unique, IO, commonLib);
            DisplayN1914A = new PwrMtrDisplayN1914A_xx();
            DisplayN1914A.Initialize(Unique, IO, commonLib);
            MeasurementSetup = new PwrMtrMeasurementSetup_xx();
            MeasurementSetup.Initialize(Unique, IO, commonLib);
            MeasurementAcquisition = new PwrMtrMeasurementAcquisition_xx();
            // For the same reason, MeasurementSetup and TriggerSet must be built above this line.
            MeasurementAcquisition.Initialize(Unique, MeasurementSetup, TriggerSet, IO, commonLib);
            SimpleCommandSet = new PwrMtrSimpleCommandSet_xx();
            SimpleCommandSet.Initialize(Unique, IO, commonLib);
        }

        #endregion
    }
}
