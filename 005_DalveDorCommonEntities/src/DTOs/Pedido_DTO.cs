/*
 * Flat record of a pedido. It holds billing and visited client ids, reception date, registering
 * user, type and state codes, comments, optional hojaDeRuta and reparto assignment, attention
 * details and an enviadoAMovil flag.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
   public  class Pedido_DTO
    {
       public int id { get; set; }
       public int clienteFactura_id { get; set; }
       public int clienteAVisitar_id { get; set; }
       public DateTime fechaRecepcion { get; set; }
       public int usuarioRegistra { get; set; }
       public int tipoPedido_ids { get; set; }
       public string comentarios { get; set; }
       public bool asignarHojaDeRuta { get; set; }
       public long? hojaDeRuta_id { get; set; }
       public int? reparto_id { get; set; }
       public DateTime? fechaPlanificadaAtencion { get; set; }
       public int estadoPedido_ids { get; set; }
       /// <summary>
       /// These attention fields are nullable, so null means no value has been recorded yet. The
       /// non-nullable ids read as 0 when not assigned.
       /// </summary>
       public DateTime? fechaRealAtencion { get; set; }
       public int? repartoIdRealAtencion { get; set; }
       public string comentariosAtencion { get; set; }
       public bool enviadoAMovil { get; set; }
    }
}
