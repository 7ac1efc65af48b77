/*
 * One progress message: its type, text, owning process id, progress value at that point and
 * timestamp.
 */
using System;

namespace DalveDor.Common.Entities.BusinessEntities
{
    public class ProgressMessage
    {
        public MessageType Type { get; set; }

        public String MessageText { get; set; }

        public Int64 ProcessId { get; set; }

        public Int32 Progress { get; set; }

        public DateTime Time { get; set; }
    }
}
