using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_OrdenesDeCompra : IRepository_OrdenesDeCompra
    {
        public List<VIEW_OrdenesDeCompra_DTO> ObtenerOrdenesDeCompra(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public OrdenesDeCompra_DTO Obtener_OrdenDeCompra(long orden_id)
        {
            throw new NotImplementedException();
        }

        public OrdenesDeCompra_DTO Guardar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra)
        {
            throw new NotImplementedException();
        }

        public void Modificar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra)
        {
            throw new NotImplementedException();
        }

        public void Eliminar_OrdenDeCompra(long orden_id)
        {
            throw new NotImplementedException();
        }
    }
}
