/*
 * Declares the article catalogue: create, read, change and delete by int id, and search with
 * optional filters. It also lists article summaries, either overall or limited to a client's abono
 * or comodato articles.
 */
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_Articulos
    {
        //-------------------------------------------
        //    Articulos
        //-------------------------------------------
        int GuardarNuevoArticulo(ArticuloDTO Articulo, string token);
        ArticuloDTO ObtenerArticulo(int Articulo_id, string token);
        void ModificarArticulo(ArticuloDTO Articulo, string token);
        void EliminarArticulo(int Articulo_id, string token);

        //-------------------------------------------
        //    Recursos
        //-------------------------------------------
        List<VIEW_Articulos_DTO> BuscarArticulos(int? id, string codigoInterno, string nombreArticulo,
                                    int? rubro_ids, int? tipo_ids);

        List<VIEW_ArticulosResumen_DTO> Obtener_ArticulosResumen();
        List<ArticuloResumen_DTO> Obtener_ArticulosABONO(int cliente_id);
        /// <summary>
        /// Unlike its list sibling, this returns a single string and takes a nullable 64-bit abono
        /// id as well as the client id.
        /// </summary>
        string Obtener_ArticulosABONO_xId(long? abono_id, int cliente_id);
        List<ArticuloResumen_DTO> Obtener_ArticulosCOMODATO(int cliente_id);
    }
}
