/*
 * Forwards article create, read, update, delete, summary and search calls to
 * IRepository_Articulos. Results come back unchanged except on creation, where only the new
 * record's id is returned.
 */
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Articulos : Service_Base, IService_Articulos
    {
        private IRepository_Articulos _repArticulos;
        private IRepository_General _repGeneral;

        public Service_Articulos(IRepository_Articulos repArticulos, IRepository_General repGeneral)
        {
            _repArticulos = repArticulos;
            _repGeneral = repGeneral;
        }
        /// <summary>
        /// Create_Articulo returns a DTO and only its id is passed back, so a null result from the
        /// repository throws here before any id reaches the caller.
        /// </summary>
        public int GuardarNuevoArticulo(ArticuloDTO Articulo, string token)
        {
            return _repArticulos.Create_Articulo(Articulo).id;
        }
        public void ModificarArticulo(ArticuloDTO Articulo, string token)
        {
            _repArticulos.Update_Articulo(Articulo);
        }
        public ArticuloDTO ObtenerArticulo(int Articulo_id, string token)
        {
            return _repArticulos.Get_Articulo(Articulo_id);
        }

        public void EliminarArticulo(int Articulo_id, string token)
        {
            _repArticulos.Remove_Articulo(Articulo_id);
        }

        public List<VIEW_ArticulosResumen_DTO> Obtener_ArticulosResumen()
        {
            return _repArticulos.Obtener_ArticulosResumen();
        }

        public List<ArticuloResumen_DTO> Obtener_ArticulosABONO(int cliente_id)
        {
            return _repArticulos.Obtener_ArticulosABONO(cliente_id);
        }

        /// <summary>
        /// Unlike the neighbouring list methods, this returns a single string; abono_id may be
        /// null, and both values go to the repository untouched.
        /// </summary>
        public string Obtener_ArticulosABONO_xId(long? abono_id, int cliente_id)
        {
            return _repArticulos.Obtener_ArticulosABONO_xId(abono_id, cliente_id);
        }

        public List<ArticuloResumen_DTO> Obtener_ArticulosCOMODATO(int cliente_id)
        {
            return _repArticulos.Obtener_ArticulosCOMODATO(cliente_id);
        }

        /// <summary>
        /// Every filter is forwarded as given, including nulls for the nullable ids and strings.
        /// How a null or empty filter affects the search is decided inside the repository.
        /// </summary>
        public List<VIEW_Articulos_DTO> BuscarArticulos(int? id, string codigoInterno, string nombreArticulo, int? rubro_ids, int? tipo_ids)
        {
            return _repArticulos.BuscarArticulos(id, codigoInterno, nombreArticulo, rubro_ids, tipo_ids);
        }
    }
}
