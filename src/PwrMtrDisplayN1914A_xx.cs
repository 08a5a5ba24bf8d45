/*
 * Routes display settings for a power meter window (selecting the window, units, resolution and
 * on/off state) to the shared PwrMtrUniqueLibrary_xx given to Initialize, with no logic of its
 * own. Initialize has to run before any other method, since every call goes through the unique
 * field, which starts as null. Both resolution calls use the library's N1914A-specific method,
 * which takes a numeric display as well as the window.
 */
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.TMFramework.ComponentModel;

namespace Agilent.Etms.Drivers
{
    public class PwrMtrDisplayN1914A_xx : PwrMtrDisplay
    {
        internal int totalBits = 15;

        #region COMMON ACCESS
        internal IDirectIO DIO = null;
        private CommonLibrary_xx common = null;
        private PwrMtrUniqueLibrary_xx unique = null;

        /// <summary>
        /// Stores the references that later calls depend on; the methods in this class reach the
        /// meter only through uniqueLibraryRef.
        /// </summary>
        public void Initialize(PwrMtrUniqueLibrary_xx uniqueLibraryRef, IDirectIO IO, CommonLibrary_xx commonLib)
        {
            this.DIO = IO;
            this.common = commonLib;
            this.unique = uniqueLibraryRef;
        }
        #endregion

        #region CHANNEL Display

        // Select the display window
        public override void SelectDisplayWindow(PwrMtrChannel window)
        {
            unique.SelectDisplayWindow(window);
        }

        // Set the measurement units
        public override void SetMeasurementUnits(PwrMtrChannel window, PwrMtrDisplayUnits units)
        {
            unique.SetMeasurementUnits(window, units);
        }

        // Set the windows resolution for the power measurement
        public override void SetWindowResolution(PwrMtrChannel window, PwrMtrDisplayResolution resolution)
        {
            // When no numeric display is given, the first numeric display, Number1, is used.
            unique.SetWindowResolution_N1914A(window, PwrMtrNumericDisplay.Number1, resolution);
        }

        // Set the windows resolution for power measurement using a numeric display
        public override void SetWindowResolution(PwrMtrChannel window, PwrMtrNumericDisplay numericDisp, PwrMtrDisplayResolution resolution)
        {
            unique.SetWindowResolution_N1914A(window, numericDisp, resolution);
        }

        // Set windows state - active/inactive
        public override void SetWindowState(PwrMtrChannel window, OnOff state)
        {
            unique.SetWindowState(window, state);
        }

        #endregion
    }
}
