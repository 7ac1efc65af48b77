/*
 * Handles clients, their addresses, contacts, billing data and visit or billing days, mostly by
 * forwarding each call to the client repository. The initial-balance operations also hand the
 * billing-process repository to that repository, which does the work. Two kinds of call do their
 * own work first. Address assignment and editing fill in city and province from the chosen
 * neighbourhood before saving. Saving billing cycles checks that the cycles cover the month
 * without gaps before they are stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Cliente : Service_Base, IService_Cliente
    {
        private IRepository_Clientes _repClientes;
        private IRepository_General _repGeneral;
        private IRepository_Transacciones _repTransacciones;
        /// <summary>
        /// This repository is not called here; it is passed into the client repository for
        /// initial-balance processing.
        /// </summary>
        private IRepository_ProcesoDeFacturacion _repProcesoFacturacion;

        /// <summary>
        /// Initializes a new instance of the Service_Cliente class.
        /// </summary>
        public Service_Cliente(IRepository_Clientes repClientes, IRepository_General repGeneral,
            IRepository_Transacciones repTransacciones, IRepository_ProcesoDeFacturacion repProcesoFacturacion)
        {
            this._repClientes = repClientes;
            this._repGeneral = repGeneral;
            this._repTransacciones = repTransacciones;
            this._repProcesoFacturacion = repProcesoFacturacion;
        }

        /// <summary>
        /// Returns only the id of the client the repository creates, not the whole record.
        /// </summary>
        public int GuardarNuevoCliente(ClienteDTO cliente, int condicionIvaId, bool facturaActomatica, string token)
        {
            return _repClientes.Create_Cliente(cliente, condicionIvaId, facturaActomatica).id;
        }

        public void ModificarCliente(ClienteDTO cliente, string token)
        {
             _repClientes.Update_Cliente(cliente);
        }

        public void MarcarDatosCompletos(int cliente_id)
        {
            _repClientes.MarcarDatosCompletos(cliente_id);
        }

        public void GuardarDiasDeVisitas(List<DiasDeVisitasXCliente_DTO> dias, int cliente_id, CurrentSession_DTO currentSession)
        {
            _repClientes.GuardarDiasDeVisitas(dias, cliente_id);
        }

        public ClienteDTO ObtenerCliente(int cliente_id, string token)
        {
            return _repClientes.Get_Cliente(cliente_id);
        }

        public void EliminarCliente(int clienteId)
        {
            _repClientes.EliminarCliente(clienteId);
        }

        /// <summary>
        /// Sets initial balances for a batch of clients and returns the list the repository
        /// produces.
        /// </summary>
        public List<SaldoInicialCliente_DTO> ConfigurarSaldoInicialMasivo(List<SaldoInicialCliente_DTO> clientes, CurrentSession_DTO currentSession)
        {
            return _repClientes.ConfigurarSaldoInicialMasivo(clientes, this._repProcesoFacturacion, currentSession);
        }

        /// <summary>
        /// Same as the batch version, but the client rows come from the file at `filePath`, which
        /// the repository reads.
        /// </summary>
        public List<SaldoInicialCliente_DTO> EjecutarProcesoDeSaldoInicial(string filePath, CurrentSession_DTO currentSession)
        {
            return _repClientes.EjecutarProcesoDeSaldoInicial(filePath, this._repProcesoFacturacion, currentSession);
        }

        public List<ResultadoDeMigracionDeCliente> EjecutarProcesoDeMigracion(string filePath)
        {
            return _repClientes.EjecutarProcesoDeMigracion(filePath);
        }

        public DomicilioDTO AsignarDomicilio(DomicilioDTO domicilioDto, int cliente_id, string token)
        {
            //29/10/14 - Como el domicilio se selecciona desde un autocomplete de jQWidgets, lo único que se obtiene desde la multilist es el barrio_id.
            //Con el barrio id entonces, obtengo el barrio, la ciudad y las provincias del barrio.
            VIEW_BarriosDTO barrioSeleccionado = _repGeneral.ObtenerViewBarrio(domicilioDto.barrio_id);

            // City and province are always overwritten from the neighbourhood view, so they match
            // the chosen `barrio_id` whatever the caller sent.
            domicilioDto.ciudad_id = barrioSeleccionado.ciudad_id;
            // `.Value` throws `InvalidOperationException` if the neighbourhood view has no
            // province ids, so nothing is saved in that case.
            domicilioDto.provincia_ids = barrioSeleccionado.provincia_ids.Value;


            // Returns the address the repository gives back after assigning it to the client.
            return _repClientes.AsignarDomicilio(domicilioDto, cliente_id);
        }

        public void EditarDomicilio(DomicilioDTO domicilioDto, string token)
        {
            //29/10/14 - Como el domicilio se selecciona desde un autocomplete de jQWidgets, lo único que se obtiene desde la multilist es el barrio_id.
            //Con el barrio id entonces, obtengo el barrio, la ciudad y las provincias del barrio.
            VIEW_BarriosDTO barrioSeleccionado = _repGeneral.ObtenerViewBarrio(domicilioDto.barrio_id);

            // Same filling as in `AsignarDomicilio`: the caller's city and province are replaced
            // before the edit is saved.
            domicilioDto.ciudad_id = barrioSeleccionado.ciudad_id;
            domicilioDto.provincia_ids = barrioSeleccionado.provincia_ids.Value;

            _repClientes.EditarDomicilio(domicilioDto);
        }

        public DomicilioDTO ObtenerDomicilio(int domicilio_id, string token)
        {
            return _repClientes.ObtenerDomicilio(domicilio_id);
        }

        public DatosDeContactosDeCliente_DTO AgregarContacto(DatosDeContactosDeCliente_DTO item, int cliente_id, string token)
        {
            return _repClientes.AgregarContacto(item, cliente_id);
        }

        public List<VIEW_DatosDeContactosDeClientes_DTO> ObtenerDatosDeContactos(int cliente_id, string token)
        {
            return _repClientes.ObtenerDatosDeContactos(cliente_id);
        }

        public DatosDeContactosDeCliente_DTO ObtenerDatoDeContacto(long contacto_id, string token)
        {
            return _repClientes.ObtenerDatoDeContacto(contacto_id);
        }

        public void ModificarContacto(DatosDeContactosDeCliente_DTO item, string token)
        {
            _repClientes.ModificarContacto(item);
        }

        public void EliminarContacto(long contacto_id, string token)
        {
            _repClientes.EliminarContacto(contacto_id);
        }

        public DatosFacturacion_DTO GuardarDatosFacturacion(DatosFacturacion_DTO item, int cliente_id, string token)
        {
            return _repClientes.GuardarDatosFacturacion(item, cliente_id);
        }

        public void ModificarDatosFacturacion(DatosFacturacion_DTO item, string token)
        {
            _repClientes.ModificarDatosFacturacion(item);
        }

        public DatosFacturacion_DTO ObtenerDatosDeFacturacion(int datoFacturacion_id, string token)
        {
            return _repClientes.ObtenerDatosDeFacturacion(datoFacturacion_id);
        }

        public List<CiclosDeFacturacionDTO> ObtenerCiclosDeFacturacion(int datoFacturacion_id, string token)
        {
            return _repClientes.ObtenerCiclosDeFacturacion(datoFacturacion_id);
        }

        /// <summary>
        /// Rejects a list unless it is non-empty, every day is in 1..31, no end day is 28, 29 or
        /// 30, and the cycles chain round the month. A single cycle must be 1–31 or wrap so that
        /// end+1 equals start. With several cycles, each end plus one must equal the next start,
        /// and the last end plus one must equal the first start. Any failure throws and nothing is
        /// saved.
        /// </summary>
        public void GuardarCiclosFacturacion(List<CiclosDeFacturacionDTO> ciclosFacturacion, int datosFacturacion_id, string token)
        {
            int dInicio = 0;
            int dFin = 0;

            if (ciclosFacturacion == null || ciclosFacturacion.Count == 0)
            {
                throw new Exception("Debe configurar al menos un ciclo de facturación");
            }

            // Sorting by start day puts neighbouring cycles next to each other, which the chain
            // checks below rely on. Two cycles with the same start day can never chain, so they
            // fail there.
            ciclosFacturacion = ciclosFacturacion.OrderBy(e => e.diaInicio).ToList();


            List<int> diasInicio = ciclosFacturacion.Select(x => x.diaInicio).ToList();
            List<int> diasFin = ciclosFacturacion.Select(x => x.diaFin).ToList();

            // A single day outside 1..31, at the start or the end of any cycle, rejects the whole
            // list.
            if (diasInicio.Where(x => x <= 0).ToList().Count() > 0 || diasFin.Where(x => x <= 0).ToList().Count() > 0 || diasInicio.Where(x => x > 31).ToList().Count() > 0 || diasFin.Where(x => x > 31).ToList().Count() > 0)
            {
                throw new Exception(String.Format("Los días deben ser entre el 1 y el 31."));
            }

            // Only 31 may stand for the month's last day, so the ends 28, 29 and 30 are refused
            // even in months where they would be the last day.
            if (diasFin.Contains(28) || diasFin.Contains(29) || diasFin.Contains(30))
            {
                throw new Exception(String.Format("El día fin no puede ser ni 28, ni 29 ni 30. El 31 representa al último día del mes."));
            }

            // After sorting, these are the start and end of the cycle with the lowest start day.
            dInicio = ciclosFacturacion[0].diaInicio;
            dFin = ciclosFacturacion[0].diaFin;

            //Validación de ciclos (bastante molestita)
            if (ciclosFacturacion.Count == 1 && dInicio == 1 && dFin == 31)
            {
                // One cycle from 1 to 31 covers the whole month and is saved as it is.
                _repClientes.GuardarCiclosFacturacion(ciclosFacturacion, datosFacturacion_id);
                return;
            }
            else if (ciclosFacturacion.Count == 1)
            {
                // Any other single cycle must wrap, for example 16–15 (15+1 = 16). Plain +1 is
                // used here rather than `SumarUnoAlDia`, so a cycle such as 5–20 fails and reaches
                // the throw below.
                if ((dFin + 1) == dInicio)
                {
                    _repClientes.GuardarCiclosFacturacion(ciclosFacturacion, datosFacturacion_id);
                    return;
                }
                else
                {
                    throw new Exception("Ciclo incorrecto. Verique.");
                }
            }

            //Si llega a este lugar entonces es que son más de uno.
            Int32 maxDiasInicio = ciclosFacturacion[0].diaInicio;
            // `maxDiasInicio` holds the first cycle's start and `maxDiasFin` holds the last
            // cycle's end, in sorted order.
            Int32 maxDiasFin = ciclosFacturacion[ciclosFacturacion.Count - 1].diaFin;

            // Closes the loop round the month. For 1–15 and 16–31, `SumarUnoAlDia(31)` is 1, which
            // equals the first start of 1. For 5–20 and 21–4, 4+1 = 5 also passes.
            if (this.SumarUnoAlDia(maxDiasFin) != maxDiasInicio)
            {
                throw new Exception("El ciclo no termina cuando comienza el siguiente.");
            }

            for (Int32 i = 0; i < ciclosFacturacion.Count; i++)
            {
                if (i != 0)
                {
                    // Each cycle must start the day after the previous one ends. For 1–10 and
                    // 12–31, 10+1 = 11 is not 12, so it throws.
                    if (SumarUnoAlDia(ciclosFacturacion[i - 1].diaFin) != ciclosFacturacion[i].diaInicio)
                    {
                        throw new Exception("El ciclo no termina cuando comienza el siguiente.");
                    }
                }
            }

            // Reached only when every check above has passed, so the repository receives the list
            // already sorted by start day.
            _repClientes.GuardarCiclosFacturacion(ciclosFacturacion, datosFacturacion_id);
        }


        public void GuardarDiasFacturacion(List<DiasFacturacionCliente_DTO> diasFacturacion, int cliente_id, CurrentSession_DTO currentSession)
        {
            _repClientes.GuardarDiasFacturacion(diasFacturacion, cliente_id);
        }

        public List<DiasFacturacionCliente_DTO> ObtenerDiasDeFacturacionCliente(int cliente_id, CurrentSession_DTO currentSession)
        {
            return _repClientes.ObtenerDiasDeFacturacionCliente(cliente_id);
        }

        public List<VIEW_DiasFacturacionClientes_DTO> BuscarDiasDeFacturacionClientes(DateTime fecha, CurrentSession_DTO currentSession)
        {
            return _repClientes.BuscarDiasDeFacturacionClientes(fecha);
        }

        /// <summary>
        /// Day 31 wraps to 1 because 31 means the last day of the month: 15 gives 16, 31 gives 1.
        /// </summary>
        private Int32 SumarUnoAlDia(Int32 dia)
        {
            return (dia == 31) ? 1 : dia + 1;
        }

        public List<VIEW_Clientes_DTO> BuscarClientes(int? id, string datosCliente, string domicilio, int? tipo_id, int? estado_id, int? promotor_id,
          int? reparto_id, bool soloIncompletos, string telefono, int[] diasVisitas)
        {
            // All filters are passed on as they are; the repository decides how the nulls and
            // `soloIncompletos` narrow the search.
            return _repClientes.BuscarClientes(id, datosCliente, domicilio, tipo_id, estado_id, promotor_id, reparto_id, soloIncompletos, telefono, diasVisitas);
        }

        public VIEW_Clientes_DTO BuscarCliente(int id)
        {
            return _repClientes.BuscarCliente(id);
        }

        /// <summary>
        /// Returns the branch clients linked to the given client, in the same view shape as the
        /// search results.
        /// </summary>
        public List<VIEW_Clientes_DTO> ObtenerSucursales(int cliente_id)
        {
            return _repClientes.ObtenerSucursales(cliente_id);
        }

        public List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id, string token)
        {
            return _repClientes.ObtenerAbonosDeCliente(cliente_id);
        }

        public ObtenerSaldosDelCliente_DTO ObtenerSaldosDeCliente(int cliente_id, CurrentSession_DTO session)
        {
            return _repClientes.ObtenerSaldosDeCliente(cliente_id);
        }
    }
}
