using System;

namespace DalveDor.BackEnd.DataRepository.Jobs
{
    public static class SaldosDeClientesStaticJob
    {
        public static void CapturarSaldosActuales()
        {
            throw new NotImplementedException();
        }
    }
}
