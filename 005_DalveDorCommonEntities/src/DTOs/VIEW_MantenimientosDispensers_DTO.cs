/*
 * Three view DTOs for dispenser maintenance: a maintenance row holds lists of detail rows and
 * measurement rows, and VIEW_Dispensers_DTO nests a list of maintenance rows. No class has logic,
 * and both lists here start null.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_MantenimientosDispensers_DTO
    {
        public long id { get; set; }
        public int dispenser_id { get; set; }
        /// <summary>
        /// Many fields come as an int reference plus a display string, such as condicionActual_ids
        /// with condicionActual; nothing here keeps the two in step.
        /// </summary>
        public Nullable<long> dispenserAsociadoAServicioTecnico_id { get; set; }
        public int estadoDispenserActual_ids { get; set; }
        public int condicionActual_ids { get; set; }
        public int ubicacionActual_ids { get; set; }
        public string comentarios { get; set; }
        public int tecnico_id { get; set; }
        public System.DateTime fechaHora { get; set; }
        public bool eliminado { get; set; }
        public string estadoDispenserActual { get; set; }
        public string condicionActual { get; set; }
        public string ubicacionActual { get; set; }
        public string trabajos { get; set; }
        /// <summary>
        /// The previous condition and state are nullable, so a record without prior values reads
        /// null rather than 0.
        /// </summary>
        public Nullable<int> condicionAnterior_ids { get; set; }
        public Nullable<int> estadoDispenserAnterior_ids { get; set; }
        public Nullable<int> clienteInstalado_id { get; set; }
        public Nullable<int> clienteFacturado_id { get; set; }
        public bool esCobrable { get; set; }
        public Nullable<int> cliente_id { get; set; }
        public bool liquidado { get; set; }
        public string condicionAnterior { get; set; }
        public string estadoAnterior { get; set; }
        public string tecnico { get; set; }
        public string clienteInstalado { get; set; }
        public int accionPrincipal_ids { get; set; }
        public string leyendaParaFactura { get; set; }
        public Nullable<decimal> totalPrecioEnFactura { get; set; }
        /// <summary>
        /// cobrarAlCliente and mostrarSoloLeyendaEnFactura are nullable bools here, while the
        /// detail class below has a plain bool cobrarAlCliente.
        /// </summary>
        public Nullable<bool> cobrarAlCliente { get; set; }
        public Nullable<bool> mostrarSoloLeyendaEnFactura { get; set; }
        public int sintomaReal_ids { get; set; }
        public string accionPrincipal { get; set; }
        public string sintomaReal { get; set; }
        public bool esRecambio { get; set; }
        public Nullable<System.DateTime> final { get; set; }
        public Nullable<System.DateTime> inicio { get; set; }
        public string ultimoClienteInstalado { get; set; }
        public string numeroInterno { get; set; }

        /// <summary>
        /// costoActividad and costoRepuestos are required decimals, but costoTotal is nullable and
        /// is not computed from them here, so it can differ from their sum.
        /// </summary>
        public decimal costoActividad { get; set; }
        public decimal costoRepuestos { get; set; }
        public Nullable<decimal> costoTotal { get; set; }

        public List<VIEW_DetallesDeMantenimientos_DTO> detalles { get; set; }
        public List<MedicionesDeMantenimiento_DTO> mediciones { get; set; }
    }

    public class VIEW_DetallesDeMantenimientos_DTO
    {
        public long id { get; set; }
        /// <summary>
        /// mantenimiento_id ties a detail row back to its parent maintenance row by id, alongside
        /// the parent's nested list.
        /// </summary>
        public long mantenimiento_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        /// <summary>
        /// costo and precioAlCliente are independent decimals; nothing here multiplies them by
        /// cantidad.
        /// </summary>
        public decimal costo { get; set; }
        public decimal precioAlCliente { get; set; }
        public bool cobrarAlCliente { get; set; }
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        public string modelo { get; set; }
        public string tipoArticulo { get; set; }
        public int tipoArticulo_ids { get; set; }
        public long servicioTecnico_id { get; set; }
        public int dispenser_id { get; set; }
        public string numeroSerie { get; set; }
        public string numeroInterno { get; set; }
        public string marcaDispenser { get; set; }
        public string tipoDispenser { get; set; }
    }

    public class MedicionesDeMantenimiento_DTO
    {
        public long id { get; set; }
        public string descripcionMedicion { get; set; }
        /// <summary>
        /// valorMedicion is a string, so a measurement value is kept as text, not as a number.
        /// </summary>
        public string valorMedicion { get; set; }
        public string observaciones { get; set; }
    }
}
