/*
 * A contract for TEMP_VisitasVentasEntregas_DTO records tied to a hoja de ruta. It can save one,
 * read it by its id or by client and sheet, delete one or every one of a sheet, register
 * RegistrarAusente and RegistrarNoGestion with latitude and longitude strings, and import sales
 * from Excel.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_TransaccionesTemporales
    {
        void EliminarVentaVisita(long ventaVisita_id);

        void EliminarVentasVisitasDeHojaDeRuta(long hojaDeRuta_id);

        TEMP_VisitasVentasEntregas_DTO GuardarVentaVisita(TEMP_VisitasVentasEntregas_DTO ventaVisita, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes several file names and the IRepository_HojasDeRuta to use, and returns a string.
        /// </summary>
        string ImportarVentasDesdeExcel(List<string> fileNames, IRepository_HojasDeRuta repHojaDeRuta);

        OperacionesHojaDeRuta ObtenerOpercionesEnHojaDeRuta(int? repartoId, DateTime fecha);

        TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(long ventaVisita_id);

        TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(int cliente_id, long hojaDeRutaId);

        void RegistrarAusente(int cliente_id, long hojaDeRutaId, string latitud, string longitud);

        void RegistrarNoGestion(int cliente_id, long hojaDeRutaId, string latitud, string longitud);
    }
}
