// Small working replacement for the test host's utility and logging library
// (Agilent.Apa.MfgTools.MfgUtils), which the host hands to this driver and no registry serves.
// Written from the callers in src/ only: the I/O session interface, device read/write, logging
// through System.Diagnostics.Trace, bit tests and the operator-prompt interface.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace Agilent.Apa.MfgTools.MfgUtils
{
    public enum Errors { NoError, NoErrors = NoError, NO_ERROR = NoError, Error, NOT_SUPPORTED }

    public enum LogVerbosityEnum { Commands, DISPLAY, ERROR, Errors, HiddenYellowAndLogFail, Low, Man, Verbose, errorsDetailed, normal }

    public enum DisplayUserPrompt { NoPrompt, DisplayPrompt }

    /// <summary>The I/O session to one instrument.</summary>
    public interface IDirectIO
    {
        double TimeOutmSec { get; set; }
        void WriteString(string data);
        string ReadString();
    }

    /// <summary>The operator prompt: asks the operator to connect or reconnect something.</summary>
    public interface IConnect
    {
        void TryConnect(string connection, string message, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, out DialogResult result);
        void TryReconnect(string connection, string message, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, out DialogResult result);
    }

    public class BinaryFunctions_xx
    {
        public bool BitState(int value, int bit)
        {
            return (value & (1 << bit)) != 0;
        }
    }

    public class CommonLibrary_xx
    {
        private readonly IDirectIO io;

        public CommonLibrary_xx(IDirectIO IO)
        {
            io = IO;
        }

        public Errors WriteDevice(string command)
        {
            try
            {
                io.WriteString(command);
                return Errors.NoError;
            }
            catch (Exception e)
            {
                LogDebugInfo(LogVerbosityEnum.ERROR, "WriteDevice " + command + ": " + e.Message);
                return Errors.Error;
            }
        }

        public Errors ReadDevice(string query, ref string reply)
        {
            try
            {
                io.WriteString(query);
                reply = io.ReadString().TrimEnd('\r', '\n');
                return Errors.NoError;
            }
            catch (Exception e)
            {
                LogDebugInfo(LogVerbosityEnum.ERROR, "ReadDevice " + query + ": " + e.Message);
                return Errors.Error;
            }
        }

        public Errors ReadDevice(string query, ref int reply)
        {
            string text = null;
            Errors error = ReadDevice(query, ref text);
            if (error != Errors.NoError)
            {
                return error;
            }
            int value;
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                LogDebugInfo(LogVerbosityEnum.ERROR, "ReadDevice " + query + ": not a number: " + text);
                return Errors.Error;
            }
            reply = value;
            return Errors.NoError;
        }

        public Errors ReadDevice(string query, ref List<string> reply)
        {
            string text = null;
            Errors error = ReadDevice(query, ref text);
            if (error == Errors.NoError)
            {
                reply = new List<string>();
                foreach (string item in text.Split(','))
                {
                    reply.Add(item.Trim(' ', '"'));
                }
            }
            return error;
        }

        public void LogInfo(LogVerbosityEnum level, string message)
        {
            Trace.WriteLine(message, level.ToString());
        }

        public void LogInfo(LogVerbosityEnum level, string message, int value)
        {
            Trace.WriteLine(message + " (" + value + ")", level.ToString());
        }

        public void LogDebugInfo(LogVerbosityEnum level, string message)
        {
            Trace.WriteLine(message, level.ToString());
        }

        /// <summary>The message prefixed with the calling class and method.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string createLogMessage(string message)
        {
            var caller = new StackFrame(1).GetMethod();
            return caller.DeclaringType.Name + "." + caller.Name + ": " + message;
        }

        public void waitmSec(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }
}
