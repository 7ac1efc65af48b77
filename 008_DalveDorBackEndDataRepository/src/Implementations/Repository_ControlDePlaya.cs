using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ControlDePlaya : IRepository_ControlDePlaya
    {
        public List<VIEW_ArticulosXControlDePlaya_DTO> BuscarArticulosXControlDePlaya(long controlDePlaya_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime desde, DateTime hasta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime fechaHojaDeRuta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos)
        {
            throw new NotImplementedException();
        }

        public void ConfirmarControlDePlaya(long controlDePlayaId, bool esAprobado, int usuario_id, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void EliminarControlDePlaya(long controlDePlayaId)
        {
            throw new NotImplementedException();
        }

        public void ModificarControlDePlaya(ControlesDePlaya_DTO control)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Articulos_DTO> ObtenerArticulosControlables()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Articulos_DTO>("SELECT * FROM VIEW_Articulos WHERE controlableEnPlaya = 1 AND eliminado = 0 ORDER BY nombreArticulo").ToList();
            }
        }

        public ControlesDePlaya_DTO ObtenerControlDePlaya(long id)
        {
            throw new NotImplementedException();
        }

        public VIEW_ControlesDePlaya_DTO ObtenerDetallesDeControlDePlaya(long controlDePlayaId)
        {
            throw new NotImplementedException();
        }

        public ControlesDePlaya_DTO RegistrarNuevoControlDePlaya(ControlesDePlaya_DTO control, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }
    }
}
