/*
 * Tracks the progress of long-running processes in the ASP.NET application cache, keyed by
 * "PROCCESS_" plus the process id. IniciarProgreso must be called first to store a Progress
 * object. RegistrarProgreso then updates it and appends messages, and ObtenerProgreso reads it
 * back with the newest messages first. The entry has no time-based expiry, so it lasts until the
 * cache evicts it or the application stops.
 */
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.BusinessEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DalveDor.Common.Utilities.Providers;

namespace DalveDor.FrontEnd.WebUI.Providers
{
    public class ProgressProvider : IProgressProvider
    {
        /// <summary>
        /// Sets FinalProgress and an empty message list. CurrentProgress keeps its default until
        /// the first RegistrarProgreso call.
        /// </summary>
        public void IniciarProgreso(long processId, int progresoFinal)
        {
            Progress p = new Progress()
            {
                ProcessId = processId,
                FinalProgress = progresoFinal,
                Messages = new List<ProgressMessage>()
            };

            // Cache.Add does not overwrite. If the key already exists, the earlier Progress stays
            // and this new one is discarded, so a repeated processId keeps its old messages.
            System.Web.HttpRuntime.Cache.Add(String.Format("PROCCESS_{0}", processId), p,
                                     null, System.Web.Caching.Cache.NoAbsoluteExpiration,
                                     System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.High, null);

        }

        public void RegistrarProgreso(string mensaje, int avance, MessageType tipo, long processId)
        {
            var progreso = System.Web.HttpRuntime.Cache[String.Format("PROCCESS_{0}", processId)];

            // A missing entry means the process was never started or was evicted from the cache.
            if (progreso == null)
            {
                throw new Exception("Debe iniciar el progreso antes de registrar un avance");
            }

            Progress prog = (Progress)progreso;
            // Written outside the lock, so when two calls race, whichever writes last sets the
            // value.
            prog.CurrentProgress = avance;


            // The message list is changed in place while holding the progress object's lock.
            lock (prog)
            {
                // Time from Misc.DateNow is the key ObtenerProgreso sorts on.
                prog.Messages.Add(new ProgressMessage()
                {
                    MessageText = mensaje,
                    ProcessId = processId,
                    Progress = avance,
                    Type = tipo,
                    Time = Misc.DateNow()
                });
            }

        }

        public Progress ObtenerProgreso(long processId)
        {
            Progress progreso = (Progress)System.Web.HttpRuntime.Cache[String.Format("PROCCESS_{0}", processId)];

            if (progreso != null)
            {
                lock (progreso)
                {
                    // Replaces the list with a sorted copy under the same lock, so no Add runs
                    // during the sort. Messages added afterwards go at the end until the next call
                    // sorts again. Entries with equal Time keep their insertion order.
                    progreso.Messages = progreso.Messages.OrderByDescending(x => x.Time).ToList();
                }
            }

            // Returns the cached object itself, so the caller sees later updates. Returns null if
            // the process was never started.
            return progreso;
        }
    }
}
