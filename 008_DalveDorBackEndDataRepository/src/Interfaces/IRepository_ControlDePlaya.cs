/*
 * Handles controles de playa: registering one under a session, reading, modifying, confirming and
 * deleting by long id, listing controllable articles, and searching controls by reparto list and
 * event types.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_ControlDePlaya
    {
        List<VIEW_ArticulosXControlDePlaya_DTO> BuscarArticulosXControlDePlaya(long controlDePlaya_id);

        List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime desde, DateTime hasta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos);

        /// <summary>
        /// This overload filters by a single fechaHojaDeRuta instead of a desde/hasta range. Both
        /// overloads take a cargarArticulos flag.
        /// </summary>
        List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime fechaHojaDeRuta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos);

        /// <summary>
        /// Confirmation carries an approve-or-reject bool and an explicit usuario_id beside the
        /// session.
        /// </summary>
        void ConfirmarControlDePlaya(long controlDePlayaId, bool esAprobado, int usuario_id, CurrentSession_DTO session);

        void EliminarControlDePlaya(long controlDePlayaId);

        void ModificarControlDePlaya(ControlesDePlaya_DTO control);

        List<VIEW_Articulos_DTO> ObtenerArticulosControlables();

        ControlesDePlaya_DTO ObtenerControlDePlaya(long id);

        VIEW_ControlesDePlaya_DTO ObtenerDetallesDeControlDePlaya(long controlDePlayaId);

        ControlesDePlaya_DTO RegistrarNuevoControlDePlaya(ControlesDePlaya_DTO control, CurrentSession_DTO session);
    }
}
