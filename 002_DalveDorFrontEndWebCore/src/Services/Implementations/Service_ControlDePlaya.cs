/*
 * Forwards yard-control operations to a readonly repository injected at construction. These
 * operations are registering, editing, reading, searching, deleting and listing controllable
 * articles. Every method accepts a session, but only RegistrarNuevoControlDePlaya passes it on.
 * The other calls send the repository just their own data arguments. The two
 * BuscarControlesDePlaya overloads differ in how they filter by time: one uses a from/to range,
 * the other a single route-sheet date.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.BackEnd.DataRepository;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_ControlDePlaya : IService_ControlDePlaya
    {
        /// <summary>
        /// readonly, so the repository cannot be swapped after construction.
        /// </summary>
        private readonly IRepository_ControlDePlaya _repControlDePlaya;

        public Service_ControlDePlaya(
            IRepository_ControlDePlaya repControlDePlaya
        )
        {
            _repControlDePlaya = repControlDePlaya;
        }


        public ControlesDePlaya_DTO RegistrarNuevoControlDePlaya(ControlesDePlaya_DTO control, CurrentSession_DTO currentSession)
        {
            return _repControlDePlaya.RegistrarNuevoControlDePlaya(control, currentSession);
        }

        /// <summary>
        /// Only the control DTO is forwarded. The session argument does not reach the repository on
        /// this path.
        /// </summary>
        public void ModificarControlDePlaya(ControlesDePlaya_DTO control, CurrentSession_DTO currentSession)
        {
            _repControlDePlaya.ModificarControlDePlaya(control);
        }

        public ControlesDePlaya_DTO ObtenerControlDePlaya(long id, CurrentSession_DTO currentSession)
        {
            return _repControlDePlaya.ObtenerControlDePlaya(id);
        }

        /// <summary>
        /// Range overload. Both list filters and the cargarArticulos flag pass through unchanged,
        /// and the session is dropped.
        /// </summary>
        public List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime desde, DateTime hasta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos, CurrentSession_DTO currentSession)
        {
            return _repControlDePlaya.BuscarControlesDePlaya(desde, hasta, repartos_ids, tiposDeEventos, cargarArticulos);
        }

        /// <summary>
        /// Single-date overload, keyed on the route-sheet date instead of a from/to range.
        /// </summary>
        public List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime fechaHojaDeRuta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos, CurrentSession_DTO currentSession)
        {
            return _repControlDePlaya.BuscarControlesDePlaya(fechaHojaDeRuta, repartos_ids, tiposDeEventos, cargarArticulos);
        }

        public List<VIEW_ArticulosXControlDePlaya_DTO> BuscarArticulosXControlDePlaya(long controlDePlaya_id, CurrentSession_DTO currentSession)
        {
            return _repControlDePlaya.BuscarArticulosXControlDePlaya(controlDePlaya_id);
        }


        /// <summary>
        /// Takes no filter at all. Only the session is accepted, and it is not forwarded.
        /// </summary>
        public List<VIEW_Articulos_DTO> ObtenerArticulosControlables(CurrentSession_DTO currentSession)
        {
            return _repControlDePlaya.ObtenerArticulosControlables();
        }

        public VIEW_ControlesDePlaya_DTO ObtenerDetallesDeControlDePlaya(long controlDePlayaId, CurrentSession_DTO currentSession)
        {
            return _repControlDePlaya.ObtenerDetallesDeControlDePlaya(controlDePlayaId);
        }

        /// <summary>
        /// Deletion returns nothing, so the caller gets no confirmation from this layer.
        /// </summary>
        public void EliminarControlDePlaya(long controlDePlayaId, CurrentSession_DTO currentSession)
        {
            _repControlDePlaya.EliminarControlDePlaya(controlDePlayaId);
        }
    }
}
