/*
 * Registers the application's background work with Hangfire when OWIN starts: it points Hangfire
 * at SQL Server storage, exposes the dashboard, starts a job server in this process, and then, for
 * each of five recurring jobs, either schedules it or deletes it according to an appSettings
 * switch. Each job is a public static method that Hangfire calls by its recurring ID. Two of them
 * use static flags to turn away a second run while one is still in progress. The other three
 * resolve repositories from the Unity container and send start, finish and error notification
 * emails around their work.
 */
using Hangfire;
using Microsoft.Owin;
using Unity;
using Owin;
using System;
using System.Web.Configuration;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Email;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.BackEnd.DataRepository.Jobs;
using DalveDor.BackEnd.Security;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Utilities;

[assembly: OwinStartup(typeof(DalveDor.FrontEnd.WebUI.App_Start.Startup))]
namespace DalveDor.FrontEnd.WebUI.App_Start
{
    /// <summary>
    /// Named in the OwinStartup assembly attribute, so OWIN creates it and calls Configuration once
    /// when the application starts.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// These flags are static and shared by every call in this AppDomain. Each is set on entry
        /// to its job and cleared in a finally block, so it covers only runs inside this process.
        /// </summary>
        private static bool envioDeEmailsEjecutando = false;
        private static bool capturandoSaldos = false;

        /// <summary>
        /// Each switch turns its job on only when the setting is exactly the lowercase string
        /// "true". Any other value, including "True" or a missing key, removes the job.
        /// </summary>
        public void Configuration(IAppBuilder app)
        {
            // Storage must be configured before the dashboard, the server or any RecurringJob
            // call, since those calls read it. "DalveDorJobs" names a connection string.
            GlobalConfiguration.Configuration.UseSqlServerStorage("DalveDorJobs");
            // The dashboard shows the jobs, and the server runs them in this web process. Without
            // the server call, the jobs below would be stored but never executed here.
            app.UseHangfireDashboard();
            app.UseHangfireServer();

            var jobImprimirHojasDeRuta_ = (WebConfigurationManager.AppSettings["ProcesosAutomaticosHojaDeRuta"] == "true");
            var jobImputarAbonos_ = (WebConfigurationManager.AppSettings["ProcesosAutomaticosImputacionAbonos"] == "true");
            var jobFacturaciones_ = (WebConfigurationManager.AppSettings["ProcesosAutomaticosFacturacion"] == "true");
            var capturaDeSaldosDeClientes_ = (WebConfigurationManager.AppSettings["ProcesosAutomaticosCapturaDeSaldos"] == "true");

            if (WebConfigurationManager.AppSettings["ProcesosAutomaticosEmails"] == "true")
            {
                SetJobEnviarEmailsPendientes();
            }
            else
            {
                // Recurring jobs persist in SQL storage across restarts. Without this removal, a
                // job registered by an earlier start would keep firing after its switch is turned
                // off.
                RecurringJob.RemoveIfExists("JobEnviarEmailsPendientes");
            }

            if (jobImputarAbonos_)
            {
                SetJobImputacionDeAbonosProcesosDeFacturacion();
            }
            else
            {
                RecurringJob.RemoveIfExists("JobImputacionDeAbonosProcesosDeFacturacion");
            }
            if (jobFacturaciones_)
            {
                SetJobFacturacion();
            }
            else
            {
                RecurringJob.RemoveIfExists("JobFacturacion");
            }
            if (jobImprimirHojasDeRuta_)
            {
                SetJobGenerarHojasDeRutaDelDia();
            }
            else
            {
                RecurringJob.RemoveIfExists("JobGenerarHojasDeRutaDelDia");
            }
            if (capturaDeSaldosDeClientes_)
            {
                SetJobCapturaDeSaldosDeClientes();
            }
            else
            {
                RecurringJob.RemoveIfExists("JobCapturaDeSaldosDeClientes");
            }
        }

        #region HangFire
        private void SetJobEnviarEmailsPendientes()
        {
            // Runs every five minutes. If a run is still going when the next one fires, the static
            // flag makes the new one throw.
            RecurringJob.AddOrUpdate("JobEnviarEmailsPendientes", () => EnviarEmailsPendientes(), Cron.MinuteInterval(5), queue: "default");
        }
        private void SetJobCapturaDeSaldosDeClientes()
        {
            // Fixed at 03:05 every day and not read from configuration, unlike the other daily
            // jobs.
            RecurringJob.AddOrUpdate("JobCapturaDeSaldosDeClientes", () => JobCapturaDeSaldosDeClientes(), Cron.Daily(3, 5), queue: "default");
        }
        private void SetJobImputacionDeAbonosProcesosDeFacturacion()
        {
            string hora = ValoresDeContexto.ObtenerValorDeConfiguracion("HORA_IMPUTACION_ABONOS");
            // With no hour configured, the job runs at 4. Otherwise 3 is added and the result
            // wraps at 24, so "2" gives 5 and "23" gives 2. A non-numeric value throws during
            // startup.
            int horaSet = (string.IsNullOrEmpty(hora) ? 4 : (Convert.ToInt32(hora) + 3) % 24);

            string minutos = ValoresDeContexto.ObtenerValorDeConfiguracion("MINUTOS_IMPUTACION_ABONOS");
            // Minutes are used unchanged and default to 0, so an hour of "2" with minutes "30"
            // schedules 05:30.
            int minutosSet = (string.IsNullOrEmpty(minutos) ? 0 : Convert.ToInt32(minutos));

            // AddOrUpdate replaces the schedule under the same ID, so changing the configured time
            // takes effect on the next application start.
            RecurringJob.AddOrUpdate("JobImputacionDeAbonosProcesosDeFacturacion", () => JobImputacionDeAbonosProcesosDeFacturacion(), Cron.Daily(horaSet, minutosSet), queue:"default");
        }
        private void SetJobFacturacion()
        {
            string hora = ValoresDeContexto.ObtenerValorDeConfiguracion("HORA_FACTURACION");
            // The default is 3 here, while a configured hour is shifted by 3 as in the other jobs,
            // so "0" gives 3 and "22" gives 1.
            int horaSet = (string.IsNullOrEmpty(hora)? 3: (Convert.ToInt32(hora) + 3) % 24);

            string minutos = ValoresDeContexto.ObtenerValorDeConfiguracion("MINUTOS_FACTURACION");
            int minutosSet = (string.IsNullOrEmpty(minutos)? 0: Convert.ToInt32(minutos));

            RecurringJob.AddOrUpdate("JobFacturacion", () => JobFacturacion(), Cron.Daily(horaSet, minutosSet), queue:"default");
        }
        private void SetJobGenerarHojasDeRutaDelDia()
        {
            string hora = ValoresDeContexto.ObtenerValorDeConfiguracion("HORA_HOJAS_DE_RUTA");
            // The default of 8 is used as is, while a configured hour gets 3 added, so a setting
            // of 5 gives 8:00. Hours above 20 wrap past midnight, so a setting of 22 gives
            // 1:00.
            int horaSet = (string.IsNullOrEmpty(hora) ? 8 : (Convert.ToInt32(hora) + 3) % 24);
            // Only the hour is given, so the job fires at minute 0 of that hour.
            RecurringJob.AddOrUpdate("JobGenerarHojasDeRutaDelDia", () => JobGenerarHojasDeRutaDelDia(), Cron.Daily(horaSet), queue: "default");
        }

        #region Envio de Emails

        /// <summary>
        /// Hangfire calls this static method directly. A run that finds the flag already set
        /// throws, which Hangfire records as a failed job, and it does not send the emails.
        /// </summary>
        public static void EnviarEmailsPendientes()
        {
            if (envioDeEmailsEjecutando)
            {
                throw new Exception("Proceso ya ejecutado");
            }
            // The flag is set outside the try block. A throw from the check above therefore never
            // reaches the finally, and the run in progress keeps its flag.
            envioDeEmailsEjecutando = true;

            try
            {
                EmailStaticJob.IniciarEnviosDeMails();
            }
            finally
            {
                envioDeEmailsEjecutando = false;
            }
        }
        #endregion

        #region Generar Hojas de Ruta del Dia
        public static void JobGenerarHojasDeRutaDelDia()
        {
            // The sender is resolved before the try block so that the catch block can use it. A
            // failure in this resolve is not reported by email.
            var emailSender = Bootstrapper._UnityConteiner.Resolve<IRepository_EmailSender>();
            try
            {
                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Informacion, "JobGenerarHojasDeRutaDelDia INICIO", "El proceso ha iniciado");

                var repository__ = Bootstrapper._UnityConteiner.Resolve<IRepository_HojasDeRuta>();
                // Route sheets are generated for today's date with the time cut off.
                repository__.GenerarHojasDeRuta(Misc.DateNow().Date);

                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Informacion, "JobGenerarHojasDeRutaDelDia FINALIZADO", "Ha finalizado exitosamente");
            }
            catch (Exception ex)
            {
                // The error email carries the message and stack trace. The rethrow lets Hangfire
                // mark the job as failed.
                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Error, "JobGenerarHojasDeRutaDelDia ERROR", ex.Message + "." + ex.StackTrace);
                throw ex;
            }
        }
        #endregion

        #region Imputacion de Abonos
        public static void JobImputacionDeAbonosProcesosDeFacturacion()
        {
            var imputacionesRepository = Bootstrapper._UnityConteiner.Resolve<IRepository_Transacciones>();
            var emailSender = Bootstrapper._UnityConteiner.Resolve<IRepository_EmailSender>();
            try
            {
                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Informacion, "JobImputacionDeAbonosProcesosDeFacturacion INICIO", "El proceso ha iniciado");
                
                // A synthetic session with user id 0 and the name SISTEMA_JOBS stands in for a
                // logged-in user, because the repository call requires a session.
                CurrentSession_DTO session = new CurrentSession_DTO()
                {
                    User = new User_DTO()
                    {
                        userName = "SISTEMA_JOBS",
                        nombreApellido = "SISTEMA_JOBS",
                        usuario_id = 0,
                    }
                };
                // Runs the daily process for today's date with the fixed argument 999 and no
                // optional filters.
                imputacionesRepository.EjecutarProcesoDiario(Misc.DateNow().Date, 999, null, null, null, session);

                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Informacion, "JobImputacionDeAbonosProcesosDeFacturacion FINALIZADO", "Ha finalizado exitosamente");
            }
            catch (Exception ex)
            {
                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Error, "JobImputacionDeAbonosProcesosDeFacturacion ERROR", ex.Message + "." + ex.StackTrace);
                throw ex;
            }
        }
        #endregion

        #region Generar Facturaciones
        public static void JobFacturacion()
        {
            var repository = Bootstrapper._UnityConteiner.Resolve<IRepository_ProcesoDeFacturacion>();
            var emailSender = Bootstrapper._UnityConteiner.Resolve<IRepository_EmailSender>();
            try
            {
                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Informacion, "JobFacturacion INICIO", "El proceso ha iniciado");

                var session = new CurrentSession_DTO()
                {
                    User = new User_DTO()
                    {
                        userName = "SISTEMA_JOBS",
                        nombreApellido = "SISTEMA_JOBS",
                        usuario_id = 0,
                    }
                };
                // Today's date is passed as both dates, so each run covers one day.
                repository.IniciarProcesoDeFacturacion(Misc.DateNow().Date, Misc.DateNow().Date, session);

                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Informacion, "JobFacturacion FINALIZADO", "Ha finalizado exitosamente");
            }
            catch (Exception ex)
            {
                emailSender.EnviarEmailNotificacionDeSistema(TiposDeLogs.Error, "JobFacturacion ERROR", ex.Message + "." + ex.StackTrace);
                throw ex;
            }
        }
        #endregion
        
        #region Captura de Saldos de clientes
        public static void JobCapturaDeSaldosDeClientes()
        {
            // Same guard as the email job: a second concurrent capture in this process fails
            // instead of running alongside the first.
            if (capturandoSaldos)
            {
                throw new Exception("Proceso ya ejecutado");
            }
            capturandoSaldos = true;

            try
            {
                SaldosDeClientesStaticJob.CapturarSaldosActuales();
            }
            catch (Exception ex)
            {
                // There is no notification here. The exception is simply rethrown to Hangfire, and
                // the finally still clears the flag.
                throw ex;
            }
            finally
            {
                capturandoSaldos = false;
            }
        }
        #endregion

        #endregion
    }
}
