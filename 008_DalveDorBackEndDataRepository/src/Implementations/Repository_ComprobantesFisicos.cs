using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ComprobantesFisicos : IRepository_ComprobantesFisicos
    {
        public void AsignarNumeracionAComprobantes(List<Tuple<long, long, DateTime>> comprobantes)
        {
            throw new NotImplementedException();
        }

        public void AsignarNumeracionInicialDeComprobantes(int centroDeFacturacionId)
        {
            throw new NotImplementedException();
        }

        public RangoDeComprobanteFisico_DTO CrearRangoDeComprobante(RangoDeComprobanteFisico_DTO rango)
        {
            throw new NotImplementedException();
        }

        public void EliminarRangoDeComprobante(long rangoId)
        {
            throw new NotImplementedException();
        }

        public void InactivarRangoDeComprobantes(long rangoId)
        {
            throw new NotImplementedException();
        }

        public List<View_ComprobantesFiscales_DTO> ObtenerComprobantesFiscales(DateTime fechaDesde, DateTime fechaHasta, int? centroDeFacturacionId, int? tipoComprobanteId, bool soloPendientes)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerPdfsPorIntervalo(long desde, long hasta, int centroDeFacturacionId, int tipoComprobanteId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_RangosDeComprobantesFisicos_DTO> ObtenerRangos(DateTime fechaDesde, DateTime fechaHasta, int? repartoId, long? prefijo, long? nroComprobante, bool activo)
        {
            throw new NotImplementedException();
        }

        public List<SecuenciaCompFisicoValido> ObtenerSecuenciaValidaParaReparto(int repartoId)
        {
            throw new NotImplementedException();
        }
    }
}
