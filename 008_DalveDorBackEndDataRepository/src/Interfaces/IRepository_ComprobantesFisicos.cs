/*
 * Manages ranges of physical comprobantes: creating, deactivating and deleting them, assigning
 * numbers to comprobantes or initial numbering for a centro, and listing ranges or fiscal
 * comprobantes with optional filters. It also returns the PDFs for a number interval as bytes.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_ComprobantesFisicos
    {
        /// <summary>
        /// The tuple fields are unnamed (two longs, then a DateTime), so their meaning has to be
        /// read from the implementation before building the list.
        /// </summary>
        void AsignarNumeracionAComprobantes(List<Tuple<long, long, DateTime>> comprobantes);

        void AsignarNumeracionInicialDeComprobantes(int centroDeFacturacionId);

        RangoDeComprobanteFisico_DTO CrearRangoDeComprobante(RangoDeComprobanteFisico_DTO rango);

        void EliminarRangoDeComprobante(long rangoId);

        void InactivarRangoDeComprobantes(long rangoId);

        List<View_ComprobantesFiscales_DTO> ObtenerComprobantesFiscales(DateTime fechaDesde, DateTime fechaHasta, int? centroDeFacturacionId, int? tipoComprobanteId, bool soloPendientes);

        byte[] ObtenerPdfsPorIntervalo(long desde, long hasta, int centroDeFacturacionId, int tipoComprobanteId);

        List<VIEW_RangosDeComprobantesFisicos_DTO> ObtenerRangos(DateTime fechaDesde, DateTime fechaHasta, int? repartoId, long? prefijo, long? nroComprobante, bool activo);

        /// <summary>
        /// This method returns the sequences for one int repartoId.
        /// </summary>
        List<SecuenciaCompFisicoValido> ObtenerSecuenciaValidaParaReparto(int repartoId);
    }
}
