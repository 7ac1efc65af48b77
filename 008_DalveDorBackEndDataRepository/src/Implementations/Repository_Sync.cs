/*
 * Records a technical service closed on a handheld device inside one database transaction. It
 * checks that the device is registered and active, then obtains or creates the service order. It
 * links each dispenser and records its maintenance, saves the client's signature image to disk,
 * and stores the signature and delivery-note fields. Finally it closes the order and commits. The
 * Repository_ServicioTecnico helpers receive the same connection and transaction, so an exception
 * before Commit discards every database change made here.
 */
using System;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.DTOs.Mobile;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Sync : IRepository_Sync
    {
        /// <summary>
        /// Folder, beside the database file, of the signatures of closed technical services (one image per order).
        /// </summary>
        public const string CARPETA_FIRMAS = "FirmasServiciosTecnicos";

        /// <summary>
        /// A service closed on the technician's handheld: the order (created when the handheld brings none), the
        /// maintenance of each of its dispensers, the client's signature, and the closing itself.
        /// </summary>
        public void RegistrarServicioTecnico(ServicioTecnicoMobile servicioTecnico)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The device is matched by its identification code and must be active. A count of
                // zero aborts before anything is written.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Moviles WHERE codigoIdentificacionDeMovil = @codigoSecretoMobil AND activo = 1",
                    new { servicioTecnico.codigoSecretoMobil }, transaccion) == 0)
                    throw new Exception("No existe el móvil con el código " + servicioTecnico.codigoSecretoMobil);

                // When the handheld sends no order id, a new order is created inside this
                // transaction for the client, the symptoms and the closing technician. Its id is
                // used for every later step.
                var id = servicioTecnico.servicioTecnico_id ?? new Repository_ServicioTecnico().Create_ServicioTecnico(new ServicioTecnico_DTO
                {
                    cliente_id = servicioTecnico.cliente_id, sintoma_ids = servicioTecnico.sintoma_id, usuarioTecnicoId = servicioTecnico.usuarioCierra_id
                }, null, transaccion, null).id;
                // The loaded order supplies the cliente_id passed to each maintenance record
                // below.
                var orden = Repository_ServicioTecnico.ObtenerAbierto(conexion, transaccion, id);

                foreach (var d in servicioTecnico.dispensers ?? new System.Collections.Generic.List<DispenserAsociadoMobile>())
                {
                    // A dispenser id sent by the handheld is used as is. Otherwise the id is
                    // looked up by internal number among non-deleted dispensers, and if neither is
                    // found the exception rolls back the whole service.
                    var dispenser_id = d.dispenser_id ?? conexion.ExecuteScalar<int?>("SELECT id FROM Dispensers WHERE numeroInterno = @nroDispenser AND eliminado = 0",
                        new { d.nroDispenser }, transaccion) ?? throw new Exception("No existe el dispenser " + d.nroDispenser);
                    var m = d.mantenimiento;
                    // Each dispenser is associated with the order even without maintenance, in
                    // which case the main action passed is 0.
                    var asociado_id = Repository_ServicioTecnico.Asociar(conexion, transaccion, id, dispenser_id, m == null ? 0 : m.accionPrincipal_id, d.deCliente);
                    if (m == null)
                        continue;
                    Repository_ServicioTecnico.RegistrarMantenimiento(conexion, transaccion, new MantenimientoDeDispensers_DTO
                    {
                        dispenser_id = dispenser_id, dispenserAsociadoAServicioTecnico_id = asociado_id, accionPrincipal_ids = m.accionPrincipal_id,
                        sintomaReal_ids = m.sintomaReal_id, comentarios = m.comentarios, esCobrable = m.dañosDelCliente, tecnico_id = m.usuario_id,
                        fechaHora = m.fechaHora ?? servicioTecnico.fechaHora,
                        actividadesYRepuestos = (m.actividadesRepuestos ?? new System.Collections.Generic.List<RepuestosActividadesMobile>())
                            .Select(r => new DetallesDeMantenimiento_DTO { articulo_id = r.articulo_id, cantidad = r.cantidad }).ToList()
                    }, false, orden.cliente_id);
                }

                string archivo = null;
                if (servicioTecnico.firma != null)
                {
                    // The record stores this relative path, while the file goes to a folder next
                    // to the database file. For example, order 57 yields
                    // "FirmasServiciosTecnicos/57.png", and an existing file of that name is
                    // overwritten.
                    archivo = CARPETA_FIRMAS + "/" + id + ".png";
                    var ruta = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(BaseDeDatos.RutaDelArchivo)), CARPETA_FIRMAS);
                    Directory.CreateDirectory(ruta);
                    File.WriteAllBytes(Path.Combine(ruta, id + ".png"), servicioTecnico.firma);
                }
                // IFNULL keeps the stored signature file and signer when none is sent. The
                // delivery-note prefix and number are always replaced, even by null.
                conexion.Execute("UPDATE ServiciosTecnicos SET archivoFirmaComprobanteDeServicio = IFNULL(@archivo, archivoFirmaComprobanteDeServicio), " +
                    "firmante = IFNULL(@firmante, firmante), nroRemitoFisicoPrefijo = @nroRemitoFisicoPrefijo, nroRemitoFisicoComprobante = @nroRemitoFisico WHERE id = @id",
                    new { archivo, servicioTecnico.firmante, servicioTecnico.nroRemitoFisicoPrefijo, servicioTecnico.nroRemitoFisico, id }, transaccion);

                // Closing runs only after the signature and delivery-note data are stored. Nothing
                // becomes permanent until the Commit that follows.
                Repository_ServicioTecnico.Cerrar(conexion, transaccion, id, null, null, null, servicioTecnico.comentarios, servicioTecnico.motivoDeCierre_id,
                    servicioTecnico.usuarioCierra_id, servicioTecnico.fechaHora);
                transaccion.Commit();
            }
        }
    }
}
