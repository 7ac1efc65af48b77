/*
 * Wraps hoja de ruta operations for the web front end. Almost every call is delegated to
 * IRepository_HojasDeRuta; the two liquidation queries go to IRepository_Liquidaciones instead.
 * Sheets are addressed either by date plus reparto_id or by their numeric id, and overloads exist
 * for both forms. BuscarHojasDeRutas, DescargarHojaDeRutaMobile and ObtenerHojaDeRutaExportable
 * also hand the CurrentSession_DTO to the repository, while the rest pass only ids and values. No
 * state is kept beyond the two repository references set in the constructor.
 */
using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_HojasDeRutas : IService_HojasDeRutas
    {
        private IRepository_HojasDeRuta _repHojasDeRuta;
        private IRepository_Liquidaciones _repLiquidaciones;

        public Service_HojasDeRutas(IRepository_HojasDeRuta repHojasDeRuta, IRepository_Liquidaciones repLiquidaciones) 
        {
            _repHojasDeRuta = repHojasDeRuta;
            _repLiquidaciones = repLiquidaciones;

        }
        /// <summary>
        /// GenerarHojasDeRuta works on a whole date. GenerarHojaDeRuta below targets one reparto_id
        /// on that date and passes crearSinClientes through unchanged.
        /// </summary>
        public void GenerarHojasDeRuta(DateTime fecha, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.GenerarHojasDeRuta(fecha);
        }
        public void GenerarHojaDeRuta(DateTime fecha, int reparto_id, bool crearSinClientes, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.GenerarHojaDeRuta(fecha, reparto_id, crearSinClientes);
        }

        /// <summary>
        /// This overload finds the sheet by date and reparto_id; the next one finds it by its id.
        /// </summary>
        public HojaDeRuta_DTO ObtenerHojaDeRuta(DateTime fecha, int reparto_id, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerHojaDeRuta(fecha, reparto_id);
        }

        public HojaDeRuta_DTO ObtenerHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerHojaDeRuta(hojaDeRutaId);
        }

        public VIEW_HojasDeRutas_DTO ObtenerDetallesHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerDetallesHojaDeRuta(hojaDeRutaId);
        }

        public List<HojaDeRuta_DTO> ObtenerHojasDeRutas(DateTime fecha, List<int> reparto_ids, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerHojasDeRutas(fecha, reparto_ids);
        }

        /// <summary>
        /// Fixes the repository's third argument at false, a value callers of this method cannot
        /// change, and forwards the session as the fourth.
        /// </summary>
        public List<VIEW_HojasDeRutas_DTO> BuscarHojasDeRutas(DateTime fecha, int? reparto_id, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.BuscarHojasDeRutas(fecha, reparto_id, false, currentSession);
        }

        public List<VIEW_HojasDeRutas_DTO> ObtenerHojasDeRutasActivas(CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerHojasDeRutasActivas();
        }


        public void ModificarHojaDeRuta(List<ClientesXHojasDeRuta_DTO> clientes, long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.ModificarHojaDeRuta(clientes, hojaDeRuta_id);
        }

        /// <summary>
        /// This overload records one amount for one repartidor_id. The overload near the end takes
        /// a list of DeclaracionesEfectivo_DTO for the sheet and takes no session.
        /// </summary>
        public void RegistrarDineroDeclarado(decimal montoEfectivoDeclarado, int repartidor_id, long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.RegistrarDineroDeclarado(montoEfectivoDeclarado, repartidor_id, hojaDeRuta_id);
        }

        /// <summary>
        /// Reads from IRepository_Liquidaciones rather than IRepository_HojasDeRuta, so its data
        /// comes from a different repository than most of this class.
        /// </summary>
        public CierreControlDePlaya_DTO ObtenerLiquidacionDeHojaDeRuta(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            return _repLiquidaciones.ObtenerLiquidacionDeHojaDeRuta(hojaDeRuta_id);
        }

        /// <summary>
        /// This query and the temporary-operations query take the same client and sheet ids. They
        /// differ only in the repository method called and the DTO type returned.
        /// </summary>
        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerOperacionesConCliente_HojaDeRuta(cliente_id, hojaDeRuta_id);
        }
        public OperacionesTempConCliente_DTO ObtenerOperacionesTemporalesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerOperacionesTemporalesConCliente_HojaDeRuta(cliente_id, hojaDeRuta_id);
        }

        public void AgregarClienteAHojaDeRuta(int clienteId, long hojaDeRuta_id, bool esPedido, bool esVentaExtra, long? servicioTecnicoId, long? incidenteId, string notas, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.AgregarClienteAHojaDeRuta(clienteId, hojaDeRuta_id, esPedido, esVentaExtra, servicioTecnicoId, incidenteId, notas);
        }

        public void EliminarClienteDeHojaDeRuta(int clienteId, long hojaRuta_id, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.EliminarClienteDeHojaDeRuta(clienteId, hojaRuta_id);
        }

        public void CambiarDeEstadoHojaDeRuta(long hojaDeRuta_id, int estadoIds, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.CambiarDeEstadoHojaDeRuta(hojaDeRuta_id, estadoIds);
        }

        public void ConfirmarCierreHojaDeRuta(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.ConfirmarCierreHojaDeRuta(hojaDeRuta_id);
        }
        public void CargarHojaDeRutaMobile(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.CargarHojaDeRutaMobile(hojaDeRuta_id);
        }
        /// <summary>
        /// Unlike CargarHojaDeRutaMobile above, which passes only the sheet id, this also hands the
        /// session to the repository.
        /// </summary>
        public void DescargarHojaDeRutaMobile(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            _repHojasDeRuta.DescargarHojaDeRutaMobile(hojaDeRuta_id, currentSession);
        }

        public List<VIEW_DeclaracionesEfectivo_DTO> ObtenerRendicionDeEfectivo(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerRendicionDeEfectivo(hojaDeRuta_id);
        }


        /// <summary>
        /// Always passes null as the liquidation repository's second argument, so callers cannot
        /// supply that value through this method.
        /// </summary>
        public List<VIEW_ClientesXHojaDeRuta_DTO> ObtenerClientesPedidosDeHojaDeRuta(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            return _repLiquidaciones.ObtenerClientesPedidosDeHojaDeRuta(hojaDeRuta_id, null);
        }

        public void RegistrarDineroDeclarado(List<DeclaracionesEfectivo_DTO> declaraciones, long hojaDeRuta_id)
        {
            _repHojasDeRuta.RegistrarDineroDeclarado(declaraciones, hojaDeRuta_id);
        }

        public HojaDeRutaExportableDto ObtenerHojaDeRutaExportable(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            return _repHojasDeRuta.ObtenerHojaDeRutaExportable(hojaDeRutaId, currentSession);
        }
    }
}
