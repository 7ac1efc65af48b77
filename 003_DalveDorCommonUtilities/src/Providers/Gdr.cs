/*
 * Reads a named column from a DataRow and converts it to a string, int, DateTime, bool or decimal,
 * with nullable variants that map DBNull to null. Most converters go through Get, which rethrows a
 * lookup failure with the column name. Every converter catches its own failure and returns the
 * caller's fallback if one was given; otherwise it throws a new exception naming the column and
 * its text value. ToDec alone parses decimal text by hand instead of relying only on Convert.
 */
using System;
using System.Linq;
using System.Data;

namespace DalveDor.Common.Utilities.Providers
{
    public class Gdr
    {
	    public static object Get(DataRow row, string campo)
	    {
		    try
		    {
			    return row[campo];
		    }
		    catch (Exception ex)
		    {
			    throw new Exception("El campo '" + campo + "' no pudo ser extraido del datarow (" + ex.Message + ")");
		    }
	    }

	    /// <summary>
	    /// Convert.ToString turns DBNull into an empty string, so a null column yields "" rather
	    /// than the fallback.
	    /// </summary>
	    public static string ToStrg(DataRow row, string campo, string siError = null)
	    {
		    try
		    {
			    return Convert.ToString(row[campo]);
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError;
			    throw new Exception(string.Format("No es posible obtener el string del campo: '{0}'. ", campo));
		    }
	    }
	    /// <summary>
	    /// The non-nullable converters treat DBNull as a failure, because Convert rejects it, so
	    /// passing siError is how a null column gets a default.
	    /// </summary>
	    public static int ToInt(DataRow row, string campo, int? siError = null)
	    {
		    try
		    {
			    return Convert.ToInt32(Get(row, campo));
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError.Value;
			    throw new Exception(string.Format("No es posible convertir a entero el valor:'{0}' del campo: '{1}'. ", ToStrg(row, campo), campo));
		    }
	    }

	    public static int? ToIntN(DataRow row, string campo, int? siError = null)
	    {
		    try
		    {
			    object val = Get(row, campo);
			    return val != DBNull.Value ? Convert.ToInt32(val) : (int?)null;
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError.Value;
			    throw new Exception(string.Format("No es posible convertir a entero nuleable el valor:'{0}' del campo: '{1}'. ", ToStrg(row, campo), campo));
		    }
	    }
	    public static DateTime ToDate(DataRow row, string campo, DateTime? siError = null)
	    {
		    try
		    {
			    return Convert.ToDateTime(Get(row, campo));
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError.Value;
			    throw new Exception(string.Format("No es posible convertir a DateTime el valor:'{0}' del campo: '{1}'. ", ToStrg(row, campo), campo));
		    }
	    }

	    public static DateTime? ToDateN(DataRow row, string campo, DateTime? siError = null)
	    {
		    try
		    {
			    object val = Get(row, campo);
			    // Besides DBNull, the text "NULL" in any letter case and blank or whitespace-only
			    // text also become null instead of failing to parse.
			    return val != DBNull.Value && val.ToString().ToUpper() != "NULL" && val.ToString().Trim() != "" ? Convert.ToDateTime(val) : (DateTime?)null;
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError.Value;
			    throw new Exception(string.Format("No es posible convertir a DateTime nuleable el valor:'{0}' del campo: '{1}'. ", ToStrg(row, campo), campo));
		    }
	    }
	    public static bool? ToBoolN(DataRow row, string campo, bool? siError = null)
	    {
		    try
		    {

			    object val = Get(row, campo);
			    return val != DBNull.Value ? Convert.ToBoolean(val) : (bool?)null;
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError.Value;
			    throw new Exception(string.Format("No es posible convertir a Bool nuleable el valor:'{0}' del campo: '{1}'. ", ToStrg(row, campo), campo));
		    }
	    }
	    public static bool ToBool(DataRow row, string campo, bool? siError = null)
	    {
		    try
		    {
			    // Strings must read True or False in any letter case, while numeric values convert
			    // as true when non-zero.
			    return Convert.ToBoolean(Get(row, campo));
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError.Value;
			    throw new Exception(string.Format("No es posible convertir a Bool el valor:'{0}' del campo: '{1}'. ", ToStrg(row, campo), campo));
		    }
	    }

	    public static decimal ToDec(DataRow row, string campo, decimal? siError = null)
	    {
		    try
		    {
			    // DBNull's text contains no separator, so it reaches Convert.ToDecimal, which
			    // throws and leads to siError or the exception.
			    object val = Get(row, campo);

			    // Text with a separator is split by hand: the integer part is whatever comes
			    // before the first ',' (or '.' if there is no comma), and the digits after it are
			    // divided by 10 to the power of their count. For example, "-3.75" gives integer -3
			    // and decimals 75/10^2 = 0.75, negated because the text starts with "-", for a
			    // result of -3.75. Likewise "12,3456" gives 12.3456, which is rounded to 12.35.
			    if (val.ToString().Contains(',') || val.ToString().Contains('.'))
			    {
				    char separador = val.ToString().Contains(',') ? ',' : '.';
				    decimal valorEntero = Convert.ToDecimal(val.ToString().Split(separador)[0]);
				    string decimales = val.ToString().Split(separador)[1];

				    decimal valorDecimal = Convert.ToDecimal(decimales) / Convert.ToDecimal(Math.Pow(10, decimales.Trim().Length));
				    if (val.ToString().Trim().StartsWith("-"))
					    valorDecimal = -valorDecimal;
				    return Math.Round((valorEntero + valorDecimal), 2);
			    }
			    else
				    return Convert.ToDecimal(val);
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError.Value;
			    throw new Exception(string.Format("No es posible convertir a Decimal el valor:'{0}' del campo: '{1}'. ", ToStrg(row, campo), campo));
		    }
	    }

	    public static decimal? ToDecN(DataRow row, string campo, decimal? siError = null)
	    {
		    try
		    {
			    object val = Get(row, campo);
			    // Unlike ToDec, this version converts the value directly, so text is parsed by
			    // Convert.ToDecimal under the current culture and is not rounded.
			    return val != DBNull.Value ? Convert.ToDecimal(val) : (decimal?)null;
		    }
		    catch (Exception)
		    {
			    if (siError != null)
				    return siError.Value;
			    throw new Exception(string.Format("No es posible convertir a Decimal nuleable el valor:'{0}' del campo: '{1}'. ", ToStrg(row, campo), campo));
		    }
	    }

    }
}
