using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Articulos : IRepository_Articulos
    {
        public ArticuloDTO Create_Articulo(ArticuloDTO articulo)
        {
            throw new NotImplementedException();
        }

        public void Update_Articulo(ArticuloDTO articulo)
        {
            throw new NotImplementedException();
        }

        public ArticuloDTO Get_Articulo(int articulo_id)
        {
            throw new NotImplementedException();
        }

        public void Remove_Articulo(int articulo_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosResumen_DTO> Obtener_ArticulosResumen()
        {
            throw new NotImplementedException();
        }

        public List<ArticuloResumen_DTO> Obtener_ArticulosABONO(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public string Obtener_ArticulosABONO_xId(long? abono_id, int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<ArticuloResumen_DTO> Obtener_ArticulosCOMODATO(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Articulos_DTO> BuscarArticulos(int? id, string codigoInterno, string nombreArticulo, int? rubro_ids, int? tipo_ids)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Articulos_DTO> ObtenerArticulosPorTipo(int tipo_ids)
        {
            throw new NotImplementedException();
        }

        public void AgregarMovimientoDeStock(MovimientosDeStockDeArticulo_DTO movimiento, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
