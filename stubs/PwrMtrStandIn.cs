// Plain stand-in for the power meter, which is not here: an I/O session that records what the
// driver writes and hands back the replies set for each query. It knows no SCPI beyond that.
using System;
using System.Collections.Generic;
using Agilent.Apa.MfgTools.MfgUtils;

namespace Stubs
{
    public class PwrMtrStandIn : IDirectIO
    {
        /// <summary>Every string written, commands and queries, in order.</summary>
        public List<string> Written = new List<string>();

        private readonly Dictionary<string, Queue<string>> replies = new Dictionary<string, Queue<string>>();

        public double TimeOutmSec { get; set; }

        /// <summary>Sets the replies that a query gets, in order; the last one repeats.</summary>
        public void Reply(string query, params string[] queryReplies)
        {
            replies[query] = new Queue<string>(queryReplies);
        }

        public void WriteString(string data)
        {
            Written.Add(data);
        }

        public string ReadString()
        {
            Queue<string> queue;
            if (Written.Count == 0 || !replies.TryGetValue(Written[Written.Count - 1], out queue))
            {
                throw new TimeoutException("No reply within " + TimeOutmSec + " ms");
            }
            return queue.Count > 1 ? queue.Dequeue() : queue.Peek();
        }
    }
}
