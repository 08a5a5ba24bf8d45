/*
 * A trace listener whose overridden write methods discard their input, so attaching it produces no
 * trace output. The constructor only stores the object it is given.
 */
using System.Diagnostics;
using System.Windows.Forms;

using Agilent.Etms.Drivers.Interfaces;
using Agilent.TMFramework.ComponentModel;

namespace Agilent.Etms.Drivers
{
    public class StandAloneTraceListener : TraceListener
    {
        #region Private Members

        private object mInstance;
        #endregion

        #region Constructors

        public StandAloneTraceListener(object instance)
        {
            mInstance = instance;
        }
        #endregion

        #region Public Methods and TraceListener overrides

        public override void Write(object o)
        {
        }

        /// <summary>
        /// The message is dropped, and no line break is written either.
        /// </summary>
        public override void WriteLine(string message)
        {
        }

        public override void Write(string s)
        {
        }
        #endregion
    }
}
