using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_HojasDeRuta : IRepository_HojasDeRuta
    {
        public void GenerarHojasDeRuta(DateTime fecha)
        {
            throw new NotImplementedException();
        }

        public void GenerarHojaDeRuta(DateTime fecha, int reparto_id, bool crearSinClientes)
        {
            throw new NotImplementedException();
        }

        public HojaDeRuta_DTO ObtenerHojaDeRuta(DateTime fecha, int reparto_id)
        {
            throw new NotImplementedException();
        }

        public HojaDeRuta_DTO ObtenerHojaDeRuta(long hojaDeRutaId)
        {
            throw new NotImplementedException();
        }

        public HojaDeRuta_DTO ObtenerHojaDeRuta(string codigoIdentificacionMovil, DateTime fechaDeHojaDeRuta)
        {
            throw new NotImplementedException();
        }

        public VIEW_HojasDeRutas_DTO ObtenerDetallesHojaDeRuta(long hojaDeRutaId)
        {
            throw new NotImplementedException();
        }

        public VIEW_HojasDeRutas_DTO ObtenerHojaDeRutaSinClientes(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<HojaDeRuta_DTO> ObtenerHojasDeRutas(DateTime fecha, List<int> reparto_ids)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_HojasDeRutas_DTO> BuscarHojasDeRutas(DateTime fecha, int? reparto_id, bool cargarClientes, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_HojasDeRutas_DTO> ObtenerHojasDeRutasActivas()
        {
            throw new NotImplementedException();
        }

        public void ModificarHojaDeRuta(List<ClientesXHojasDeRuta_DTO> clientes, long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public void RegistrarDineroDeclarado(decimal montoEfectivoDeclarado, int repartidor_id, long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public void RegistrarDineroDeclarado(List<DeclaracionesEfectivo_DTO> declaraciones, long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public OperacionesTempConCliente_DTO ObtenerOperacionesTemporalesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public void AgregarClienteAHojaDeRuta(int clienteId, long hojaDeRuta_id, bool esPedido, bool esVentaExtra, long? servicioTecnicoId, long? incidenteId, string notas)
        {
            throw new NotImplementedException();
        }

        public void EliminarClienteDeHojaDeRuta(int clienteId, long hojaRuta_id)
        {
            throw new NotImplementedException();
        }

        public void CambiarDeEstadoHojaDeRuta(long hojaDeRuta_id, int estadoIds)
        {
            throw new NotImplementedException();
        }

        public void ConfirmarCierreHojaDeRuta(long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public void CargarHojaDeRutaMobile(long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public void DescargarHojaDeRutaMobile(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_DeclaracionesEfectivo_DTO> ObtenerRendicionDeEfectivo(long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public HojaDeRutaExportableDto ObtenerHojaDeRutaExportable(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void AsignarMovil(long hojasDeRutasId, int movilAsignadoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void AsignarMovilYVehiculo(long hojasDeRutasId, int movilAsignadoId, int vehiculoId, int repartidorId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_HojasDeRutasConMoviles_DTO> ObtenerUbicacionesDeRepartos(DateTime fecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<PrestamosPendientesDeClientePorHojaDeRuta_DTO> ObtenerAlarmasDelCliente(long hojaDeRutaId, int clienteId)
        {
            throw new NotImplementedException();
        }

        public void OrdenarClientes(List<OrdenDeClienteDeHojaDeRutaDto> clientes, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void CerrarHojasDeRutas(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
