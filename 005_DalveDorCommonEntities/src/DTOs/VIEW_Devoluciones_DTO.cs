/*
 * Holds one article return by a client as a plain data object: the article, quantity, reason, who
 * is credited, optional credit note, amount, VAT factor and the route and visit it came from.
 * There is no behavior.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Devoluciones_DTO
    {
        public long id { get; set; }
        /// <summary>
        /// Unlike the nullable articulo_id on sale lines, a return always carries an article id,
        /// which is 0 if never set.
        /// </summary>
        public int articulo_id { get; set; }
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        public int cliente_id { get; set; }
        public int cantidadDevuelta { get; set; }
        public int motivoDevolucion_ids { get; set; }
        public string motivoDevolucion { get; set; }
        public int clienteFacturar_id { get; set; }
        /// <summary>
        /// Nullable, so a return can exist without a credit note; esCambioDirecto is a separate
        /// flag and nothing links the two.
        /// </summary>
        public Nullable<long> notaDeCredito_id { get; set; }
        public bool esCambioDirecto { get; set; }
        public System.DateTime fechaDevolucion { get; set; }        
        /// <summary>
        /// montoAcreditado is assigned directly and is not derived from cantidadDevuelta or
        /// factorIvaArticulo here.
        /// </summary>
        public decimal montoAcreditado { get; set; }
        public decimal factorIvaArticulo { get; set; }
        public string nombreCliente { get; set; }
        public string domicilioCompleto { get; set; }        
        public int reparto_id { get; set; }
        public Nullable<long> hojaDeRuta_id { get; set; }
        public Nullable<long> visita_id { get; set; }
    }
}
