/*
 * System roles coded 10 to 220, mostly in steps of ten, plus Cliente at 500. The gaps are unused,
 * and declaration order differs from numeric order.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum RolesDelSistema
    {
        SuperAdmin = 10,
        Director = 20,
        Repartidor = 70,       
        Cobrador = 90,
        ControlDePlaya = 100,
        Tecnico = 110,
        ResponsableDeIncidentes = 120,
        JefeDeAdministración = 130,
        AtencionAlCliente = 140,
        ResponsableDeLiquidaciones = 150,
        SupervisorDeReparto = 160,
        JefeDeServicioTecnico = 170,
        Vendedor = 180,
        Contador = 200,
        /// <summary>
        /// Cliente = 500 sits between 200 and 210 in source but is the highest value, so sorting by
        /// value puts it last.
        /// </summary>
        Cliente = 500,
        ResponsableDeRelevamientosEnClt = 210,
        Telefonista=220
    }
}
