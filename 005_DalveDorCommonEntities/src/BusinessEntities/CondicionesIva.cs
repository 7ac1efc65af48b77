/*
 * Customer VAT conditions numbered 1 to 4; no member has 0, the default of an unset field.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum CondicionesIva
    {
        ResponsableInscripto = 1,
        ConsumidorFinal = 2,
        Monotributista = 3,
        SujetoExento = 4
    }
}
