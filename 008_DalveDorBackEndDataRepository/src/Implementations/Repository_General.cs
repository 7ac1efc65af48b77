using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_General : IRepository_General
    {
        public List<TablasSatelite_DTO> Get_List_TablasSatelites()
        {
            throw new NotImplementedException();
        }

        public List<ValoresTablasSateliteDTO> GetValuesFromTableSatelite(List<int> tablas_ids)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<ValoresTablasSateliteDTO>(
                    "SELECT * FROM ValoresTablasSatelites WHERE tablaSatelites_id IN @tablas_ids ORDER BY tablaSatelites_id, valorTexto",
                    new { tablas_ids }).ToList();
            }
        }

        public List<ValoresTablasSateliteDTO> Get_ValoresTablaSatelite(string valorTexto, int? tablas_ids)
        {
            throw new NotImplementedException();
        }

        public ValoresTablasSateliteDTO Get_ValorTablaSatelite(int item_id)
        {
            throw new NotImplementedException();
        }

        public ValoresTablasSateliteDTO Create_ValorTablaSatelite(ValoresTablasSateliteDTO item)
        {
            throw new NotImplementedException();
        }

        public void Update_ValorTablaSatelite(ValoresTablasSateliteDTO item)
        {
            throw new NotImplementedException();
        }

        public void Remove_ValorTablaSatelite(int item_id)
        {
            throw new NotImplementedException();
        }

        public VIEW_BarriosDTO ObtenerViewBarrio(int barrio_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_BarriosDTO> ObtenerBarrios()
        {
            throw new NotImplementedException();
        }

        public List<VIEW_BarriosBuscar_DTO> BuscarBarrios(string barrio, int? ciudad_id)
        {
            throw new NotImplementedException();
        }

        public Barrio_DTO Create_Barrio(Barrio_DTO item)
        {
            throw new NotImplementedException();
        }

        public void Update_Barrio(Barrio_DTO item)
        {
            throw new NotImplementedException();
        }

        public void Remove_Barrio(int item_id)
        {
            throw new NotImplementedException();
        }

        public Barrio_DTO Get_Barrio(int barrio_id)
        {
            throw new NotImplementedException();
        }

        public List<Billete_DTO> ObtenerBilletes()
        {
            throw new NotImplementedException();
        }

        public List<CalleDTO> ObtenerCalles(int? ciudad_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Calles_DTO> BuscarCalles(string nombreCalle, int? ciudad_id)
        {
            throw new NotImplementedException();
        }

        public List<CiudadDTO> ObtenerCiudades()
        {
            throw new NotImplementedException();
        }

        public CalleDTO Create_Calle(CalleDTO calle)
        {
            throw new NotImplementedException();
        }

        public void Update_Calle(CalleDTO calle)
        {
            throw new NotImplementedException();
        }

        public void Remove_Calle(int calle_id)
        {
            throw new NotImplementedException();
        }

        public CalleDTO Get_Calle(int calle_id)
        {
            throw new NotImplementedException();
        }

        public List<TiposDeIvaDTO> ObtenerTiposDeIva()
        {
            throw new NotImplementedException();
        }

        public ResultadoBusquedaDTO BuscarEntidad(string entidad, string valorBuscado)
        {
            throw new NotImplementedException();
        }
    }
}
