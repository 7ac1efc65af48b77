/*
 * Declares operations for controles de playa: register, change, fetch and delete a control, and
 * search controls by a date range or by a route-sheet date. It also lists the articles of one
 * control and the articles that can be controlled. Every method takes the caller's
 * CurrentSession_DTO.
 */
using System;
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_ControlDePlaya
    {
        ControlesDePlaya_DTO RegistrarNuevoControlDePlaya(ControlesDePlaya_DTO control, CurrentSession_DTO currentSession);
        void ModificarControlDePlaya(ControlesDePlaya_DTO control, CurrentSession_DTO currentSession);
        ControlesDePlaya_DTO ObtenerControlDePlaya(Int64 id, CurrentSession_DTO currentSession);
        List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime desde, DateTime hasta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos, CurrentSession_DTO currentSession);
        /// <summary>
        /// Same filters as the range overload, with a single route-sheet date in place of desde and
        /// hasta.
        /// </summary>
        List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime fechaHojaDeRuta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos, CurrentSession_DTO currentSession);
        List<VIEW_ArticulosXControlDePlaya_DTO> BuscarArticulosXControlDePlaya(Int64 controlDePlaya_id, CurrentSession_DTO currentSession);
        List<VIEW_Articulos_DTO> ObtenerArticulosControlables(CurrentSession_DTO currentSession);
        VIEW_ControlesDePlaya_DTO ObtenerDetallesDeControlDePlaya(Int64 controlDePlayaId, CurrentSession_DTO currentSession);
        void EliminarControlDePlaya(Int64 controlDePlayaId, CurrentSession_DTO currentSession);
    }
}
