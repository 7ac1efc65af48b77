/*
 * Mongo document holding a client's balance at a saldo date, plus the capture time.
 * fechaNumericaDeSaldo is an Int32 form of a date that this class does not derive from
 * fechaDeSaldo.
 */
using System;

namespace DalveDor.Common.Entities.MongoEntities
{
    public class SaldoCapturadoDeCliente : MongoEntity
    {
        public Int32 clienteId { get; set; }
        public Decimal saldoActual { get; set; }
        public DateTime fechaDeSaldo { get; set; }
        public DateTime fechaCaptura { get; set; }
        public Int32 fechaNumericaDeSaldo { get; set; }
        
    }
}
