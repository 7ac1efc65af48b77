/*
 * Declares lookups and maintenance for satellite tables and their values, and for Barrio, Calle
 * and Ciudad records. It also lists Billete and TiposDeIva data and offers BuscarEntidad. Create
 * members return the DTO type they receive, while update and remove return void. Removal and
 * single gets take an int id.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_General
    {
        List<TablasSatelite_DTO> Get_List_TablasSatelites();

        /// <summary>
        /// Accepts several table ids at once, as a List&lt;int&gt;.
        /// </summary>
        List<ValoresTablasSateliteDTO> GetValuesFromTableSatelite(List<int> tablas_ids);

        /// <summary>
        /// Despite its plural name, tablas_ids is a single int? here, unlike the List&lt;int&gt;
        /// taken by GetValuesFromTableSatelite. A text filter is passed alongside it.
        /// </summary>
        List<ValoresTablasSateliteDTO> Get_ValoresTablaSatelite(string valorTexto, int? tablas_ids);

        ValoresTablasSateliteDTO Get_ValorTablaSatelite(int item_id);

        ValoresTablasSateliteDTO Create_ValorTablaSatelite(ValoresTablasSateliteDTO item);

        void Update_ValorTablaSatelite(ValoresTablasSateliteDTO item);

        void Remove_ValorTablaSatelite(int item_id);

        VIEW_BarriosDTO ObtenerViewBarrio(int barrio_id);

        List<VIEW_BarriosDTO> ObtenerBarrios();

        /// <summary>
        /// The city filter is int?, so searches may be made with no city.
        /// </summary>
        List<VIEW_BarriosBuscar_DTO> BuscarBarrios(string barrio, int? ciudad_id);

        Barrio_DTO Create_Barrio(Barrio_DTO item);

        void Update_Barrio(Barrio_DTO item);

        void Remove_Barrio(int item_id);

        Barrio_DTO Get_Barrio(int barrio_id);

        List<Billete_DTO> ObtenerBilletes();

        /// <summary>
        /// Also takes a nullable ciudad_id, although ObtenerCiudades and ObtenerBarrios take no
        /// filter.
        /// </summary>
        List<CalleDTO> ObtenerCalles(int? ciudad_id);

        List<VIEW_Calles_DTO> BuscarCalles(string nombreCalle, int? ciudad_id);

        List<CiudadDTO> ObtenerCiudades();

        CalleDTO Create_Calle(CalleDTO calle);

        void Update_Calle(CalleDTO calle);

        void Remove_Calle(int calle_id);

        CalleDTO Get_Calle(int calle_id);

        List<TiposDeIvaDTO> ObtenerTiposDeIva();

        /// <summary>
        /// Both the entity name and the searched value are plain strings. A single
        /// ResultadoBusquedaDTO comes back rather than a list.
        /// </summary>
        ResultadoBusquedaDTO BuscarEntidad(string entidad, string valorBuscado);
    }
}
