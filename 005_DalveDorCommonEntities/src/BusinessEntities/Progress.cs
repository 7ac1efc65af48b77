/*
 * Tracks a process by id with current and final progress values, and a message list that stays
 * null until assigned.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.BusinessEntities
{
    public class Progress
    {
        public List<ProgressMessage> Messages { get; set; }

        public Int64 ProcessId { get; set; }

        public Int32 FinalProgress { get; set; }

        public Int32 CurrentProgress { get; set; }
    }
}
