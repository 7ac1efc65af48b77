using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_DescargaComprobantes : IRepository_DescargaComprobantes
    {
        public ArchivoDeComprobante ObtenerPdfComprobante(EntidadesDeEmail tipoComprobante, long idComprobante, bool generarSiNoExiste, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }
    }
}
