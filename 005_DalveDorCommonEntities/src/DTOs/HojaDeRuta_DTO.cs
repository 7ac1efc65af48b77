/*
 * Describes one hoja de ruta: reparto, day id, date, declared cash and current difference,
 * eliminada and cerrada flags, a state id, an optional repartidor and movil, and its clients.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class HojaDeRuta_DTO
    {
        public Int64 id { get; set; }
        public Int32 reparto_id { get; set; }
        public Int32 dia_ids { get; set; }
        public DateTime fechaRuta { get; set; }
        public decimal montoEfectivoDeclarado { get; set; }
        public decimal diferenciaActual { get; set; }
        public Boolean eliminada { get; set; }
        /// <summary>
        /// cerrada is a flag separate from estadoHojaDeRuta_ids, and this class does not keep the
        /// two consistent.
        /// </summary>
        public Boolean cerrada { get; set; }
        public Int32 estadoHojaDeRuta_ids { get; set; }

        public Int32? repartidor_id { get; set; }
        public Int32? movilId { get; set; }

        public List<VIEW_ClientesXHojaDeRuta_DTO> Clientes { get; set; }
    }
}
