/*
 * Collects everything recorded by one sale transaction. It holds the sale, its delivered articles,
 * invoice payments, the consumption amount, account and billing movements, the visit and any
 * generated credit note. A set of es* flags marks which kinds of operation took part.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class ResultadoTransaccionVenta_DTO
    {
        /// <summary>
        /// Starts the three list properties as empty lists so callers can Add without checking for
        /// null. The single-object properties stay null until set.
        /// </summary>
        public ResultadoTransaccionVenta_DTO()
        {
            ArticulosEntregadosRegistrados = new List<ArticulosXVentasEntrega_DTO>();
            CobrosFacturaRegistrados = new List<CobrosFactura_DTO>();
            MovimientosFacturacionCobros = new List<MovimientosFacturacion_DTO>();
        }
        public VentasEntrega_DTO VentaRegistrada { get; set; }
        public List<ArticulosXVentasEntrega_DTO> ArticulosEntregadosRegistrados { get; set; }
        public List<CobrosFactura_DTO> CobrosFacturaRegistrados { get; set; }
        public decimal MontoCobradoConsumosRegistrado { get; set; }
        public MovimientosCuentasConsumo_DTO MovimientoVentaEntregaRegistrado { get; set; }
        public MovimientosCuentasConsumo_DTO MovimientoCobroConsumosRegistrado { get; set; }
        public List<MovimientosFacturacion_DTO> MovimientosFacturacionCobros { get; set; }
        public VisitasACliente_DTO VisitaRegistrada { get; set; }
        public NotaDeCredito_DTO NotaDeCreditoGenerada { get; set; }
        /// <summary>
        /// The seven es* flags are independent booleans, and nothing here keeps them mutually
        /// exclusive, so several can be true at once.
        /// </summary>
        public bool esVentaEntrega { get; set; }
        public bool esCobroFacturas { get; set; }
        public bool esCobroConsumos { get; set; }
        public bool esAusente { get; set; }
        public bool esDevolucionArticulo { get; set; }
        public bool esDevolucionEnvases { get; set; }
        public bool esPrestamoEnvases { get; set; }
    }
}
