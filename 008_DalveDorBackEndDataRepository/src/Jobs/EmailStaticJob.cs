using System;

namespace DalveDor.BackEnd.DataRepository.Jobs
{
    public static class EmailStaticJob
    {
        public static void IniciarEnviosDeMails()
        {
            throw new NotImplementedException();
        }
    }
}
