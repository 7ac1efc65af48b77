/*
 * Passes create, update, delete and query calls for client abonos, the articles listed under each
 * abono, and the dispensers tied to them straight through to the injected
 * IRepository_AbonosClientes. Every method is a one-line delegation, so results, nulls and
 * exceptions are exactly those the repository produces; the class adds no checks, ordering or
 * caching of its own. The only state is the repository reference set in the constructor, which all
 * calls share.
 */
using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_AbonosClientes : IService_AbonosClientes
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, and every member reads it, so a null
        /// repository injected here makes each call throw a NullReferenceException.
        /// </summary>
        private IRepository_AbonosClientes _repAbonosClientes;
        public Service_AbonosClientes(IRepository_AbonosClientes repAbonosClientes)
        {
            _repAbonosClientes = repAbonosClientes;
        }

        /// <summary>
        /// Returns the DTO the repository hands back, not the abono passed in; whether the two are
        /// the same object is decided by the repository.
        /// </summary>
        public AbonosClienteDTO GuardarNuevoAbono(AbonosClienteDTO abono, CurrentSession_DTO session)
        {
            return _repAbonosClientes.GuardarNuevoAbono(abono);
        }

        public void ModificarAbono(AbonosClienteDTO abono, CurrentSession_DTO session)
        {
            _repAbonosClientes.ModificarAbono(abono);
        }

        public void EliminarAbono(long abono_id, CurrentSession_DTO session)
        {
            _repAbonosClientes.EliminarAbono(abono_id);
        }

        public ArticulosXAbonoDTO AgregarArticulo(ArticulosXAbonoDTO articuloAbono, CurrentSession_DTO session)
        {
            return _repAbonosClientes.AgregarArticulo(articuloAbono);
        }

        public void QuitarArticulo(long articuloAbono_id, CurrentSession_DTO session)
        {
            _repAbonosClientes.QuitarArticulo(articuloAbono_id);
        }

        public void ModificarArticulo(ArticulosXAbonoDTO articuloAbono, CurrentSession_DTO session)
        {
            _repAbonosClientes.ModificarArticulo(articuloAbono);
        }

        public List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id, CurrentSession_DTO session)
        {
            return _repAbonosClientes.ObtenerAbonosDeCliente(cliente_id);
        }

        public List<VIEW_ArticulosXAbonoDTO> ObtenerArticulosDeAbono(long abono_id, CurrentSession_DTO session)
        {
            return _repAbonosClientes.ObtenerArticulosDeAbono(abono_id);
        }

        /// <summary>
        /// The two overloads differ only in whether fechaVenta reaches the repository; this one
        /// leaves the reference date to IRepository_AbonosClientes.
        /// </summary>
        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id, CurrentSession_DTO session)
        {
            return _repAbonosClientes.ObtenerArticulosDeAbonosActivos(cliente_id);
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id, DateTime fechaVenta, CurrentSession_DTO session)
        {
            return _repAbonosClientes.ObtenerArticulosDeAbonosActivos(cliente_id, fechaVenta);
        }

        /// <summary>
        /// Arguments reach the repository in the order received: abono, dispenser, then client
        /// location. DesasignarDispenser below takes only the dispenser id.
        /// </summary>
        public void AsignarDispenser(long abono_id, int dispenser_id, int clienteLocacion_id, CurrentSession_DTO currentSession)
        {
            _repAbonosClientes.AsignarDispenser(abono_id, dispenser_id, clienteLocacion_id);
        }

        public void DesasignarDispenser(int dispenser_id, CurrentSession_DTO currentSession)
        {
            _repAbonosClientes.DesasignarDispenser(dispenser_id);
        }

        public AbonosClienteDTO ObtenerAbono(long abono_id, CurrentSession_DTO session)
        {
            return _repAbonosClientes.ObtenerAbono(abono_id);
        }

        public ArticulosXAbonoDTO ObtenerArticuloDeAbono(long articulo_id, CurrentSession_DTO session)
        {
            return _repAbonosClientes.ObtenerArticuloDeAbono(articulo_id);
        }
    }
}
