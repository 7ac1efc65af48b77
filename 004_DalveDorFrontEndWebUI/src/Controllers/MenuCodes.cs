/*
 * Declares a fixed set of string codes as public constants, grouped under comment headings by
 * area, and lets two subclasses expose the same codes under other type names. Each value is a
 * compile-time constant, so no instance, setup or call order is needed before use. Most values
 * repeat their constant name exactly, but several are shortened or differ, so code that compares
 * raw strings must use the value, not the member name. VistasNavegacion adds one alias on top of
 * the inherited set.
 */
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Security;
using DalveDor.Common.Entities;
using DalveDor.Common.Utilities;
using DalveDor.FrontEnd.WebCore;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Holds only const fields, and C# makes each of them implicitly static, so they are read
    /// through a type name such as MenuCodes.HOME and never through an instance. Being const, each
    /// value is copied into every expression that uses it at compile time, so changing a value here
    /// only takes effect in assemblies that are rebuilt against it.
    /// </summary>
    public class MenuCodes
    {
        /// <summary>
        /// Because these are const strings, they can also serve as switch case labels or attribute
        /// arguments, which a static readonly field could not.
        /// </summary>
        public const string HOME = "HOME";
        //CLIENTES
        public const string CLIENTES = "CLIENTES";
        /// <summary>
        /// Names in a section share its heading as a prefix, and here the value matches the name
        /// character for character, so CLIENTES_BUSCAR yields "CLIENTES_BUSCAR".
        /// </summary>
        public const string CLIENTES_BUSCAR = "CLIENTES_BUSCAR";
        public const string CLIENTES_NUEVO = "CLIENTES_NUEVO";
        public const string CLIENTES_PRINCIPAL = "CLIENTES_PRINCIPAL";
        public const string CLIENTES_DOMICILIO = "CLIENTES_DOMICILIO";
        public const string CLIENTES_REPARTO = "CLIENTES_REPARTO";
        public const string CLIENTES_FACTURACION = "CLIENTES_FACTURACION";
        public const string CLIENTES_CONTACTOS = "CLIENTES_CONTACTOS";
        public const string CLIENTES_COMODATOS = "CLIENTES_COMODATOS";
        public const string CLIENTES_ABONOS = "CLIENTES_ABONOS";
        public const string CLIENTES_DETALLES = "CLIENTES_DETALLES";
        public const string CLIENTES_PRECIOS = "CLIENTES_PRECIOS";

        //CLIENTES MODIFICAR
        public const string CLIENTES_PRECIOS_M = "CLIENTES_PRECIOS_M";
        /// <summary>
        /// The modify codes use shortened forms such as PRINC, FACT, CONT and COM, and these short
        /// forms appear in both the name and the value.
        /// </summary>
        public const string CLIENTES_PRINC_M = "CLIENTES_PRINC_M";
        public const string CLIENTES_DOMICILIO_M = "CLIENTES_DOMICILIO_M";
        public const string CLIENTES_FACT_M = "CLIENTES_FACT_M";
        public const string CLIENTES_CONT_M = "CLIENTES_CONT_M";
        public const string CLIENTES_COM_M = "CLIENTES_COM_M";
        public const string CLIENTES_REPARTO_M = "CLIENTES_REPARTO_M";
        public const string CLIENTES_ABONOS_M = "CLIENTES_ABONOS_M";
        public const string CLIENTES_AB_DISPON = "CLIENTES_AB_DISPON";
        public const string AJUSTECUENTA_CREAR = "AJUSTECUENTA_CREAR";
        public const string AJUSTECUENTA_VER = "AJUSTECUENTA_VER";
        public const string CLIENTES_FAC_VEN = "CLIENTES_FAC_VEN";
        public const string CLIENTES_FAC_ART = "CLIENTES_FAC_ART";
        public const string CLIENTES_FAC_AJU = "CLIENTES_FAC_AJU";
        public const string CLIENTES_AB_DI = "CLIENTES_AB_DI";

        //ATENCIÓN AL CLIENTE
        public const string ATENCION_CLIENTE = "ATENCION_CLIENTE";
        public const string ATENCION_INCIDENTE = "ATENCION_INCIDENTE";

        //ARTICULOS
        public const string ARTICULOS = "ARTICULOS";
        public const string ARTICULOS_BUSCAR = "ARTICULOS_BUSCAR";
        public const string ARTICULOS_NUEVO = "ARTICULOS_NUEVO";
        public const string ARTICULOS_EDITAR = "ARTICULOS_EDITAR";

        //BACKOFFICE
        public const string BACKOFFICE = "BACKOFFICE";
        /// <summary>
        /// These street codes sit under the first BACKOFFICE heading; a second BACKOFFICE heading
        /// further down holds the BACKOFFICE_ prefixed codes, and the headings themselves have no
        /// effect on the values.
        /// </summary>
        public const string CALLES_BUSCAR = "CALLES_BUSCAR";
        public const string CALLES_NUEVO = "CALLES_NUEVO";
        public const string CALLES_EDITAR = "CALLES_EDITAR";

        //REPARTOS
        public const string REPARTOS = "REPARTOS";
        public const string REPARTOS_MAP_CLI = "REPARTOS_MAP_CLI";
        public const string REPARTOS_ORDEN = "REPARTOS_ORDEN";
        public const string REPARTOS_CAMBIOS = "REPARTOS_CAMBIOS";
        public const string REPARTO_HOJA_RUTA = "REPARTO_HOJA_RUTA";
        public const string REPARTOS_HDR = "REPARTOS_HDR";
        public const string REPARTOS_PLANIF = "REPARTOS_PLANIF";

        //BACKOFFICE
        public const string BACKOFFICE_SATELITES = "BACKOFFICE_SATELITES";
        public const string BACKOFFICE_SAT_NUE = "BACKOFFICE_SAT_NUE";
        public const string BACKOFFICE_SAT_EDIT = "BACKOFFICE_SAT_EDIT";
        public const string BACKOFFICE_BARRIOS = "BACKOFFICE_BARRIOS";
        public const string BACKOFFICE_BARR_NUE = "BACKOFFICE_BARR_NUE";
        public const string BACKOFFICE_BARR_EDI = "BACKOFFICE_BARR_EDI";

        //DISPENSERS
        public const string DISPENSERS = "DISPENSERS";
        public const string DISPENSERS_CREATE = "DISPENSERS_CREATE";
        public const string DISPENSERS_BUSCAR = "DISPENSERS_BUSCAR";
        public const string DISPENSERS_EDIT = "DISPENSERS_EDIT";
        public const string DISPENSERS_ELIMINAR = "DISPENSERS_ELIMINAR";

        //VENTAS ENTREGAS
        public const string VENTAS_BUSCAR = "VENTAS_BUSCAR";        
        public const string VENTASENTREGAS = "VENTASENTREGAS";
        public const string VENTAS_NUEVO = "VENTAS_NUEVO";
        //MOVIMIENTOS
        public const string MOVIMIENTOS_CONSUMOS = "MOVIMIENTOS_CONSUMOS";
        //FACTURACION
        public const string FACTURACION = "FACTURACION";
        public const string FACTURACION_PROCESOS = "FACTURACION_PROCESOS";
        /// <summary>
        /// The value differs from the name: FACTURACION_EJECUTARPROC yields "FACTURACION_EJEPROC",
        /// so matching against the string "FACTURACION_EJECUTARPROC" finds nothing.
        /// </summary>
        public const string FACTURACION_EJECUTARPROC = "FACTURACION_EJEPROC";
        public const string FACTURACION_NDC = "FACTURACION_NDC";
        public const string FACTURACION_CNDC = "FACTURACION_CNDC";

        //DEVOLUCIONES
        public const string DEVOLUCIONES = "DEVOLUCIONES";
        public const string DEVOLUCIONES_CREATE = "DEVOLUCIONES_CREATE";
        public const string DEVOLUCIONES_BUSCAR = "DEVOLUCIONES_BUSCAR";
        //CTRL DE PLAYA
        public const string CTRLDEPLAYA = "CTRLDEPLAYA";
        public const string CTRLDEPLAYA_BUSCAR = "CTRLDEPLAYA_BUSCAR";
        public const string CTRLDEPLAYA_CREATE = "CTRLDEPLAYA_CREATE";
        public const string CTRLDEPLAYA_EDIT = "CTRLDEPLAYA_EDIT";
        public const string CTRLDEPLAYA_CONF = "CTRLDEPLAYA_CONF";
        //PEDIDOS
        public const string PEDIDOS = "PEDIDOS";
        public const string PEDIDOS_CREATE = "PEDIDOS_CREATE";
        public const string PEDIDOS_EDIT = "PEDIDOS_EDIT";

        //SEGURIDAD
        public const string SECURITY = "SECURITY";
        public const string OPCIONES_X_ROLES = "OPCIONES_X_ROLES";
        //USUARIOS
        public const string USUARIOS = "USUARIOS";
        public const string USUARIO_CREATE = "USUARIO_CREATE";
        public const string USUARIOS_BUSCAR = "USUARIOS_BUSCAR";
        public const string USUARIO_EDIT = "USUARIO_EDIT";        
        public const string USUARIO_DELETE = "USUARIO_DELETE";
        //FACTURAS
        public const string FACTURACION_FACS = "FACTURACION_FACS";
        //GASTOS
        public const string REPARTO_GASTOS = "REPARTO_GASTOS";
        public const string REPARTO_GASTOCREATE = "REPARTO_GASTOCREATE";
        public const string REPARTO_GASTOEDIT = "REPARTO_GASTOEDIT";
        //CHEQUES
        public const string CHEQUES_DEPOSITOS = "CHEQUES_DEPOSITOS";
        public const string CHEQUES_CREATE = "CHEQUES_CREATE";
        //DEPOSITOS
        public const string DEPOSITOS_CREATE = "DEPOSITOS_CREATE";

        //CONSULTAS CLIENTE
        public const string CLI_FACTURAS = "CLI_FACTURAS";
        public const string CLI_RESUCTA = "CLI_RESUCTA";
        public const string CLI_ULTVIS = "CLI_ULTVIS";
        public const string CLI_CTAWEB = "CLI_CTAWEB";
        public const string CLI_MODDATOS = "CLI_MODDATOS";
        public const string CLI_REMITOS = "CLI_REMITOS";

        //STOCK CLIENTE
        public const string CLI_STOCK = "CLI_STOCK";
        public const string CLI_STOCK_CONF = "CLI_STOCK_CONF";

        //REPORTES
        public const string REPORTES_INDEX =  "REPORTES";
        /// <summary>
        /// Here and in the next constant the value uses the short REP_ prefix, for example
        /// "REP_CAJADIARIA", while the other report codes keep the full REPORTES_ prefix in their
        /// values.
        /// </summary>
        public const string REPORTES_CAJADIARIA = "REP_CAJADIARIA";
        public const string REPORTES_MAN_DISPEN = "REP_MAN_DISPEN";
        public const string REPORTES_EMAILS = "REPORTES_EMAILS";
        public const string REPORTES_ESTADO_CC = "REPORTES_ESTADO_CC";
        public const string REPORTES_COMISIONES = "REPORTES_COMISIONES";
        public const string REPORTES_LIQUIDA = "REPORTES_LIQUIDA";
        public const string REPORTES_VC_REP = "REPORTES_VC_REP";
        public const string REPORTES_ANT_DEU = "REPORTES_ANT_DEU";

        //MOVILES
        public const string MOVILES = "MOVILES";
        /// <summary>
        /// The value drops the section prefix: MOVILES_UBICACION yields "UBICACION", not
        /// "MOVILES_UBICACION".
        /// </summary>
        public const string MOVILES_UBICACION = "UBICACION";

        //PDFs
        public const string GENERAR_PDFS = "GENERAR_PDFS";
        public const string OBT_PLAN_CARG = "OBT_PLAN_CARG";
        public const string GENERAR_PLAN_CARG = "GENERAR_PLAN_CARG";
        //IMPORTAR COBRANZA
        public const string FAC_IMPORTAR_COB = "FAC_IMPORTAR_COB";

        //COMPROBANTES FISICOS
        public const string COMP_FISICOS = "COMP_FISICOS";
        //TALLER
        public const string TALLER = "SER_TEC_TALLER";
        //SERVICIO TECNICO
        public const string SER_TEC_ORDENES = "SER_TEC_ORDENES";
        /// <summary>
        /// The value is the literal "SER_TEC_ORDENES", the same string held by SER_TEC_ORDENES
        /// above, so any comparison by value treats the two as equal.
        /// </summary>
        public const string SER_TEC_COSTOS = "SER_TEC_ORDENES";
        public const string SER_TEC_BUSC_MAN = "SER_TEC_ORDENES";
        //CIUDADES
        public const string BACK_OFF_CIUDADES = "BACK_OFF_CIUDADES";
        //VEHICULOS
        public const string BACK_OFF_VEHICULOS = "BACK_OFF_VEHICULOS";
        //REPARTOS HOJA DE RUTA
        public const string ASIGNAR_REP_HDR = "ASIGNAR_REP_HDR";
        //BACK OFFICE REPARTOS
        public const string BACK_OFF_REPARTOS = "BACK_OFF_REPARTOS";

        //CAMBIO DE ESTADO;
        public const string CLI_CAMBIO_DE_ESTADO = "CLI_CAMBIO_DE_ESTADO";

        //BAJA DE CLIENTES
        public const string BAJA_CLIENTES = "BAJA_CLIENTES";
        /// <summary>
        /// This line and the next two sit under the client-removal heading, but neither their names
        /// nor their values carry that heading's prefix.
        /// </summary>
        public const string DESCARGABLES = "DESCARGABLES";
        public const string CONFIGURACIONES = "CONFIGURACIONES";
        public const string CENTROS_FACT = "CENTROS_FACT";

        //COMPROBANTES FISICOS PAPELIZOS
        public const string COMP_FIS_PAP = "COMP_FIS_PAP";

        //EDITAR PRECIOS VENTAS
        public const string VENT_EDIT_PREC = "VENT_EDIT_PREC";

        //MENSAJES COMPACT
        public const string MENSAJES_COMPR = "MENSAJES_COMPR";        
        public const string MENSAJES_COM_ED = "MENSAJES_COM_ED";

        //LISTAS PRECIOS
        public const string LISTAS_PRECIOS = "LISTAS_PRECIOS";
        public const string LISTAS_PRE_ALTA = "LISTAS_PRE_ALTA";
        public const string LISTAS_PRE_EDIT = "LISTAS_PRE_EDIT";
        //CLIENTES WEB
        public const string CLI_HOME = "CLI_HOME";
        /// <summary>
        /// The CLI_ prefix is also used by the client query and client stock sections above; the
        /// values differ only in their suffixes, for example "CLI_CUENTA" against "CLI_RESUCTA".
        /// </summary>
        public const string CLI_CUENTA = "CLI_CUENTA";
        public const string CLI_VISITAS = "CLI_VISITAS";
        public const string CLI_ACCESO_WEB = "CLI_ACCESO_WEB";
        public const string CLI_GESTIONES = "CLI_GESTIONES";
        public const string CLI_DESCARGABLES = "CLI_DESCARGABLES";
    }

    /// <summary>
    /// Adds no members of its own, so every inherited constant is reachable through this name as
    /// well, and OpcionesDeMenu.HOME is the same "HOME" as MenuCodes.HOME.
    /// </summary>
    public class OpcionesDeMenu : MenuCodes { }

    /// <summary>
    /// Inherits every constant from MenuCodes and adds one more name. Because constants are looked
    /// up through the type chain, VistasNavegacion.CLIENTES also resolves to "CLIENTES".
    /// </summary>
    public class VistasNavegacion : MenuCodes
    {
        /// <summary>
        /// Refers to the inherited REPORTES_INDEX without qualification, so the value is
        /// "REPORTES". MenuCodes declares no member named REPORTES, so this adds a new name and
        /// hides nothing.
        /// </summary>
        public const string REPORTES = REPORTES_INDEX;
    }
}
