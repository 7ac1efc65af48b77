/*
 * Covers a client's abonos and their ArticulosXAbonoDTO rows. Abonos are created, modified, read
 * and deleted by long id, and article rows are added, changed and removed. Further reads return
 * view rows per abono or per client. Dispensers are tied to an abono either one at a time with a
 * clienteLocacion_id or as a list of ids under a CurrentSession_DTO, and they are released by
 * dispenser id alone.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_AbonosClientes
    {
        AbonosClienteDTO GuardarNuevoAbono(AbonosClienteDTO abono);

        void ModificarAbono(AbonosClienteDTO abono);

        AbonosClienteDTO ObtenerAbono(long abono_id);

        void EliminarAbono(long abono_id);

        ArticulosXAbonoDTO AgregarArticulo(ArticulosXAbonoDTO articuloAbono);

        void QuitarArticulo(long articuloAbono_id);

        void ModificarArticulo(ArticulosXAbonoDTO articuloAbono);

        List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id);

        ArticulosXAbonoDTO ObtenerArticuloDeAbono(long articulo_id);

        List<VIEW_ArticulosXAbonoDTO> ObtenerArticulosDeAbono(long abono_id);

        List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id);

        /// <summary>
        /// This overload adds a fechaVenta and returns the same
        /// VIEW_ArticulosXAbonos_Disponibles_DTO rows for the cliente.
        /// </summary>
        List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id, DateTime fechaVenta);

        List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonos(int cliente_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// This method takes a cliente and a single date, and it returns rows summed per article.
        /// </summary>
        List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerDisponiblesAcumuladosPorArticulos(int cliente_id, DateTime fecha);

        void ImputarArticulosDisponiblesAVentas(int cliente_id, DateTime fecha, CurrentSession_DTO currentSession);

        void AsignarDispenser(long abono_id, int dispenser_id, int clienteLocacion_id);

        void AsignarDispensers(long abono_id, List<int> idsDispensers, int cliente_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// It needs only the dispenser id, with no abono, client or session, unlike the two assign
        /// methods above.
        /// </summary>
        void DesasignarDispenser(int dispenser_id);
    }
}
