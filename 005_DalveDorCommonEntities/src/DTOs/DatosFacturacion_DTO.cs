/*
 * Holds a client's billing settings as public auto-properties with no logic or validation; the
 * System import supplies the Nullable<int> used for the billing-center link.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class DatosFacturacion_DTO
    {
        public int id { get; set; }
        public int condicionIva_ids { get; set; }
        public int tipoFactura_ids { get; set; }
        public int tipoAbono_ids { get; set; }
        public int cobrador_id { get; set; }
        public string razonSocial { get; set; }
        public string domicioFiscal { get; set; }
        public bool compensa { get; set; }
        public string cuit { get; set; }
        public string ingresosBrutos { get; set; }
        public bool facturacionAutomatica { get; set; }
        public bool conRemito { get; set; }
        public int limiteFacturas { get; set; }
        /// <summary>
        /// The credit amount is a decimal, so it keeps exact base-10 digits rather than binary
        /// floating-point rounding.
        /// </summary>
        public decimal creditoPermitido { get; set; }
        public bool validaCredito { get; set; }
        public int calificacionCrediticia_ids { get; set; }
        public string dniPersona { get; set; }
        public bool facturarAbonoEnInicioCiclo { get; set; }
        public bool validarOrdenesDeCompra { get; set; }
        public bool modificacionMasivaDePrecios { get; set; }
        public bool generarResumenDeCuenta { get; set; }
        /// <summary>
        /// This is the only nullable link here, so it can be absent, while every other int
        /// reference in this class reads 0 when unset.
        /// </summary>
        public Nullable<int> centroFacturacion_id { get; set; }
        public int formaDeCobro_ids { get; set; }
    }
}
