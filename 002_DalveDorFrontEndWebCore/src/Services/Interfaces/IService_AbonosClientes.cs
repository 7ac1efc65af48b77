/*
 * Declares client abono operations: create, read, change and delete abonos, and manage the article
 * lines inside each abono. It also lists a client's abonos and their articles, and assigns or
 * releases dispensers. Every method takes the caller's CurrentSession_DTO. Abono and article-line
 * ids are 64-bit, while client, dispenser and location ids are int.
 */
using System;
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_AbonosClientes
    {
        //-------------------------------------------
        //    Abonos del Cliente
        //-------------------------------------------
        AbonosClienteDTO GuardarNuevoAbono(AbonosClienteDTO abono, CurrentSession_DTO session);
        /// <summary>
        /// Create returns the saved DTO but modify returns nothing, so read the abono back with
        /// ObtenerAbono to see its stored values after a change.
        /// </summary>
        void ModificarAbono(AbonosClienteDTO abono, CurrentSession_DTO session);
        AbonosClienteDTO ObtenerAbono(Int64 abono_id, CurrentSession_DTO session);
        void EliminarAbono(Int64 abono_id, CurrentSession_DTO session);


        //-------------------------------------------
        //    Aticulos del Abono del Cliente
        //-------------------------------------------
        ArticulosXAbonoDTO AgregarArticulo(ArticulosXAbonoDTO articuloAbono, CurrentSession_DTO session);
        void QuitarArticulo(Int64 articuloAbono_id, CurrentSession_DTO session);
        void ModificarArticulo(ArticulosXAbonoDTO articuloAbono, CurrentSession_DTO session);


        //-------------------------------------------
        //    Recursos Internos del Servicio
        //-------------------------------------------
        List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id, CurrentSession_DTO session);
        ArticulosXAbonoDTO ObtenerArticuloDeAbono(Int64 articulo_id, CurrentSession_DTO session);
        List<VIEW_ArticulosXAbonoDTO> ObtenerArticulosDeAbono(Int64 abono_id, CurrentSession_DTO session);
        List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id,
                                                                                    CurrentSession_DTO session);
        /// <summary>
        /// Same lookup as the overload above, with a sale date added.
        /// </summary>
        List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id, DateTime fechaVenta,
                                                                                    CurrentSession_DTO session);

        //-------------------------------------------
        //    Dispenser
        //-------------------------------------------
        void AsignarDispenser(Int64 abono_id, int dispenser_id, int clienteLocacion_id,
                              CurrentSession_DTO currentSession);
        /// <summary>
        /// Release takes only the dispenser id, unlike assignment, which also needs the abono and
        /// the client location.
        /// </summary>
        void DesasignarDispenser(int dispenser_id, CurrentSession_DTO currentSession);
    }
}
