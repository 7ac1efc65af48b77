/*
 * Groups operations for collections in two method sets named PagoMisCuentas and Rapipago. Each set
 * lists its view rows for a desde/hasta range and can impute a whole collection or a single detail
 * line. Uploaded files are tagged with an AgenciasDeCobros value. Every method except
 * ObtenerArchivoParaPagoMisCuentas takes a CurrentSession_DTO.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_AgenciasDeCobros
    {
        List<VIEW_CobranzasPagoMisCuentas_DTO> ObtenerCobranzasPagoMisCuentas(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        List<VIEW_CobranzasRapipago_DTO> ObtenerCobranzasRapipago(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        void ImputarCobranzaPagoMisCuentas(long idCobranza, CurrentSession_DTO currentSession);

        void ImputarDetalleDeCobranzaPagoMisCuentas(long idDetalleCobranza, CurrentSession_DTO currentSession);

        /// <summary>
        /// PagoMisCuentas is the only set with a delete method.
        /// </summary>
        void EliminarCobranzaPagoMisCuentas(long idCobranza, CurrentSession_DTO currentSession);

        void ImputarCobranzaRapipago(long idCobranza, CurrentSession_DTO currentSession);

        void ImputarDetalleDeCobranzaRapipago(long idDetalleCobranza, CurrentSession_DTO currentSession);

        void SubirArchivoDeCobranza(string fileName, AgenciasDeCobros agencia, CurrentSession_DTO currentSession);

        /// <summary>
        /// It takes no arguments and returns raw bytes, so the implementation alone decides what
        /// the file contains.
        /// </summary>
        byte[] ObtenerArchivoParaPagoMisCuentas();
    }
}
