/*
 * Routes display settings for a power meter window to the shared PwrMtrUniqueLibrary_xx set by
 * Initialize. Initialize must run first because the unique field starts as null and every method
 * calls through it. Unlike the N1914A class, resolution goes through the library's general
 * SetWindowResolution, which takes only the window and the resolution.
 */
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.TMFramework.ComponentModel;

namespace Agilent.Etms.Drivers
{
    public class PwrMtrDisplay_xx : PwrMtrDisplay
    {
        internal int totalBits = 15;

        #region COMMON ACCESS
        internal IDirectIO DIO = null;
        private CommonLibrary_xx common = null;
        private PwrMtrUniqueLibrary_xx unique = null;

        /// <summary>
        /// Of these three references, only uniqueLibraryRef is used by the methods below; IO and
        /// commonLib are just kept in fields.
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
            unique.SetWindowResolution(window, resolution);
        }

        // Set the windows resolution for power measurement using a numeric display
        public override void SetWindowResolution(PwrMtrChannel window, PwrMtrNumericDisplay numericDisp, PwrMtrDisplayResolution resolution)
        {
            // The numeric display argument is not passed on, so this overload makes the same call
            // as the two-argument one above.
            unique.SetWindowResolution(window, resolution);
        }

        // Set windows state - active/inactive
        public override void SetWindowState(PwrMtrChannel window, OnOff state)
        {
            unique.SetWindowState(window, state);
        }

        #endregion
    }
}
