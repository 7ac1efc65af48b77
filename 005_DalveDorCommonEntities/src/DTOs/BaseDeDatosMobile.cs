/*
 * Bundles the mobile-side record lists into one object, with one list per record kind plus a
 * single CierreDeHojaDeRuta object.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    /// <summary>
    /// No list is created here, so each property stays null until it is assigned, and readers must
    /// check for null before iterating.
    /// </summary>
    public class BaseDeDatosMobile
    {
        public List<CobroConsumosMobile_DTO> CobrosConsumos { get; set; }
        public List<CobroFacturaMobile_DTO> CobrosFactura { get; set; }
        public List<ArticuloVendidoMobile_DTO> ArticulosVendidos { get; set; }
        public List<DevolucionArticuloMobile_DTO> DevolucionesArticulos { get; set; }
        public List<FirmaRemitoMobile_DTO> FirmasRemito { get; set; }
        public List<DevolucionPrestamoEnvaseMobile_DTO> Envases { get; set; }
        public List<ChequeMobile_DTO> Cheques { get; set; }
        public List<DepositoMobile_DTO> Depositos { get; set; }
        public List<ClienteVisitadoMobile_DTO> ClientesVisitados { get; set; }
        public List<ComprobanteEntregado_DTO> ComprobantesEntregados { get; set; }
        /// <summary>
        /// Unlike its siblings, this is a single object rather than a list, so each instance
        /// carries at most one CierreHojaDeRutaMobile_DTO.
        /// </summary>
        public CierreHojaDeRutaMobile_DTO CierreDeHojaDeRuta { get; set; }
        public List<ComprobanteFisicoUtilizadoMobile_DTO> ComprobantesFisicosUtilizados { get; set; }
    }
}
