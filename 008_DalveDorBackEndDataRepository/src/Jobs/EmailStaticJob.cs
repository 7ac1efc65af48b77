using DalveDor.BackEnd.DataRepository.Email;

namespace DalveDor.BackEnd.DataRepository.Jobs
{
    public static class EmailStaticJob
    {
        /// <summary>
        /// Sends every pending e-mail of the queue (invoices, vouchers, system notifications).
        /// </summary>
        public static void IniciarEnviosDeMails()
        {
            new Repository_EmailSender().EnviarEmailsPendientes();
        }
    }
}
