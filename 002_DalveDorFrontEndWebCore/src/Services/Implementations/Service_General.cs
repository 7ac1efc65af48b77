/*
 * A thin service layer over IRepository_General for shared reference data: satellite tables and
 * their values, barrios, streets (calles), cities, banknotes (billetes), VAT types and a generic
 * entity search. Each public method makes one repository call and returns its result unchanged.
 * The create methods are the exception: they return only the id of the entity the repository hands
 * back. The repository arrives through the constructor and is the only state the class holds, so
 * the persistence rules live behind it.
 */
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_General : Service_Base , IService_General
    {


        /// <summary>
        /// The only collaborator, set once in the constructor and read by every method below; a
        /// null here would make each call throw NullReferenceException.
        /// </summary>
        private IRepository_General _repGeneral;

        public Service_General(IRepository_General repGeneral)
        {
            _repGeneral = repGeneral;
        }

        public List<TablasSatelite_DTO> ObtenerTablasSatelites(string token)

        {
            return _repGeneral.Get_List_TablasSatelites();
        }
        /// <summary>
        /// The whole list of table ids goes to the repository in one call, so the values of several
        /// satellite tables come back together.
        /// </summary>
        public List<ValoresTablasSateliteDTO> ObtenerValoresSatelites(List<int> tablas_ids, string token)
        {
            return _repGeneral.GetValuesFromTableSatelite(tablas_ids);
        }
        /// <summary>
        /// The table id is nullable, so a text search can be made without naming one table; how
        /// null is handled is left to the repository.
        /// </summary>
        public List<ValoresTablasSateliteDTO> Obtener_ValoresTablaSatelite(string valorTexto,
        int? tablas_ids, string token)
        {
            return _repGeneral.Get_ValoresTablaSatelite(valorTexto, tablas_ids);
        }

        public ValoresTablasSateliteDTO ObtenerValorTablaSatelite(int item_id, 
            string token)
        {
            return _repGeneral.Get_ValorTablaSatelite(item_id);
        }

        /// <summary>
        /// Returns just the id, read from the DTO the repository returns after creating it rather
        /// than from the input item.
        /// </summary>
        public int GuardarNuevo_ValorTabla(ValoresTablasSateliteDTO item,
            string token)
        {
            var nuevoItem = _repGeneral.Create_ValorTablaSatelite(item);
            return nuevoItem.id;
        }

        public void Modificar_ValorTablaSatelite(ValoresTablasSateliteDTO item,          
            string token)
        {
            _repGeneral.Update_ValorTablaSatelite(item);
        }

        public void Eliminar_ValorTablaSatelite(int item_id,
            string token)
        {
            _repGeneral.Remove_ValorTablaSatelite(item_id);
        }

        /// <summary>
        /// Returns the view shape of a barrio; ObtenerBarrio below returns the Barrio_DTO shape
        /// that the create and update methods take.
        /// </summary>
        public VIEW_BarriosDTO ObtenerViewBarrio(int barrio_id,
            string token)
        {
            return _repGeneral.ObtenerViewBarrio(barrio_id);
        }

        public List<VIEW_BarriosDTO> ObtenerBarrios(string token)
        {
            return _repGeneral.ObtenerBarrios();
        }

        public List<VIEW_BarriosBuscar_DTO> BuscarBarrios(string barrio,
            int? ciudad_id, string token)
        {
            return _repGeneral.BuscarBarrios(barrio, ciudad_id);
        }

        public int GuardarNuevoBarrio(Barrio_DTO item, string token)
        {
            var barrio = _repGeneral.Create_Barrio(item);
            return barrio.id;
        }

        public void ModificarBarrio(Barrio_DTO item, string token)
        {
            _repGeneral.Update_Barrio(item);
        }

        public void EliminarBarrio(int item_id, string token)
        {
            _repGeneral.Remove_Barrio(item_id);
        }

        public Barrio_DTO ObtenerBarrio(int barrio_id, string token)
        {
            return _repGeneral.Get_Barrio(barrio_id);
        }
        public List<Billete_DTO> ObtenerBilletes()
        {
            return _repGeneral.ObtenerBilletes();
        }
        public List<CalleDTO> ObtenerCalles(int? ciudad_id, string token)
        {
            return _repGeneral.ObtenerCalles(ciudad_id);
        }
        public List<VIEW_Calles_DTO> BuscarCalles(string nombreCalle, int? ciudad_id, string token)
        {
            return _repGeneral.BuscarCalles(nombreCalle, ciudad_id);
        }

        public List<CiudadDTO> ObtenerCiudades(string token)
        {
            return _repGeneral.ObtenerCiudades();
        }

        /// <summary>
        /// Like the other create methods, this hands back only the new id; a caller that needs the
        /// full street can pass that id to ObtenerCalle.
        /// </summary>
        public int GuardarNuevaCalle(CalleDTO Calle, string token)
        {
            var item = _repGeneral.Create_Calle(Calle);
            return item.id;
        }

        public void ModificarCalle(CalleDTO Calle, string token)
        {
            _repGeneral.Update_Calle(Calle);
        }

        public void EliminarCalle(int Calle_id, string token)
        {
            _repGeneral.Remove_Calle(Calle_id);
        }

        public CalleDTO ObtenerCalle(int calle_id, string token)
        {
            return _repGeneral.Get_Calle(calle_id);
        }
        public List<TiposDeIvaDTO> ObtenerTiposDeIva(string token)
        {
            return _repGeneral.ObtenerTiposDeIva();
        }

        /// <summary>
        /// The entity name and the searched text go to the repository exactly as given; the session
        /// is not forwarded.
        /// </summary>
        public ResultadoBusquedaDTO BuscarEntidad(string entidad, string valorBuscado, CurrentSession_DTO session)
        {
            return _repGeneral.BuscarEntidad(entidad, valorBuscado);
        }

        public void TestEFSQLite()
        {
        }


    }
}
