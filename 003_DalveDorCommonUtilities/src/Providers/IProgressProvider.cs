/*
 * Contract for tracking progress under a numeric id: start it with a final value, record messages
 * with an amount and type, and read it back.
 */
using System;

using DalveDor.Common.Entities.BusinessEntities;

namespace DalveDor.Common.Utilities.Providers
{
    public interface IProgressProvider
    {
        void IniciarProgreso(long progressId, int progresoFinal);
        
        void RegistrarProgreso(string mensaje, int avance, MessageType tipo, long progressId);

        Progress ObtenerProgreso(long progressId);
    }
}
