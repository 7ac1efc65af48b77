/*
 * Covers articles: create, update, read and remove by int articulo_id, summary lists, per-client
 * ABONO and COMODATO lists, a filtered search, and stock movements recorded under a
 * CurrentSession_DTO.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Articulos
    {
        ArticuloDTO Create_Articulo(ArticuloDTO articulo);

        void Update_Articulo(ArticuloDTO articulo);

        ArticuloDTO Get_Articulo(int articulo_id);

        void Remove_Articulo(int articulo_id);

        List<VIEW_ArticulosResumen_DTO> Obtener_ArticulosResumen();

        List<ArticuloResumen_DTO> Obtener_ArticulosABONO(int cliente_id);

        /// <summary>
        /// Unlike its neighbours, this method returns a single string. Its abono_id is nullable, so
        /// callers may pass null together with the cliente_id.
        /// </summary>
        string Obtener_ArticulosABONO_xId(long? abono_id, int cliente_id);

        List<ArticuloResumen_DTO> Obtener_ArticulosCOMODATO(int cliente_id);

        /// <summary>
        /// Every filter here is nullable or a string, so each one may be left unset.
        /// </summary>
        List<VIEW_Articulos_DTO> BuscarArticulos(int? id, string codigoInterno, string nombreArticulo, int? rubro_ids, int? tipo_ids);

        List<VIEW_Articulos_DTO> ObtenerArticulosPorTipo(int tipo_ids);

        void AgregarMovimientoDeStock(MovimientosDeStockDeArticulo_DTO movimiento, CurrentSession_DTO currentSession);
    }
}
