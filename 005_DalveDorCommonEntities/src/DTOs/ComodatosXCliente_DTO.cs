/*
 * Lists one comodato of an article for a client, with decimal quantity and price, creation date,
 * an activo flag and observaciones.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
  public  class ComodatosXCliente_DTO
    {
      public Int64 id { get; set; }
        public Int32 articulo_id{get;set;}
        public decimal cantidad{get;set;}
        public Int32 cliente_id{get;set;}
        public DateTime fechaAlta{get;set;}
        /// <summary>
        /// Nullable and separate from activo; this class has no logic that keeps the two
        /// consistent.
        /// </summary>
        public DateTime? fechaInactivo{get;set;}
        public Boolean activo{get;set;}
        public decimal precio { get; set; }
        public string observaciones{get;set;}
    }
}
