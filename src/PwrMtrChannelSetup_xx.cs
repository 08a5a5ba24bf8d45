using System.Globalization;
using System.Text;
using Agilent.Etms.Drivers.Interfaces;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.TMFramework.ComponentModel;

namespace Agilent.Etms.Drivers
{
    /// <summary>
    /// Channel setup for the meter: averaging is passed to the unique library, while speed and
    /// limits are built here as SENSe command strings and written straight to the device.
    /// </summary>
    public class PwrMtrChannelSetup_xx : PwrMtrChannelSetup
    {
        internal int totalBits = 15;

        #region COMMON ACCESS
        internal IDirectIO DIO = null;
        private CommonLibrary_xx common = null;
        private PwrMtrUniqueLibrary_xx unique = null;

        /// <summary>
        /// Must be called before any other member, since every method dereferences unique or common
        /// and would throw a NullReferenceException while these are still null.
        /// </summary>
        public void Initialize(PwrMtrUniqueLibrary_xx uniqueLibraryRef, IDirectIO IO, CommonLibrary_xx commonLib)
        {
            this.DIO = IO;
            this.common = commonLib;
            this.unique = uniqueLibraryRef;
        }
        #endregion

        #region CHANNEL Averaging

        // Set the averaging state for a specific window
        public override void SetAveragingState(PwrMtrChannel channel, OnOff state)
        {
            unique.SetAveragingState(channel, state);
        }

        // Set the averaging type for a specific window
        public override void SetAutoAveragingType(PwrMtrChannel channel, PwrMtrAutoAveraging state)
        {
            unique.SetAutoAveragingType(channel, state);
        }

        // Set the averaging length for a specific window
        public override void SetAveragingFilterLength(PwrMtrChannel channel, int filterLength)
        {
            unique.SetAveragingFilterLength(channel, filterLength);
        }

        #endregion

        #region CHANNEL Speed

        // Set the speed for a specific window
        public override void SetChannelSpeed(PwrMtrChannel channel, PwrMtrChannelSpeed speed)
        {
            Errors erroredCmds = Errors.NoErrors;
            // The command starts as "SENSe" and takes the channel text from ConvertChannelEnum,
            // then the subsystem, so the channel part must come right after the prefix.
            StringBuilder cmndMessage = new StringBuilder("SENSe");
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Setting the Channel Speed..."));

            // -------
            // ---- Build command string, Set the Channel Speed.
            cmndMessage.Append(unique.ConvertChannelEnum(channel));
            cmndMessage.Append(":SPEed");
            cmndMessage.Append(" " + unique.ConvertChannelSpeedEnum(speed));
            // A write failure is only logged, never thrown, so callers get no sign that the speed
            // was not applied.
            erroredCmds = common.WriteDevice(cmndMessage.ToString());

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Set the Channel Speed."));
        }

        #endregion

        #region CHANNEL Limit

        // Set the upper limit for power for a specific window
        public override void SetChannelUpperLimitdBm(PwrMtrChannel channel, double limit)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("SENSe");
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Setting the Channel Upper Limit..."));

            // -------
            // ---- Build command string, Set the Channel Alarm Upper Limit.
            cmndMessage.Append(unique.ConvertChannelEnum(channel));
            cmndMessage.Append(":LIMit:UPPer:DATA");
            // The double is formatted in the invariant culture, so a limit like -10.5 is sent as
            // "-10.5" under any culture.
            cmndMessage.Append(" " + limit.ToString(CultureInfo.InvariantCulture));
            // As with the other setters, an error code from WriteDevice is logged and then
            // dropped.
            erroredCmds = common.WriteDevice(cmndMessage.ToString());

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Set the Channel Upper Limit."));
        }

        // Set the lower limit for power for a specific window
        public override void SetChannelLowerLimitdBm(PwrMtrChannel channel, double limit)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("SENSe");
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Setting the Channel Lower Limit..."));
            cmndMessage.Append(unique.ConvertChannelEnum(channel));
            cmndMessage.Append(":LIMit:LOWer:DATA");
            // The same invariant-culture formatting applies to the lower limit as to the upper one.
            cmndMessage.Append(" " + limit.ToString(CultureInfo.InvariantCulture));
            erroredCmds = common.WriteDevice(cmndMessage.ToString());

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Set the Channel Lower Limit."));
        }

        // Set the limit state for a specific window
        public override void SetChannelLimitState(PwrMtrChannel channel, OnOff state)
        {
            Errors erroredCmds = Errors.NoErrors;
            StringBuilder cmndMessage = new StringBuilder("SENSe");
            common.LogDebugInfo(LogVerbosityEnum.normal, common.createLogMessage("Setting the Channel Limit State..."));

            // -------
            // ---- Build command string, Set Channel Limit State.
            cmndMessage.Append(unique.ConvertChannelEnum(channel));
            cmndMessage.Append(":LIMit:STATe");
            // Only Off and On are mapped, so any other OnOff value sends the bare ":LIMit:STATe"
            // header with no argument.
            switch (state)
            {
                case OnOff.Off:
                    cmndMessage.Append(" OFF");
                    break;
                case OnOff.On:
                    cmndMessage.Append(" ON");
                    break;
            }
            erroredCmds = common.WriteDevice(cmndMessage.ToString());

            // ---- Error detection
            if (erroredCmds != Errors.NoErrors)
                common.LogDebugInfo(LogVerbosityEnum.errorsDetailed, common.createLogMessage("An error occurred while attempting to Set the Channel Limit State."));
        }
        #endregion
    }
}
