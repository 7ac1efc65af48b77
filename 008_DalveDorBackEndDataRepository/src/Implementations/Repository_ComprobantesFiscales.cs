using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ComprobantesFiscales : IRepository_ComprobantesFiscales
    {
        public void EliminarArchivoPdfDeAjusteDeFacturacion(long ajusteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void EliminarArchivoPdfDeFactura(long facturaId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public bool GenerarFacturaElectronicaDeAjuste(long ajusteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public bool GenerarFacturaElectronicaDeFactura(long facturaId, bool guardarCambios, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void GenerarPdfDeAjuste(long ajusteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void GenerarPdfDeFactura(long facturaId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerArchivosDeComprobantesFiscales(string periodo, int centroDeFacturacionId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public string ObtenerDuplicadoDeComprobantes(string periodo, int centroDeFacturacionId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void ProcesarFactura(long facturaId, CurrentSession_DTO session, bool regenerar)
        {
            throw new NotImplementedException();
        }
    }
}
