/*
 * Handles fiscal documents for two sources, ajustes by ajusteId and facturas by facturaId. For
 * each source it can delete the stored PDF, generate the electronic document with a bool result,
 * and generate the PDF. Other calls take a periodo and a centro and return either a byte archive
 * or a duplicate as a string.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_ComprobantesFiscales
    {
        void EliminarArchivoPdfDeAjusteDeFacturacion(long ajusteId, CurrentSession_DTO session);

        void EliminarArchivoPdfDeFactura(long facturaId, CurrentSession_DTO session);

        bool GenerarFacturaElectronicaDeAjuste(long ajusteId, CurrentSession_DTO session);

        /// <summary>
        /// Only the factura variant has guardarCambios, and ProcesarFactura adds a regenerar flag.
        /// </summary>
        bool GenerarFacturaElectronicaDeFactura(long facturaId, bool guardarCambios, CurrentSession_DTO session);

        void GenerarPdfDeAjuste(long ajusteId, CurrentSession_DTO session);

        void GenerarPdfDeFactura(long facturaId, CurrentSession_DTO session);

        byte[] ObtenerArchivosDeComprobantesFiscales(string periodo, int centroDeFacturacionId, CurrentSession_DTO session);

        string ObtenerDuplicadoDeComprobantes(string periodo, int centroDeFacturacionId, CurrentSession_DTO session);

        void ProcesarFactura(long facturaId, CurrentSession_DTO session, bool regenerar);
    }
}
