/*
 * Serves shared reference data: lookup tables and their values, streets, cities, neighbourhoods,
 * banknotes and VAT types, plus a generic entity search. Most members take a raw token string.
 * ObtenerBilletes and TestEFSQLite take nothing, and BuscarEntidad takes a CurrentSession_DTO
 * instead.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_General
    {
        List<TablasSatelite_DTO> ObtenerTablasSatelites(string token);

        /// <summary>
        /// Takes a list of table ids, so one call can fetch the values of several tables.
        /// </summary>
        List<ValoresTablasSateliteDTO> ObtenerValoresSatelites(List<int> tablas_ids, string token);

        /// <summary>
        /// Filters by text and by an optional single table id; a null tablas_ids leaves the table
        /// unnamed.
        /// </summary>
        List<ValoresTablasSateliteDTO> Obtener_ValoresTablaSatelite(string valorTexto, int? tablas_ids, string token);

        ValoresTablasSateliteDTO ObtenerValorTablaSatelite(int item_id, string token);

        int GuardarNuevo_ValorTabla(ValoresTablasSateliteDTO item, string token);

        void Modificar_ValorTablaSatelite(ValoresTablasSateliteDTO item, string token);

        void Eliminar_ValorTablaSatelite(int item_id, string token);

        /// <summary>
        /// ciudad_id is nullable, so the call can be made without naming a city.
        /// </summary>
        List<CalleDTO> ObtenerCalles(int? ciudad_id, string token);

        List<VIEW_Calles_DTO> BuscarCalles(string nombreCalle, int? ciudad_id, string token);

        int GuardarNuevaCalle(CalleDTO Calle, string token);

        void ModificarCalle(CalleDTO Calle, string token);

        void EliminarCalle(int Calle_id, string token);

        CalleDTO ObtenerCalle(int calle_id, string token);

        List<CiudadDTO> ObtenerCiudades(string token);

        /// <summary>
        /// Returns the view shape of a neighbourhood; ObtenerBarrio below returns the plain
        /// Barrio_DTO that GuardarNuevoBarrio and ModificarBarrio take.
        /// </summary>
        VIEW_BarriosDTO ObtenerViewBarrio(int barrio_id, string token);

        List<VIEW_BarriosDTO> ObtenerBarrios(string token);

        List<VIEW_BarriosBuscar_DTO> BuscarBarrios(string barrio, int? ciudad_id, string token);

        int GuardarNuevoBarrio(Barrio_DTO item, string token);

        void ModificarBarrio(Barrio_DTO item, string token);

        void EliminarBarrio(int item_id, string token);

        Barrio_DTO ObtenerBarrio(int barrio_id, string token);

        List<Billete_DTO> ObtenerBilletes();

        List<TiposDeIvaDTO> ObtenerTiposDeIva(string token);

        /// <summary>
        /// The entity to search is named by a string, and the result comes back as one
        /// ResultadoBusquedaDTO.
        /// </summary>
        ResultadoBusquedaDTO BuscarEntidad(string entidad, string valorBuscado, CurrentSession_DTO session);

        void TestEFSQLite();
    }
}
