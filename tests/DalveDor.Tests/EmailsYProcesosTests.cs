using System.Linq;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Jobs;
using DalveDor.BackEnd.DataRepository.MongoDb.Repositories;
using DalveDor.Common.Entities.MongoEntities;
using DalveDor.FrontEnd.WebUI.App_Start;
using Dapper;
using Xunit;

namespace DalveDor.Tests
{
    public class EmailsYProcesosTests
    {
        private readonly Sitio sitio = new Sitio();

        private static void Configurar(string clave, string valor)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
                conexion.Execute("INSERT INTO Configuraciones (\"key\", \"value\") VALUES (@clave, @valor)", new { clave, valor });
        }

        [Fact]
        public void J4_NotificaInicioYFin_YJ1LosEnvia_UnFalloQuedaConSuError()
        {
            Configurar("EMAIL_NOTIFICACIONES_SISTEMA", "sistemas@localhost");
            Configurar("EMAIL_PROVEEDOR", "SMTP");
            Configurar("SMTP_SERVIDOR", "127.0.0.1");
            Configurar("SMTP_PUERTO", "1");
            Startup.JobGenerarHojasDeRutaDelDia();

            var repEmails = new RepositoryEmails();
            var pendientes = repEmails.ObtenerPorEstado(EstadoDeEmail.EstadoPendiente);
            Assert.Equal(new[] { "[Informacion] JobGenerarHojasDeRutaDelDia INICIO", "[Informacion] JobGenerarHojasDeRutaDelDia FINALIZADO" },
                         pendientes.Select(e => e.Asunto).OrderBy(a => a.Length));

            EmailStaticJob.IniciarEnviosDeMails();
            var conError = repEmails.ObtenerPorEstado(EstadoDeEmail.EnviadoConError);
            Assert.Equal(2, conError.Count);
            Assert.False(string.IsNullOrEmpty(conError[0].MensajeError));
        }
    }
}
