/*
 * Every method takes a centroDeFacturacionId first: it reads a token, reads the last authorised
 * number for an AfipTiposDeComprobantes, sends an AfipComprobante, and looks up a receipt by type
 * and long number.
 */
using DalveDor.Common.Entities.Afip;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepositoryAfipComprobantesElectronicos
    {
        TokenAcceso_DTO ObtenerTokenDeAcceso(int centroDeFacturacionId);
        long ObtenerUltimoComprobanteAutorizado(int centroDeFacturacionId, AfipTiposDeComprobantes tipo);
        AfipSolicitarComprobanteResponse SolicitarComprobante(int centroDeFacturacionId, AfipComprobante comprobante);
        ConsultarComprobanteResponse ConsultarComprobante(int centroDeFacturacionId, AfipTiposDeComprobantes tipo, long numero);
    }
}
