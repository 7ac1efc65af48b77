/*
 * A named tax withholding and its decimal amount.
 */
using System;

namespace DalveDor.Common.Entities.BusinessEntities
{
    public class RetencionesFiscales
    {
        public string NombreRetencion { get; set; }
        public Decimal Importe { get; set; }
    }
}
