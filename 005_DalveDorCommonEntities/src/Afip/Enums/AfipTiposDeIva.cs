/*
 * VAT kinds numbered 0 to 9 without gaps; NoCorresponde = 0 is what an unassigned field of this
 * type reads as.
 */
namespace DalveDor.Common.Entities.Afip.Enums
{
    public enum AfipTiposDeIva
    {
        NoCorresponde = 0,
        NoGravado = 1,
        Exento = 2,
        _0 = 3,
        _10_5 = 4,
        _21 = 5,
        _27 = 6,
        Gravado = 7,
        _5 = 8,
        _2_5 = 9
    }
}
