/*
 * The single method returns an ArchivoDeComprobante chosen by an EntidadesDeEmail type and a long
 * id. It also takes a generarSiNoExiste flag and a session.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_DescargaComprobantes
    {
        ArchivoDeComprobante ObtenerPdfComprobante(EntidadesDeEmail tipoComprobante, long idComprobante, bool generarSiNoExiste, CurrentSession_DTO session);
    }
}
