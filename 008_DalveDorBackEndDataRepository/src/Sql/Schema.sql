-- Schema of the program's one SQLite database. Tables are named as the code names them; each VIEW_X
-- carries the property names of the DTO or entity that reads it.

-- Security: users, roles, sessions and the menu
CREATE TABLE Usuarios (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nombreApellido TEXT,
    userName TEXT NOT NULL UNIQUE,
    password TEXT,
    email TEXT,
    telefono TEXT,
    dni TEXT,
    activo BIT NOT NULL DEFAULT 1,
    cliente_id INTEGER NULL
);

CREATE TABLE Roles (
    id INTEGER PRIMARY KEY,
    nombreRol TEXT NOT NULL,
    descripcion TEXT,
    activo BIT NOT NULL DEFAULT 1
);

CREATE TABLE RolesXUsuarios (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    usuario_id INTEGER NOT NULL REFERENCES Usuarios(id),
    rol_id INTEGER NOT NULL REFERENCES Roles(id),
    UNIQUE (usuario_id, rol_id)
);

CREATE TABLE GruposXUsuarios (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    usuario_id INTEGER NOT NULL REFERENCES Usuarios(id),
    grupo_ids INTEGER NOT NULL
);

CREATE TABLE Sesiones (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    usuario_id INTEGER NOT NULL REFERENCES Usuarios(id),
    tokenValido TEXT NOT NULL,
    inicioToken DATETIME NOT NULL,
    vencimientoToken DATETIME NOT NULL,
    activo BIT NOT NULL DEFAULT 1,
    ultimaConsulta DATETIME NULL
);

CREATE TABLE OpcionesMenu (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nivel INTEGER NOT NULL,
    displayText TEXT,
    codigoOpcion TEXT NOT NULL UNIQUE,
    href TEXT,
    iconoCss TEXT,
    parent_menu_codigo TEXT,
    orden INTEGER NOT NULL,
    visible BIT NOT NULL DEFAULT 1,
    modulo TEXT,
    funcionalidad TEXT,
    descripcion TEXT
);

CREATE TABLE OpcionesMenuXRol (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    opcion_id INTEGER NOT NULL REFERENCES OpcionesMenu(id),
    rol_id INTEGER NOT NULL REFERENCES Roles(id)
);

CREATE VIEW VIEW_OpcionesMenuXRol AS
SELECT oxr.id, oxr.opcion_id, o.nivel, o.displayText, o.codigoOpcion, o.href, o.iconoCss,
       o.parent_menu_codigo, oxr.rol_id, o.orden, o.visible
FROM OpcionesMenuXRol oxr JOIN OpcionesMenu o ON o.id = oxr.opcion_id;

CREATE VIEW VIEW_Usuarios AS
SELECT id, userName, nombreApellido, email, telefono, dni, activo, cliente_id FROM Usuarios;

CREATE VIEW VIEW_UsuariosXRoles AS
SELECT rxu.usuario_id, rxu.rol_id, u.nombreApellido, r.nombreRol
FROM RolesXUsuarios rxu JOIN Usuarios u ON u.id = rxu.usuario_id JOIN Roles r ON r.id = rxu.rol_id
WHERE u.activo = 1;

CREATE VIEW VIEW_SesionesActivas AS
SELECT id, usuario_id, tokenValido, inicioToken, vencimientoToken
FROM Sesiones WHERE activo = 1;

CREATE VIEW VIEW_RolesXSesion AS
SELECT s.id AS sesion_id, r.nombreRol, r.descripcion AS descripcionRol, r.id AS rol_id, s.usuario_id
FROM Sesiones s JOIN RolesXUsuarios rxu ON rxu.usuario_id = s.usuario_id JOIN Roles r ON r.id = rxu.rol_id;

-- Satellite tables: lookup lists, each value identified by its table and valor_ids
CREATE TABLE TablasSatelites (
    id INTEGER PRIMARY KEY,
    nombreTabla TEXT NOT NULL
);

CREATE TABLE ValoresTablasSatelites (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    tablaSatelites_id INTEGER NOT NULL REFERENCES TablasSatelites(id),
    valor_ids INTEGER NOT NULL,
    valorTexto TEXT,
    codigoExterno INTEGER NULL,
    codigo TEXT,
    descripcion TEXT,
    UNIQUE (tablaSatelites_id, valor_ids)
);

-- Cities, streets, neighbourhoods, lookup-table values, vehicles, configuration key/values
CREATE TABLE Ciudades (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nombreCiudad TEXT NOT NULL,
    provincia_ids INTEGER NULL,
    codigoPostal TEXT NULL,
    codigoExterno INTEGER NULL
);

CREATE VIEW VIEW_Ciudades AS
SELECT c.id, c.provincia_ids, c.nombreCiudad, c.codigoExterno, p.valorTexto AS provincia
FROM Ciudades c LEFT JOIN ValoresTablasSatelites p ON p.tablaSatelites_id = 40 AND p.valor_ids = c.provincia_ids;

CREATE TABLE Vehiculos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nombreVehiculo TEXT NOT NULL,
    estadoVehiculo_ids INTEGER NULL,
    marcaVehiculo_ids INTEGER NULL,
    añoVehiculo INTEGER NULL,
    kilometrajeActual INTEGER NOT NULL DEFAULT 0,
    kilosDeCarga DECIMAL NOT NULL DEFAULT 0,
    activo BIT NOT NULL DEFAULT 1
);

CREATE VIEW VIEW_Vehiculos AS
SELECT v.id, v.nombreVehiculo, v.estadoVehiculo_ids, e.valorTexto AS estadoVehiculo, v.marcaVehiculo_ids, m.valorTexto AS marcaVehiculo,
       v.añoVehiculo, v.añoVehiculo AS anio, v.kilometrajeActual, v.kilosDeCarga, v.activo
FROM Vehiculos v
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 920 AND e.valor_ids = v.estadoVehiculo_ids
LEFT JOIN ValoresTablasSatelites m ON m.tablaSatelites_id = 910 AND m.valor_ids = v.marcaVehiculo_ids;

CREATE TABLE Configuraciones (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    "key" TEXT NOT NULL UNIQUE,
    "value" TEXT
);

CREATE TABLE Calles (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    codigoExterno INTEGER NULL,
    nombreCalle TEXT NOT NULL,
    ciudad_id INTEGER NULL REFERENCES Ciudades(id)
);

CREATE TABLE Barrios (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    codigoExterno INTEGER NULL,
    ciudad_id INTEGER NULL REFERENCES Ciudades(id),
    nombreBarrio TEXT NOT NULL
);

-- The province of a city is the value provincia_ids of satellite table 40 (Provincias)
CREATE VIEW VIEW_Calles AS
SELECT c.id, c.codigoExterno, c.nombreCalle, c.ciudad_id, ci.nombreCiudad, ci.provincia_ids, p.valorTexto AS nombreProvincia
FROM Calles c
LEFT JOIN Ciudades ci ON ci.id = c.ciudad_id
LEFT JOIN ValoresTablasSatelites p ON p.tablaSatelites_id = 40 AND p.valor_ids = ci.provincia_ids;

CREATE VIEW VIEW_BarriosBuscar AS
SELECT b.id, b.codigoExterno AS codigoExternoBarrio, b.nombreBarrio, ci.nombreCiudad, p.valorTexto AS nombreProvincia,
       b.ciudad_id, ci.provincia_ids
FROM Barrios b
LEFT JOIN Ciudades ci ON ci.id = b.ciudad_id
LEFT JOIN ValoresTablasSatelites p ON p.tablaSatelites_id = 40 AND p.valor_ids = ci.provincia_ids;

-- Billing centres, audit log
CREATE TABLE CentrosDeFacturacion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    razonSocial TEXT,
    nombreDeFantasia TEXT,
    fechaInicioActividades TEXT,
    domicilio TEXT,
    condicionIva TEXT,
    cuit TEXT,
    emailEmpresa TEXT,
    sitioWebEmpresa TEXT,
    telefonos TEXT,
    nombreArchivoCertificado TEXT,
    passwordCertificado TEXT,
    tipoFacturacion_ids INTEGER NOT NULL,
    puntoDeVenta TEXT,
    entorno TEXT,
    activo BIT NOT NULL DEFAULT 1,
    archivoLogo TEXT,
    ultimoFacturaA INTEGER NULL,
    ultimoFacturaB INTEGER NULL,
    ultimoFacturaC INTEGER NULL,
    ultimaNotaDeCreditoA INTEGER NULL,
    ultimaNotaDeCreditoB INTEGER NULL,
    ultimaNotaDeCreditoC INTEGER NULL,
    ultimaNotaDeDebitoA INTEGER NULL,
    ultimaNotaDeDebitoB INTEGER NULL,
    ultimaNotaDeDebitoC INTEGER NULL,
    currentSign TEXT,
    currentToken TEXT,
    tokenSignExpiration DATETIME NULL,
    codigoEmpresaRapipago INTEGER NOT NULL DEFAULT 0,
    codigoEmpresaPagoMisCuentas INTEGER NOT NULL DEFAULT 0,
    ingresosBrutos TEXT,
    facturarTipoA BIT NOT NULL DEFAULT 0,
    regimenAfiFacturapM BIT NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_CentrosDeFacturacion AS
SELECT c.id, c.razonSocial, c.nombreDeFantasia, c.fechaInicioActividades, c.domicilio, c.condicionIva, c.cuit,
       c.emailEmpresa, c.sitioWebEmpresa, c.telefonos, c.nombreArchivoCertificado, c.tipoFacturacion_ids,
       v.valorTexto AS tipoDeFacturacion, c.passwordCertificado, c.puntoDeVenta, c.entorno, c.activo, c.archivoLogo,
       c.ultimoFacturaA, c.ultimoFacturaB, c.ultimoFacturaC, c.ultimaNotaDeCreditoA, c.ultimaNotaDeCreditoB,
       c.ultimaNotaDeCreditoC, c.ultimaNotaDeDebitoA, c.ultimaNotaDeDebitoB, c.ultimaNotaDeDebitoC,
       c.codigoEmpresaRapipago, c.codigoEmpresaPagoMisCuentas, c.ingresosBrutos, c.facturarTipoA, c.regimenAfiFacturapM
FROM CentrosDeFacturacion c
LEFT JOIN ValoresTablasSatelites v ON v.tablaSatelites_id = 940 AND v.valor_ids = c.tipoFacturacion_ids;

CREATE TABLE Logs (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    fechaHora DATETIME NOT NULL,
    username TEXT,
    mensaje TEXT,
    tipoLog_ids INTEGER NOT NULL,
    funcionalidad TEXT,
    entidad TEXT,
    entidadId INTEGER NULL
);

-- tipoLog names the TiposDeLogs value (005 BusinessEntities/TiposDeLogs.cs)
CREATE VIEW VIEW_Logs AS
SELECT l.id, l.fechaHora, l.username, l.mensaje, l.tipoLog_ids, l.funcionalidad, l.entidad, l.entidadId,
       u.nombreApellido, u.id AS usuario_id,
       CASE l.tipoLog_ids WHEN 1 THEN 'Creación' WHEN 2 THEN 'Modificación' WHEN 3 THEN 'Eliminación'
                          WHEN 4 THEN 'Error' WHEN 5 THEN 'Denegación de acceso' WHEN 6 THEN 'Información' END AS tipoLog
FROM Logs l
LEFT JOIN Usuarios u ON u.userName = l.username;

-- Articles, stock movements and dispensers
-- VAT rates of the article and subscription forms; id = the AFIP code of the rate (005 Afip/Enums/AfipTiposDeIva)
CREATE TABLE TiposDeIva (
    id INTEGER PRIMARY KEY,
    tipoDeIva TEXT NOT NULL,
    porcentaje DECIMAL NOT NULL,
    factor DECIMAL NOT NULL
);

CREATE TABLE Articulos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    codigoInterno TEXT,
    rubro_ids INTEGER NOT NULL DEFAULT 0,
    nombreArticulo TEXT NOT NULL,
    unidad_ids INTEGER NOT NULL DEFAULT 0,
    medidaUnidad DECIMAL NOT NULL DEFAULT 0,
    cantidadXPack INTEGER NOT NULL DEFAULT 0,
    tipoEnvase_ids INTEGER NOT NULL DEFAULT 0,
    comisionFamilia DECIMAL NOT NULL DEFAULT 0,
    comisionEmpresa DECIMAL NOT NULL DEFAULT 0,
    tipoDeIva_consumidorFinal INTEGER NOT NULL DEFAULT 0,
    tipoDeIva_facturaA INTEGER NOT NULL DEFAULT 0,
    precioMaximo DECIMAL NOT NULL DEFAULT 0,
    precioMinimo DECIMAL NOT NULL DEFAULT 0,
    exportarAMovil BIT NOT NULL DEFAULT 0,
    eliminado BIT NOT NULL DEFAULT 0,
    controlableEnPlaya BIT NOT NULL DEFAULT 0,
    pesoKilos DECIMAL NOT NULL DEFAULT 0,
    rubroFiscal_ids INTEGER NOT NULL DEFAULT 0,
    tipoArticulo_ids INTEGER NOT NULL DEFAULT 0,
    marca_ids INTEGER NOT NULL DEFAULT 0,
    modelo TEXT,
    stockActual INTEGER NOT NULL DEFAULT 0,
    stockMinimo INTEGER NOT NULL DEFAULT 0,
    stockMaximo INTEGER NOT NULL DEFAULT 0,
    esFrecuente BIT NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_Articulos AS
SELECT a.id, a.codigoInterno, a.rubro_ids, a.nombreArticulo, a.unidad_ids, a.cantidadXPack, a.tipoEnvase_ids,
       a.comisionFamilia, a.comisionEmpresa, a.precioMaximo, a.precioMinimo, r.valorTexto AS rubroArticulo,
       e.valorTexto AS tipoEnvase, u.valorTexto AS unidadArticulo, a.medidaUnidad, a.exportarAMovil,
       ia.porcentaje AS porcIVAFacA, ia.factor AS factIVAFacA, ic.porcentaje AS porcIVAConsF, ic.factor AS factIVAConsF,
       a.controlableEnPlaya, a.eliminado, a.tipoDeIva_consumidorFinal, a.tipoDeIva_facturaA, a.pesoKilos, a.rubroFiscal_ids,
       a.tipoArticulo_ids, a.modelo, a.marca_ids, a.stockActual, a.stockMinimo, a.stockMaximo, rf.valorTexto AS rubroFiscal,
       t.valorTexto AS tipoArticulo, m.valorTexto AS marcaArticulo, a.esFrecuente
FROM Articulos a
LEFT JOIN ValoresTablasSatelites r ON r.tablaSatelites_id = 100 AND r.valor_ids = a.rubro_ids
LEFT JOIN ValoresTablasSatelites u ON u.tablaSatelites_id = 110 AND u.valor_ids = a.unidad_ids
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 120 AND e.valor_ids = a.tipoEnvase_ids
LEFT JOIN ValoresTablasSatelites rf ON rf.tablaSatelites_id = 800 AND rf.valor_ids = a.rubroFiscal_ids
LEFT JOIN ValoresTablasSatelites m ON m.tablaSatelites_id = 830 AND m.valor_ids = a.marca_ids
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 840 AND t.valor_ids = a.tipoArticulo_ids
LEFT JOIN TiposDeIva ia ON ia.id = a.tipoDeIva_facturaA
LEFT JOIN TiposDeIva ic ON ic.id = a.tipoDeIva_consumidorFinal;

-- The article pickers: articles not deleted, "code - name"
CREATE VIEW VIEW_ArticulosResumen AS
SELECT a.id, CASE WHEN IFNULL(a.codigoInterno, '') = '' THEN a.nombreArticulo ELSE a.codigoInterno || ' - ' || a.nombreArticulo END AS articulo
FROM Articulos a WHERE a.eliminado = 0;

-- stockActual: the article's stock after the movement
CREATE TABLE MovimientosDeStockDeArticulos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    cantidad INTEGER NOT NULL,
    costo DECIMAL NULL,
    fecha DATETIME NOT NULL,
    usuario_id INTEGER NULL,
    comentarios TEXT,
    proveedorId INTEGER NULL,
    stockActual INTEGER NOT NULL,
    motivoMovimiento_ids INTEGER NOT NULL,
    entidadRelacionada_ids INTEGER NULL,
    idEntidadRelacionada INTEGER NULL
);

CREATE VIEW VIEW_MovimientosDeStockDeArticulos AS
SELECT mv.id, mv.articulo_id, mv.cantidad, mv.costo, mv.fecha, mv.usuario_id, mv.comentarios, mv.proveedorId, mv.stockActual,
       mv.motivoMovimiento_ids, mv.entidadRelacionada_ids, mv.idEntidadRelacionada, a.codigoInterno, a.nombreArticulo,
       us.nombreApellido AS usuario, en.valorTexto AS entidadRelacionada, mo.valorTexto AS motivoMovimiento
FROM MovimientosDeStockDeArticulos mv
JOIN Articulos a ON a.id = mv.articulo_id
LEFT JOIN Usuarios us ON us.id = mv.usuario_id
LEFT JOIN ValoresTablasSatelites mo ON mo.tablaSatelites_id = 880 AND mo.valor_ids = mv.motivoMovimiento_ids
LEFT JOIN ValoresTablasSatelites en ON en.tablaSatelites_id = 890 AND en.valor_ids = mv.entidadRelacionada_ids;

-- codigoCarcaDispenser_ids: value of table 140; marcaDispenser: a brand typed in, shown when no code is chosen
CREATE TABLE Dispensers (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    numeroInterno TEXT NOT NULL,
    numeroSerie TEXT,
    tipoDispenser_ids INTEGER NOT NULL DEFAULT 0,
    codigoCarcaDispenser_ids INTEGER NOT NULL DEFAULT 0,
    marcaDispenser TEXT,
    tipoContratoActual_ids INTEGER NOT NULL DEFAULT 0,
    clienteActual_id INTEGER NULL,
    observaciones TEXT,
    estadoDispenserActual_ids INTEGER NOT NULL DEFAULT 0,
    eliminado BIT NOT NULL DEFAULT 0,
    abono_id INTEGER NULL,
    clienteLocacion_id INTEGER NULL,
    clienteFactura_id INTEGER NULL,
    ubicacionActual_ids INTEGER NOT NULL DEFAULT 0,
    condicionActual_ids INTEGER NOT NULL DEFAULT 0,
    fechaDeNuevo DATETIME NULL,
    fechaDeCompra DATETIME NULL,
    fechaUltimaReparacion DATETIME NULL,
    fechaUltimaRestauracion DATETIME NULL,
    fechaInstalacionCliente DATETIME NULL,
    fechaUltimaSanitización DATETIME NULL,
    mesesEntreSanitizaciones INTEGER NOT NULL DEFAULT 0,
    sanitizacionPorCliente BIT NOT NULL DEFAULT 0,
    diasEntreSanitizacionesPorCliente INTEGER NULL,
    fechaProximaSanitizacion DATETIME NULL,
    color_ids INTEGER NOT NULL DEFAULT 0,
    fechaUltimoCambioDeEstado DATETIME NULL
);

CREATE VIEW VIEW_Dispensers AS
SELECT d.id, d.numeroSerie, d.numeroInterno, d.tipoDispenser_ids, t.valorTexto AS tipoDispenser, d.codigoCarcaDispenser_ids AS codigoMarca,
       (SELECT c.nombreCliente FROM Clientes c WHERE c.id = d.clienteActual_id) AS nombreCliente, d.clienteActual_id, d.estadoDispenserActual_ids, es.valorTexto AS estadoDispenser,
       d.tipoContratoActual_ids, tc.valorTexto AS tipoContrato, d.abono_id, d.clienteLocacion_id, d.clienteFactura_id,
       IFNULL(m.valorTexto, d.marcaDispenser) AS marcaDispenser, ub.valorTexto AS ubicacionActual, d.ubicacionActual_ids,
       co.valorTexto AS condicionActual, d.condicionActual_ids, d.fechaDeNuevo, d.fechaDeCompra, d.fechaUltimaReparacion,
       d.fechaUltimaRestauracion, d.fechaInstalacionCliente, d.fechaUltimaSanitización, d.mesesEntreSanitizaciones,
       d.sanitizacionPorCliente, d.diasEntreSanitizacionesPorCliente, d.fechaProximaSanitizacion, cl.valorTexto AS color,
       d.color_ids, d.fechaUltimoCambioDeEstado, d.eliminado
FROM Dispensers d
LEFT JOIN ValoresTablasSatelites m ON m.tablaSatelites_id = 140 AND m.valor_ids = d.codigoCarcaDispenser_ids
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 150 AND t.valor_ids = d.tipoDispenser_ids
LEFT JOIN ValoresTablasSatelites tc ON tc.tablaSatelites_id = 160 AND tc.valor_ids = d.tipoContratoActual_ids
LEFT JOIN ValoresTablasSatelites es ON es.tablaSatelites_id = 170 AND es.valor_ids = d.estadoDispenserActual_ids
LEFT JOIN ValoresTablasSatelites ub ON ub.tablaSatelites_id = 560 AND ub.valor_ids = d.ubicacionActual_ids
LEFT JOIN ValoresTablasSatelites co ON co.tablaSatelites_id = 570 AND co.valor_ids = d.condicionActual_ids
LEFT JOIN ValoresTablasSatelites cl ON cl.tablaSatelites_id = 740 AND cl.valor_ids = d.color_ids;

-- Routes, handheld devices and their positions, paper voucher ranges
-- Devices: the last position is copied onto the device by InformarUbicacion; states are values of table 680
CREATE TABLE Moviles (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    descripcion TEXT NOT NULL,
    numeroTelefono TEXT NULL,
    codigoIdentificacionDeMovil TEXT NULL,
    activo BIT NOT NULL DEFAULT 1,
    ultimaUbicacionLatitud TEXT NULL,
    ultimaUbicacionLongitud TEXT NULL,
    ultimaUbicacionFechaHora DATETIME NULL,
    ultimaUbicacionEstado_ids INTEGER NULL,
    repartidor_id INTEGER NULL REFERENCES Usuarios(id)
);

CREATE VIEW VIEW_Moviles AS
SELECT m.id, m.descripcion, m.numeroTelefono, m.activo, m.ultimaUbicacionLatitud, m.ultimaUbicacionLongitud,
       m.ultimaUbicacionFechaHora, m.ultimaUbicacionEstado_ids, e.valorTexto AS estadoMovil, m.repartidor_id
FROM Moviles m
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 680 AND e.valor_ids = m.ultimaUbicacionEstado_ids;

-- Routes: a route is deactivated, not deleted (clients and route sheets keep its id)
CREATE TABLE Repartos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nombreReparto TEXT NOT NULL,
    codigoReparto TEXT NOT NULL,
    repartidor_id INTEGER NOT NULL REFERENCES Usuarios(id),
    movil_id INTEGER NULL REFERENCES Moviles(id),
    vehiculoPredeterminado_id INTEGER NULL REFERENCES Vehiculos(id),
    factorVentas DECIMAL NOT NULL DEFAULT 0,
    activo BIT NOT NULL DEFAULT 1
);

-- cantidadLunes..cantidadDomingo: the route's clients visited on each weekday (dia_ids 1 = Monday … 7 = Sunday)
CREATE VIEW VIEW_Repartos AS
SELECT r.id, r.repartidor_id, r.nombreReparto, u.nombreApellido, u.userName,
       IFNULL(k.lunes, 0) AS cantidadLunes, IFNULL(k.martes, 0) AS cantidadMartes, IFNULL(k.miercoles, 0) AS cantidadMiercoles, IFNULL(k.jueves, 0) AS cantidadJueves,
       IFNULL(k.viernes, 0) AS cantidadViernes, IFNULL(k.sabado, 0) AS cantidadSabado, IFNULL(k.domingo, 0) AS cantidadDomingo,
       r.codigoReparto, r.movil_id, r.vehiculoPredeterminado_id, v.nombreVehiculo, m.numeroTelefono, m.descripcion AS descripcionMovil
FROM Repartos r
LEFT JOIN (SELECT c.reparto_id, SUM(d.dia_ids = 1) AS lunes, SUM(d.dia_ids = 2) AS martes, SUM(d.dia_ids = 3) AS miercoles, SUM(d.dia_ids = 4) AS jueves,
                  SUM(d.dia_ids = 5) AS viernes, SUM(d.dia_ids = 6) AS sabado, SUM(d.dia_ids = 7) AS domingo
           FROM DiasDeVisitasXCliente d JOIN Clientes c ON c.id = d.cliente_id AND c.eliminado = 0 GROUP BY c.reparto_id) k ON k.reparto_id = r.id
LEFT JOIN Usuarios u ON u.id = r.repartidor_id
LEFT JOIN Vehiculos v ON v.id = r.vehiculoPredeterminado_id
LEFT JOIN Moviles m ON m.id = r.movil_id
WHERE r.activo = 1;

-- Positions posted by a device; hojaDeRuta_id is the route sheet it was working, when any
CREATE TABLE UbicacionesMoviles (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    longitud TEXT,
    latitud TEXT,
    fechaHora DATETIME NOT NULL,
    movilId INTEGER NOT NULL REFERENCES Moviles(id),
    repartidor_id INTEGER NOT NULL DEFAULT 0,
    reparto_id INTEGER NULL,
    hojaDeRuta_id INTEGER NULL,
    estadoMovil_ids INTEGER NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_UbicacionesDeMoviles AS
SELECT p.id, p.longitud, p.latitud, p.fechaHora, p.movilId, p.repartidor_id, p.reparto_id, p.hojaDeRuta_id, p.estadoMovil_ids,
       m.descripcion AS descripcionDeMovil, m.numeroTelefono, m.activo, e.valorTexto AS estadoDeMovil, r.nombreReparto,
       u.nombreApellido AS repartidor
FROM UbicacionesMoviles p
JOIN Moviles m ON m.id = p.movilId
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 680 AND e.valor_ids = p.estadoMovil_ids
LEFT JOIN Repartos r ON r.id = p.reparto_id
LEFT JOIN Usuarios u ON u.id = p.repartidor_id;

-- Paper voucher ranges of a route: the type is a value of table 850; a number used by a document is a row of
-- SecuenciaDeComprobantesFisicos, so the free numbers of a range are those from desde to hasta with no row
CREATE TABLE RangosDeComprobantesFisicos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    tipoDeComprobanteFisico_ids INTEGER NOT NULL,
    prefijo INTEGER NOT NULL,
    desde INTEGER NOT NULL,
    hasta INTEGER NOT NULL,
    fechaDeAlta DATETIME NOT NULL,
    reparto_id INTEGER NULL REFERENCES Repartos(id),
    fechaDeAsignacion DATETIME NULL,
    usuarioAsigna_id INTEGER NULL,
    activo BIT NOT NULL DEFAULT 1
);

CREATE TABLE SecuenciaDeComprobantesFisicos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    rango_id INTEGER NULL REFERENCES RangosDeComprobantesFisicos(id),
    numero INTEGER NOT NULL,
    idEntidad INTEGER NULL,
    tipoEntidadId INTEGER NULL
);

CREATE VIEW VIEW_RangosDeComprobantesFisicos AS
SELECT g.id, g.tipoDeComprobanteFisico_ids, g.prefijo, g.desde, g.hasta, g.fechaDeAlta, g.reparto_id, g.fechaDeAsignacion,
       g.usuarioAsigna_id, g.activo, r.nombreReparto, t.valorTexto AS tipoComprobanteFisico
FROM RangosDeComprobantesFisicos g
LEFT JOIN Repartos r ON r.id = g.reparto_id
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 850 AND t.valor_ids = g.tipoDeComprobanteFisico_ids;

-- Clients, their address, visit days, contacts, billing data, billing cycles and billing days
CREATE TABLE Domicilios (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    provincia_ids INTEGER NULL,
    ciudad_id INTEGER NULL REFERENCES Ciudades(id),
    barrio_id INTEGER NULL REFERENCES Barrios(id),
    calle_id INTEGER NULL REFERENCES Calles(id),
    codigoPostal TEXT, torre TEXT, piso TEXT, depto TEXT, manzana TEXT, lote TEXT,
    altitud TEXT, longitud TEXT, datoExtra1 TEXT, datoExtra2 TEXT, numeroPuerta TEXT, domicilioNoParametrizado TEXT
);

CREATE TABLE DatosFacturacion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    condicionIva_ids INTEGER NOT NULL,
    tipoFactura_ids INTEGER NOT NULL,
    tipoAbono_ids INTEGER NOT NULL DEFAULT 0,
    cobrador_id INTEGER NOT NULL DEFAULT 0,
    razonSocial TEXT,
    domicioFiscal TEXT,
    compensa BIT NOT NULL DEFAULT 0,
    cuit TEXT,
    ingresosBrutos TEXT,
    facturacionAutomatica BIT NOT NULL DEFAULT 0,
    conRemito BIT NOT NULL DEFAULT 0,
    limiteFacturas INTEGER NOT NULL DEFAULT 0,
    creditoPermitido DECIMAL NOT NULL DEFAULT 0,
    validaCredito BIT NOT NULL DEFAULT 0,
    calificacionCrediticia_ids INTEGER NOT NULL DEFAULT 0,
    dniPersona TEXT,
    facturarAbonoEnInicioCiclo BIT NOT NULL DEFAULT 0,
    validarOrdenesDeCompra BIT NOT NULL DEFAULT 0,
    modificacionMasivaDePrecios BIT NOT NULL DEFAULT 0,
    generarResumenDeCuenta BIT NOT NULL DEFAULT 0,
    centroFacturacion_id INTEGER NULL REFERENCES CentrosDeFacturacion(id),
    formaDeCobro_ids INTEGER NOT NULL DEFAULT 0
);

-- A client is marked eliminado rather than deleted; clientePadre is the client this one is a branch of
CREATE TABLE Clientes (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nombreCliente TEXT NOT NULL,
    domicilio_id INTEGER NULL REFERENCES Domicilios(id),
    actividad_ids INTEGER NOT NULL DEFAULT 0,
    tipoCliente_ids INTEGER NOT NULL DEFAULT 0,
    fechaIngreso DATETIME NOT NULL,
    estadoCliente_ids INTEGER NOT NULL DEFAULT 0,
    promotor_id INTEGER NULL,
    reparto_id INTEGER NULL,
    datosFacturacion_id INTEGER NULL REFERENCES DatosFacturacion(id),
    eliminado BIT NOT NULL DEFAULT 0,
    dniCliente TEXT,
    fechaNacimiento DATETIME NULL,
    datosCompletos BIT NOT NULL DEFAULT 0,
    clientePadre INTEGER NULL REFERENCES Clientes(id),
    sistemaExterno_ids INTEGER NULL,
    clienteIdSistemaExterno INTEGER NULL,
    zona_ids INTEGER NOT NULL DEFAULT 0,
    listaDePrecios_id INTEGER NULL
);

-- orden is the client's place in the visit order of its route on that day
CREATE TABLE DiasDeVisitasXCliente (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    dia_ids INTEGER NOT NULL,
    orden DECIMAL NOT NULL DEFAULT 0,
    UNIQUE (cliente_id, dia_ids)
);

CREATE TABLE DatosDeContactosDeCliente (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    tipoContacto_ids INTEGER NOT NULL DEFAULT 0,
    nombrePersona TEXT NOT NULL,
    sectorEmpresa TEXT, telefono TEXT, email TEXT, observaciones TEXT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    contactoPrincipal BIT NOT NULL DEFAULT 0,
    celular TEXT,
    sector_ids INTEGER NULL,
    caracteristicaCelular TEXT,
    porComprobantesFiscales BIT NOT NULL DEFAULT 0,
    porCuentaCorriente BIT NOT NULL DEFAULT 0
);

CREATE TABLE CiclosDeFacturacion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    datosFacturacion_id INTEGER NOT NULL REFERENCES DatosFacturacion(id),
    diaInicio INTEGER NOT NULL,
    diaFin INTEGER NOT NULL,
    imputarAbonos BIT NOT NULL DEFAULT 0,
    facturarAbonoEnInicio BIT NOT NULL DEFAULT 0,
    facturarAbonoEnFin BIT NOT NULL DEFAULT 0
);

CREATE TABLE DiasFacturacionCliente (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    dia INTEGER NOT NULL,
    imputarAbonos BIT NOT NULL DEFAULT 0,
    facturarAbonos BIT NOT NULL DEFAULT 0,
    fechaUltimoProceso DATETIME NULL,
    esDiaInicio BIT NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_Barrios AS
SELECT b.id, b.codigoExterno, b.ciudad_id, ci.provincia_ids,
       b.nombreBarrio || ', ' || IFNULL(ci.nombreCiudad, '') || IFNULL(', ' || p.valorTexto, '') AS barrioCiudadProvincia
FROM Barrios b
LEFT JOIN Ciudades ci ON ci.id = b.ciudad_id
LEFT JOIN ValoresTablasSatelites p ON p.tablaSatelites_id = 40 AND p.valor_ids = ci.provincia_ids;

-- The dates of the client's last sale, invoice collection, consumption collection, container loan or return, and returned article
CREATE VIEW VIEW_Clientes AS
SELECT c.id AS cliente_id, c.nombreCliente, r.nombreReparto, pr.nombreApellido AS nombrePromotor,
       c.actividad_ids, c.tipoCliente_ids, c.estadoCliente_ids, c.promotor_id, c.reparto_id, c.dniCliente,
       p.valorTexto AS nombreProvincia, ci.nombreCiudad, b.nombreBarrio,
       CASE WHEN d.id IS NULL THEN NULL ELSE TRIM(IFNULL(ca.nombreCalle, '') || ' ' || IFNULL(d.numeroPuerta, '')
           || IFNULL(' piso ' || NULLIF(d.piso, ''), '') || IFNULL(' depto ' || NULLIF(d.depto, ''), '')
           || IFNULL(', ' || b.nombreBarrio, '') || IFNULL(', ' || ci.nombreCiudad, '')) END AS domicilioCompleto,
       d.provincia_ids, d.ciudad_id, d.barrio_id, d.calle_id, d.torre, d.piso, d.depto, d.manzana, d.lote, d.numeroPuerta,
       ca.nombreCalle, ac.valorTexto AS actividadCliente, t.valorTexto AS tipoCliente, e.valorTexto AS estadoCliente,
       c.datosCompletos, c.clientePadre, c.fechaNacimiento, c.fechaIngreso, d.codigoPostal, d.altitud, d.longitud,
       (SELECT MAX(fechaVenta) FROM VentasEntregas WHERE cliente_id = c.id AND eliminada = 0) AS fechaUtlimaEntrega,
       (SELECT MAX(k.fechaCobro) FROM CobrosFacturas k JOIN Facturas fa ON fa.id = k.factura_id WHERE fa.cliente_id = c.id AND k.notaDeCredito_id IS NULL) AS fechaUltimoCobroFactura,
       (SELECT MAX(fechaCobro) FROM CobrosConsumos WHERE cliente_id = c.id) AS fechaUltimoCobroConsumos,
       (SELECT MAX(fechaHora) FROM PrestamosDevoluciones WHERE cliente_id = c.id AND eliminado = 0) AS fechaUltimaEnvases,
       (SELECT MAX(fechaDevolucion) FROM Devoluciones WHERE cliente_id = c.id) AS fechaUltimaDevoluciones,
       f.validarOrdenesDeCompra, f.validaCredito, f.creditoPermitido, f.limiteFacturas, f.facturacionAutomatica,
       c.datosFacturacion_id, f.condicionIva_ids, f.tipoFactura_ids, f.cuit, f.dniPersona, f.ingresosBrutos,
       f.domicioFiscal, f.razonSocial, 0 AS orden, c.eliminado
FROM Clientes c
LEFT JOIN Repartos r ON r.id = c.reparto_id
LEFT JOIN Usuarios pr ON pr.id = c.promotor_id
LEFT JOIN Domicilios d ON d.id = c.domicilio_id
LEFT JOIN Calles ca ON ca.id = d.calle_id
LEFT JOIN Barrios b ON b.id = d.barrio_id
LEFT JOIN Ciudades ci ON ci.id = d.ciudad_id
LEFT JOIN ValoresTablasSatelites p ON p.tablaSatelites_id = 40 AND p.valor_ids = d.provincia_ids
LEFT JOIN ValoresTablasSatelites ac ON ac.tablaSatelites_id = 10 AND ac.valor_ids = c.actividad_ids
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 20 AND t.valor_ids = c.tipoCliente_ids
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 30 AND e.valor_ids = c.estadoCliente_ids
LEFT JOIN DatosFacturacion f ON f.id = c.datosFacturacion_id;

CREATE VIEW VIEW_DatosDeContactosDeClientes AS
SELECT dc.id, t.valorTexto AS tipoContacto, dc.tipoContacto_ids, dc.nombrePersona, dc.sectorEmpresa, dc.telefono, dc.email,
       dc.observaciones, dc.cliente_id, dc.contactoPrincipal, dc.celular, dc.sector_ids, s.valorTexto AS sectorContacto
FROM DatosDeContactosDeCliente dc
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 50 AND t.valor_ids = dc.tipoContacto_ids
LEFT JOIN ValoresTablasSatelites s ON s.tablaSatelites_id = 350 AND s.valor_ids = dc.sector_ids;

-- One row per client and visit day, on the client's route
CREATE VIEW VIEW_ClientesXRepartos AS
SELECT v.cliente_id, v.dia_ids, v.orden, c.nombreCliente, c.domicilioCompleto, c.reparto_id, c.tipoCliente, c.estadoCliente,
       d.valorTexto AS dia, c.altitud, c.longitud, 0 AS haCambiado
FROM DiasDeVisitasXCliente v
JOIN VIEW_Clientes c ON c.cliente_id = v.cliente_id AND c.eliminado = 0
LEFT JOIN ValoresTablasSatelites d ON d.tablaSatelites_id = 90 AND d.valor_ids = v.dia_ids;

-- A client's subscriptions (abonos) with their items, dispensers and allowances, loans (comodatos),
-- purchase orders, special prices and price lists, and the sale and account movement of an imputed subscription
-- cicloActualInicio/Fin: the period last imputed (charged); cantidadAbonos multiplies the price and the items
CREATE TABLE AbonosClientes (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    leyendaFactura TEXT,
    fechaVigencia DATETIME NOT NULL,
    precio DECIMAL NOT NULL DEFAULT 0,
    eliminado BIT NOT NULL DEFAULT 0,
    cicloActualInicio DATETIME NULL,
    cicloActualFin DATETIME NULL,
    cantidadAbonos INTEGER NOT NULL DEFAULT 1,
    bloqueado BIT NOT NULL DEFAULT 0,
    fechaVigenciaHasta DATETIME NULL,
    ivaNoExcentos INTEGER NOT NULL DEFAULT 0,
    ivaExcentos INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE ArticulosXAbono (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    abono_id INTEGER NOT NULL REFERENCES AbonosClientes(id),
    cantidad INTEGER NOT NULL DEFAULT 0,
    precioExcendente DECIMAL NOT NULL DEFAULT 0
);

-- Allowances: units of an article the client takes without charge from vigenciaDesde to vigenciaHasta
CREATE TABLE ArticulosXAbonos_Disponibles (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    articuloAbono_id INTEGER NULL,
    abono_id INTEGER NULL,
    cliente_id INTEGER NOT NULL,
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    vigenciaDesde DATETIME NOT NULL,
    vigenciaHasta DATETIME NOT NULL,
    cantidad INTEGER NOT NULL,
    cantidadConsumida INTEGER NOT NULL DEFAULT 0,
    precioExcendente DECIMAL NULL
);

-- CantidadConsumida/CantidadDisponibleSinCosto: of the allowance of the subscription's current period
CREATE VIEW VIEW_ArticulosXAbono AS
SELECT x.id, x.articulo_id, a.nombreArticulo, x.cantidad, x.precioExcendente, x.abono_id, ab.cliente_id, ab.cicloActualInicio,
       ab.cicloActualFin, ab.cantidadAbonos, ab.fechaVigenciaHasta, ab.fechaVigencia, ab.leyendaFactura AS leyendaFacturaAbono,
       ab.precio AS precioAbono, d.cantidadConsumida AS CantidadConsumida,
       IFNULL(d.cantidad - d.cantidadConsumida, x.cantidad * ab.cantidadAbonos) AS CantidadDisponibleSinCosto
FROM ArticulosXAbono x
JOIN AbonosClientes ab ON ab.id = x.abono_id
JOIN Articulos a ON a.id = x.articulo_id
LEFT JOIN ArticulosXAbonos_Disponibles d ON d.articuloAbono_id = x.id AND d.vigenciaDesde = ab.cicloActualInicio;

CREATE VIEW VIEW_ArticulosXAbonos_Disponibles AS
SELECT d.id, d.articuloAbono_id, a.nombreArticulo, d.vigenciaDesde, d.vigenciaHasta, d.cantidad, d.cantidadConsumida,
       d.precioExcendente, d.abono_id, d.cliente_id, ab.cantidadAbonos, d.articulo_id, d.cantidad - d.cantidadConsumida AS disponibles,
       a.id AS articuloListaId, a.codigoInterno AS codigoInternoArtLista, a.nombreArticulo AS nombreArticuloLista
FROM ArticulosXAbonos_Disponibles d
JOIN Articulos a ON a.id = d.articulo_id
LEFT JOIN AbonosClientes ab ON ab.id = d.abono_id;

-- Loans: deactivating one sets activo = 0 and fechaInactivo
CREATE TABLE ComodatosXCliente (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    cantidad DECIMAL NOT NULL DEFAULT 0,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    fechaAlta DATETIME NOT NULL,
    fechaInactivo DATETIME NULL,
    activo BIT NOT NULL DEFAULT 1,
    precio DECIMAL NOT NULL DEFAULT 0,
    observaciones TEXT
);

CREATE VIEW VIEW_ComodatosXCliente AS
SELECT a.codigoInterno, a.nombreArticulo, r.valorTexto AS rubro, u.valorTexto AS unidad, a.medidaUnidad, a.cantidadXPack,
       e.valorTexto AS tipoEnvase, c.id, c.cliente_id, c.articulo_id, c.cantidad, c.precio, c.observaciones, c.fechaAlta,
       c.fechaInactivo, c.activo
FROM ComodatosXCliente c
JOIN Articulos a ON a.id = c.articulo_id
LEFT JOIN ValoresTablasSatelites r ON r.tablaSatelites_id = 100 AND r.valor_ids = a.rubro_ids
LEFT JOIN ValoresTablasSatelites u ON u.tablaSatelites_id = 110 AND u.valor_ids = a.unidad_ids
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 120 AND e.valor_ids = a.tipoEnvase_ids;

-- Purchase orders: the item is a subscription item (type 1), a loan (2) or an article (3) of table 270; state: table 190
CREATE TABLE OrdenesDeCompra (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    tipoItemOrdenDeCompra_ids INTEGER NOT NULL,
    articuloAbono_id INTEGER NULL,
    articuloComodato_id INTEGER NULL,
    articulo_id INTEGER NULL,
    vigenciaXCantidad BIT NOT NULL DEFAULT 0,
    vigenciaXFecha BIT NOT NULL DEFAULT 0,
    cantidadVigencia INTEGER NULL,
    fechaVigenciaDesde DATETIME NULL,
    fechaVigenciaHasta DATETIME NULL,
    cantidadConsumida INTEGER NOT NULL DEFAULT 0,
    precioPactado DECIMAL NOT NULL DEFAULT 0,
    estadoOrdenCompra_ids INTEGER NOT NULL DEFAULT 1,
    eliminada BIT NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_OrdenesDeCompra AS
SELECT o.id, o.cliente_id, t.valorTexto AS tipoDeArticulo, o.tipoItemOrdenDeCompra_ids, o.articuloAbono_id, o.articuloComodato_id,
       o.articulo_id, o.vigenciaXCantidad, o.vigenciaXFecha, o.cantidadVigencia, o.fechaVigenciaDesde, o.fechaVigenciaHasta,
       o.cantidadConsumida, o.precioPactado, o.estadoOrdenCompra_ids, e.valorTexto AS estadoOrden,
       aa.nombreArticulo AS nombreArticuloAbono, ac.nombreArticulo AS nombreArticuloComodato, al.nombreArticulo AS nombreArticuloLista
FROM OrdenesDeCompra o
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 270 AND t.valor_ids = o.tipoItemOrdenDeCompra_ids
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 190 AND e.valor_ids = o.estadoOrdenCompra_ids
LEFT JOIN ArticulosXAbono xa ON xa.id = o.articuloAbono_id
LEFT JOIN Articulos aa ON aa.id = xa.articulo_id
LEFT JOIN ComodatosXCliente xc ON xc.id = o.articuloComodato_id
LEFT JOIN Articulos ac ON ac.id = xc.articulo_id
LEFT JOIN Articulos al ON al.id = o.articulo_id
WHERE o.eliminada = 0;

-- Price lists (type: table 950) and their article prices; a client names its list in Clientes.listaDePrecios_id
CREATE TABLE ListasDePrecios (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nombre TEXT NOT NULL,
    fechaAlta DATETIME NOT NULL,
    usuarioAlta_id INTEGER NOT NULL,
    activo BIT NOT NULL DEFAULT 1,
    predeterminada BIT NOT NULL DEFAULT 0,
    descripcion TEXT,
    tipoDeLista_ids INTEGER NOT NULL DEFAULT 0,
    fechaBaja DATETIME NULL,
    usuarioBaja_id INTEGER NULL
);

CREATE TABLE ArticulosDeListaDePrecio (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    listaDePrecio_id INTEGER NOT NULL REFERENCES ListasDePrecios(id),
    precio DECIMAL NOT NULL,
    activo BIT NOT NULL DEFAULT 1,
    fechaAlta DATETIME NULL,
    usuarioAlta_id INTEGER NULL,
    fechaBaja DATETIME NULL,
    usuarioBaja_id INTEGER NULL
);

CREATE VIEW VIEW_ListaDePrecios AS
SELECT l.id, l.nombre, l.fechaAlta, l.usuarioAlta_id, ua.nombreApellido AS nombreApellidoAlta, l.activo, l.predeterminada,
       l.descripcion, l.tipoDeLista_ids, t.valorTexto AS tipoDeListaDePrecios, l.fechaBaja, l.usuarioBaja_id,
       ub.nombreApellido AS nombreApellidoBaja
FROM ListasDePrecios l
LEFT JOIN Usuarios ua ON ua.id = l.usuarioAlta_id
LEFT JOIN Usuarios ub ON ub.id = l.usuarioBaja_id
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 950 AND t.valor_ids = l.tipoDeLista_ids;

-- Special prices of a client: inactivating one sets activo = 0 and fechaInactivo
CREATE TABLE PreciosDeClientes (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    precio DECIMAL NOT NULL,
    activo BIT NOT NULL DEFAULT 1,
    fechaInactivo DATETIME NULL,
    fechaAlta DATETIME NOT NULL,
    usuarioAlta_id INTEGER NOT NULL,
    esAjusteMasivoDePrecios BIT NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_PrecioDeCliente AS
SELECT p.id, p.cliente_id, p.articulo_id, p.precio, p.activo, p.fechaInactivo, p.fechaAlta, p.usuarioAlta_id,
       p.esAjusteMasivoDePrecios, c.nombreCliente, a.codigoInterno, a.nombreArticulo, u.nombreApellido AS usuario
FROM PreciosDeClientes p
JOIN Clientes c ON c.id = p.cliente_id
JOIN Articulos a ON a.id = p.articulo_id
LEFT JOIN Usuarios u ON u.id = p.usuarioAlta_id;

-- A sale (venta/entrega) and its items (tipoItem_id: BusinessEntities.TiposDeArticuloVendido); imputing a subscription
-- records one with an item of type 4 (Abono)
CREATE TABLE VentasEntregas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    fechaVenta DATETIME NOT NULL,
    fechaAlta DATETIME NOT NULL,
    repartidor_id INTEGER NOT NULL DEFAULT 0,
    montoVentaEntrega DECIMAL NOT NULL DEFAULT 0,
    liquidada BIT NOT NULL DEFAULT 0,
    remito_id INTEGER NULL,
    eliminada BIT NOT NULL DEFAULT 0,
    factura_id INTEGER NULL
);

CREATE TABLE ArticulosXVentasEntregas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    ventaEntrega_id INTEGER NULL REFERENCES VentasEntregas(id),
    tipoItem_id INTEGER NOT NULL,
    articuloComodato_id INTEGER NULL,
    articuloAbono_id INTEGER NULL,
    articulo_id INTEGER NULL,
    precioUnitario DECIMAL NOT NULL DEFAULT 0,
    cantidad INTEGER NOT NULL DEFAULT 0,
    factorIVA DECIMAL NOT NULL DEFAULT 0,
    abono_id INTEGER NULL
);

-- The client's consumption account: tipoMovimientosCuentasConsumos_ids is BusinessEntities.TiposMovimientosConsumos;
-- saldoActual = saldoAnterior + debitoCuenta - creditoCuenta (what the client owes)
CREATE TABLE MovimientosCuentasConsumos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    eventoDescripcion TEXT,
    tipoMovimientosCuentasConsumos_ids INTEGER NOT NULL,
    fechaMovimiento DATETIME NOT NULL,
    debitoCuenta DECIMAL NULL,
    creditoCuenta DECIMAL NULL,
    saldoAnterior DECIMAL NOT NULL DEFAULT 0,
    saldoActual DECIMAL NOT NULL DEFAULT 0,
    ventaEntrega_id INTEGER NULL REFERENCES VentasEntregas(id),
    cobroCuenta_id INTEGER NULL,
    recibo_id INTEGER NULL,
    remito_id INTEGER NULL,
    ordenTransaccion INTEGER NOT NULL DEFAULT 0
);

-- Clients planned onto a route, route sheets and their clients, container loans (read here, written with the containers' loans and returns)
-- States of a route sheet: the values of Estados_HojasDeRuta (005), seeded
CREATE TABLE EstadosHojasDeRuta (
    id INTEGER PRIMARY KEY,
    estadoHojaDeRuta TEXT NOT NULL
);

-- A sheet per route and date; movil_id, vehiculo_id and repartidor_id start as the route's own
CREATE TABLE HojasDeRuta (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    reparto_id INTEGER NOT NULL REFERENCES Repartos(id),
    dia_ids INTEGER NOT NULL,
    fechaRuta DATETIME NOT NULL,
    montoEfectivoDeclarado DECIMAL NOT NULL DEFAULT 0,
    diferenciaActual DECIMAL NOT NULL DEFAULT 0,
    eliminada BIT NOT NULL DEFAULT 0,
    cerrada BIT NOT NULL DEFAULT 0,
    estadoHojaDeRuta_ids INTEGER NOT NULL REFERENCES EstadosHojasDeRuta(id),
    repartidor_id INTEGER NULL REFERENCES Usuarios(id),
    movil_id INTEGER NULL REFERENCES Moviles(id),
    vehiculo_id INTEGER NULL REFERENCES Vehiculos(id)
);

-- The clients of a sheet in visit order; the balances are those of the client when it was put on the sheet
CREATE TABLE ClientesXHojasDeRuta (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    hojaDeRuta_id INTEGER NOT NULL REFERENCES HojasDeRuta(id),
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    orden INTEGER NOT NULL,
    estadoVisita_ids INTEGER NULL,
    saldoFacturacion DECIMAL NOT NULL DEFAULT 0,
    saldoConsumos DECIMAL NOT NULL DEFAULT 0,
    permiteVender BIT NOT NULL DEFAULT 1,
    permiteCobrar BIT NOT NULL DEFAULT 1,
    permitePrestarEnvases BIT NOT NULL DEFAULT 1,
    enviarSMS BIT NOT NULL DEFAULT 0,
    esPedido BIT NOT NULL DEFAULT 0,
    esVentaExtra BIT NOT NULL DEFAULT 0,
    fechaUltimaCompra DATETIME NULL,
    fechaUltimaVisita DATETIME NULL,
    comunicacion1 TEXT, comunicacion2 TEXT, comunicacion3 TEXT, comunicacion4 TEXT,
    creditoDisponible DECIMAL NOT NULL DEFAULT 0,
    servicioTecnico_id INTEGER NULL,
    incidente_id INTEGER NULL,
    notas TEXT,
    UNIQUE (hojaDeRuta_id, cliente_id)
);

-- A client planned onto a route for a date; hojaDeRuta_id is the sheet that took it in
CREATE TABLE ClientesPlanificados (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    reparto_id INTEGER NOT NULL REFERENCES Repartos(id),
    fechaReparto DATETIME NOT NULL,
    motivoDePlanificacion_ids INTEGER NOT NULL DEFAULT 0,
    comentarios TEXT,
    usuarioReplanifica_id INTEGER NOT NULL,
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id)
);

-- Container loans (tipoAccion_ids 1, TiposOperacionesEnvasesMobile.Prestamo) and returns (0); prestamo_id is the loan a return closes
CREATE TABLE PrestamosDevoluciones (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    tipoAccion_ids INTEGER NOT NULL,
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    cantidad INTEGER NOT NULL,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id),
    fechaHora DATETIME NOT NULL,
    usuario_id INTEGER NOT NULL,
    comentarios TEXT,
    eliminado BIT NOT NULL DEFAULT 0,
    clienteFactura_id INTEGER NOT NULL DEFAULT 0,
    visita_id INTEGER NULL,
    liquidada BIT NULL,
    esPorRelevamiento BIT NOT NULL DEFAULT 0,
    prestamo_id INTEGER NULL REFERENCES PrestamosDevoluciones(id),
    fechaVencimiento DATETIME NULL
);

-- Containers a client owes, per article: loans less returns
CREATE VIEW VIEW_PrestamosDeEnvasesAcumulado AS
SELECT MIN(p.id) AS id, r.nombreReparto, IFNULL(c.reparto_id, 0) AS reparto_id, p.cliente_id, c.nombreCliente AS cliente,
       p.articulo_id, a.nombreArticulo, SUM(CASE p.tipoAccion_ids WHEN 1 THEN p.cantidad ELSE -p.cantidad END) AS cantidadAdeudada
FROM PrestamosDevoluciones p
JOIN Clientes c ON c.id = p.cliente_id
LEFT JOIN Repartos r ON r.id = c.reparto_id
LEFT JOIN Articulos a ON a.id = p.articulo_id
WHERE p.eliminado = 0
GROUP BY p.cliente_id, p.articulo_id;

-- The totals collected, the route's expenses and the cash difference are not computed here: 0 or NULL (the settlement
-- computes its own)
CREATE VIEW VIEW_HojasDeRutas AS
SELECT h.id, h.reparto_id, r.nombreReparto, h.dia_ids, d.valorTexto AS dia, h.fechaRuta, h.montoEfectivoDeclarado, h.diferenciaActual,
       h.eliminada, h.cerrada, 0 AS totalCobrosFacturas, 0 AS totalCobrosConsumos, NULL AS totalCobrado, 0 AS totalGastos,
       m.descripcion AS descripcionMovil, m.codigoIdentificacionDeMovil, m.numeroTelefono, h.movil_id,
       NULL AS diferencia, e.estadoHojaDeRuta, h.estadoHojaDeRuta_ids, u.nombreApellido AS nombreRepartidor,
       h.repartidor_id, r.codigoReparto,
       EXISTS (SELECT 1 FROM ClientesXHojasDeRuta x JOIN VIEW_PrestamosDeEnvasesAcumulado p ON p.cliente_id = x.cliente_id
               WHERE x.hojaDeRuta_id = h.id AND p.cantidadAdeudada > 0) AS tieneAlarmas,
       h.vehiculo_id, v.nombreVehiculo
FROM HojasDeRuta h
JOIN Repartos r ON r.id = h.reparto_id
LEFT JOIN ValoresTablasSatelites d ON d.tablaSatelites_id = 90 AND d.valor_ids = h.dia_ids
LEFT JOIN EstadosHojasDeRuta e ON e.id = h.estadoHojaDeRuta_ids
LEFT JOIN Moviles m ON m.id = h.movil_id
LEFT JOIN Usuarios u ON u.id = h.repartidor_id
LEFT JOIN Vehiculos v ON v.id = h.vehiculo_id
WHERE h.eliminada = 0;

-- The visit's outcome (visitado … liquidada) is not computed here: 0 or NULL. saldoNotasDeCredito is what the
-- client's credit notes have not used; conRemito the flag of its billing data
CREATE VIEW VIEW_ClientesXHojaDeRuta AS
SELECT x.id, c.nombreCliente, r.nombreReparto, c.actividad_ids, c.tipoCliente_ids, c.estadoCliente_ids, c.promotor_id, h.reparto_id,
       c.dniCliente, c.nombreProvincia, c.nombreCiudad, c.nombreBarrio, c.domicilioCompleto, c.provincia_ids, c.ciudad_id, c.barrio_id,
       c.calle_id, c.torre, c.piso, c.depto, c.manzana, c.lote, c.numeroPuerta, c.nombreCalle, c.actividadCliente, c.estadoCliente,
       c.tipoCliente, c.datosCompletos, c.clientePadre, c.fechaNacimiento, c.fechaIngreso, c.codigoPostal, c.altitud, c.longitud,
       c.fechaUtlimaEntrega, c.fechaUltimoCobroFactura, c.fechaUltimoCobroConsumos, c.fechaUltimaEnvases, c.fechaUltimaDevoluciones,
       x.hojaDeRuta_id, x.cliente_id, x.orden, x.esVentaExtra, x.saldoFacturacion, x.saldoConsumos, x.permiteVender, x.permiteCobrar,
       x.permitePrestarEnvases, x.enviarSMS, x.esPedido, x.fechaUltimaCompra, x.fechaUltimaVisita, x.comunicacion1, x.comunicacion2,
       x.comunicacion3, x.comunicacion4, x.creditoDisponible, 0 AS visitado, 0 AS ausente, 0 AS ventaEntrega, 0 AS cobroConsumo,
       0 AS cobroFactura, 0 AS devolucionEnvases, 0 AS prestamoEnvases, 0 AS devolucionArticulo, NULL AS visita_id,
       NULL AS ventaVisitaTemporal_id, NULL AS visita_altitud, NULL AS visita_longitud, NULL AS visita_fechaHora, NULL AS liquidada,
       NULL AS mensajeProcesoCierre, x.incidente_id,
       EXISTS (SELECT 1 FROM VIEW_PrestamosDeEnvasesAcumulado p WHERE p.cliente_id = x.cliente_id AND p.cantidadAdeudada > 0) AS tieneAlarmas,
       CAST(IFNULL((SELECT SUM(n.montoCredito - n.utilizado) FROM NotasDeCredito n WHERE n.cliente_id = x.cliente_id), 0) AS REAL) AS saldoNotasDeCredito,
       df.conRemito, x.servicioTecnico_id, NULL AS sintoma_ids, NULL AS sintomaServicioTecnico,
       cl.listaDePrecios_id
FROM ClientesXHojasDeRuta x
JOIN HojasDeRuta h ON h.id = x.hojaDeRuta_id
JOIN Repartos r ON r.id = h.reparto_id
JOIN VIEW_Clientes c ON c.cliente_id = x.cliente_id
JOIN Clientes cl ON cl.id = x.cliente_id
LEFT JOIN DatosFacturacion df ON df.id = cl.datosFacturacion_id;

-- The sheets with their device's last position
CREATE VIEW VIEW_HojasDeRutasConMoviles AS
SELECT h.id, h.reparto_id, h.nombreReparto, h.dia_ids, h.dia, h.fechaRuta, h.movil_id, m.descripcion, m.numeroTelefono,
       m.ultimaUbicacionLatitud, m.ultimaUbicacionLongitud, m.ultimaUbicacionFechaHora, m.ultimaUbicacionEstado_ids,
       m.codigoIdentificacionDeMovil, NULL AS Expr1, h.estadoHojaDeRuta, h.estadoHojaDeRuta_ids, h.nombreRepartidor,
       IFNULL(m.ultimaUbicacionEstado_ids, 0) AS estadoMovilId
FROM VIEW_HojasDeRutas h
LEFT JOIN Moviles m ON m.id = h.movil_id;

-- No lookup table of planning reasons is named by the code: motivoPlanificacion stays NULL
CREATE VIEW VIEW_ClientesPlanificados AS
SELECT p.id, p.cliente_id, p.reparto_id, p.fechaReparto, p.motivoDePlanificacion_ids, p.comentarios, p.usuarioReplanifica_id,
       p.hojaDeRuta_id, c.nombreCliente, r.nombreReparto, c.domicilioCompleto, c.altitud, c.longitud,
       NULL AS motivoPlanificacion, u.nombreApellido AS usuarioPlanifica
FROM ClientesPlanificados p
JOIN VIEW_Clientes c ON c.cliente_id = p.cliente_id
JOIN Repartos r ON r.id = p.reparto_id
LEFT JOIN Usuarios u ON u.id = p.usuarioReplanifica_id;



-- E-mail queue, scheduled jobs, balances
-- The MongoDB collections kept here, one table each: lists as JSON text, the state by its id (EstadoDeEmail)
CREATE TABLE EmailEnCola (
    _id TEXT PRIMARY KEY,
    Origen TEXT,
    Destinatarios TEXT,
    Copias TEXT,
    ContenidoHTML TEXT,
    PathsAdjuntos TEXT,
    Asunto TEXT,
    ImagenesIncluidas TEXT,
    MensajeError TEXT,
    Entidades TEXT,
    FechaCreado DATETIME NOT NULL,
    FechaEnviado DATETIME NULL,
    Tags TEXT,
    Estado_id INTEGER NOT NULL,
    ClienteId INTEGER NULL
);

CREATE TABLE SaldoCapturadoDeCliente (
    _id TEXT PRIMARY KEY,
    clienteId INTEGER NOT NULL,
    saldoActual DECIMAL NOT NULL,
    fechaDeSaldo DATETIME NOT NULL,
    fechaCaptura DATETIME NOT NULL,
    fechaNumericaDeSaldo INTEGER NOT NULL
);

-- Sales and deliveries with collections, visits, captured visit sales, returns and credit notes
-- A sale's route sheet, visit, delivery-note number and whether it was an extra sale on the sheet
ALTER TABLE VentasEntregas ADD COLUMN hojaRuta_id INTEGER NULL REFERENCES HojasDeRuta(id);
ALTER TABLE VentasEntregas ADD COLUMN visita_id INTEGER NULL;
ALTER TABLE VentasEntregas ADD COLUMN nroRemito TEXT;
ALTER TABLE VentasEntregas ADD COLUMN esVentaExtra BIT NOT NULL DEFAULT 0;

-- A visit to a client, on a route sheet or not
CREATE TABLE VisitasAClientes (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id),
    fechaHora DATETIME NOT NULL,
    esAusente BIT NOT NULL DEFAULT 0,
    latitud TEXT,
    longitud TEXT,
    usuario_id INTEGER NULL
);

-- Collections into the consumption account (a receipt each)
CREATE TABLE CobrosConsumos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    fechaCobro DATETIME NOT NULL,
    montoCobrado DECIMAL NOT NULL,
    nroRecibo TEXT,
    ventaEntrega_id INTEGER NULL REFERENCES VentasEntregas(id),
    visita_id INTEGER NULL REFERENCES VisitasAClientes(id),
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id),
    usuario_id INTEGER NULL
);

-- visita_id: the visit of the sale; repratidor: the driver, as the DTO spells it
CREATE VIEW VIEW_VentasEntregas AS
SELECT v.id, v.fechaVenta, c.nombreCliente, u.nombreApellido AS repratidor, v.repartidor_id, v.fechaAlta, v.montoVentaEntrega AS montoTotalVenta,
       0 AS totalCobradoFactura, CAST((SELECT SUM(cc.montoCobrado) FROM CobrosConsumos cc WHERE cc.ventaEntrega_id = v.id) AS REAL) AS totalCobrado,
       v.liquidada, c.domicilioCompleto, v.esVentaExtra, v.hojaRuta_id, v.cliente_id AS clienteEntrega_id, IFNULL(v.visita_id, 0) AS visita_id,
       v.factura_id, v.remito_id, v.nroRemito, NULL AS pathImagenFirma, c.nombreCliente AS clienteEntrega, h.reparto_id, c.cliente_id
FROM VentasEntregas v
JOIN VIEW_Clientes c ON c.cliente_id = v.cliente_id
LEFT JOIN Usuarios u ON u.id = v.repartidor_id
LEFT JOIN HojasDeRuta h ON h.id = v.hojaRuta_id
WHERE v.eliminada = 0;

CREATE VIEW VIEW_ArticulosXVentasEntregas AS
SELECT i.id, IFNULL(i.articulo_id, IFNULL(xa.articulo_id, xc.articulo_id)) AS articulo_id, i.ventaEntrega_id, i.tipoItem_id, i.precioUnitario,
       i.cantidad, i.factorIVA, v.cliente_id, a.codigoInterno, IFNULL(a.nombreArticulo, ab.leyendaFactura) AS nombreArticulo, v.fechaVenta,
       i.articuloAbono_id, i.articuloComodato_id, v.cliente_id AS clienteFacturable_id, i.abono_id, v.cliente_id AS clienteEntrega_id,
       IFNULL(v.visita_id, 0) AS visita_id, v.hojaRuta_id, i.tipoItem_id = 4 AS esImputacionAbono, v.factura_id, ab.ivaNoExcentos,
       ab.ivaExcentos, ab.leyendaFactura AS leyenda, NULL AS facturaDeItem_id
FROM ArticulosXVentasEntregas i
JOIN VentasEntregas v ON v.id = i.ventaEntrega_id
LEFT JOIN ArticulosXAbono xa ON xa.id = i.articuloAbono_id
LEFT JOIN ComodatosXCliente xc ON xc.id = i.articuloComodato_id
LEFT JOIN Articulos a ON a.id = IFNULL(i.articulo_id, IFNULL(xa.articulo_id, xc.articulo_id))
LEFT JOIN AbonosClientes ab ON ab.id = i.abono_id
WHERE v.eliminada = 0;

-- Credit notes: utilizado is what has been imputed of montoCredito. A computed amount is CAST AS REAL: SQLite answers an expression as
-- an integer or a real row by row, and a column must keep one type for Dapper
CREATE TABLE NotasDeCredito (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    fechaNotaDeCredito DATETIME NOT NULL,
    descripcion TEXT,
    montoCredito DECIMAL NOT NULL,
    imputada BIT NOT NULL DEFAULT 0,
    utilizado DECIMAL NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_NotasDeCredito AS
SELECT n.id, n.cliente_id, n.fechaNotaDeCredito, n.descripcion, n.montoCredito, n.imputada, n.utilizado,
       CAST(n.montoCredito - n.utilizado AS REAL) AS disponible, c.nombreCliente
FROM NotasDeCredito n
JOIN Clientes c ON c.id = n.cliente_id;

-- Returned articles; motivoDevolucion_ids: satellite table 200; each batch of returns makes one credit note
CREATE TABLE Devoluciones (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    cantidadDevuelta INTEGER NOT NULL,
    motivoDevolucion_ids INTEGER NOT NULL DEFAULT 0,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    clienteFacturar_id INTEGER NOT NULL,
    fechaDevolucion DATETIME NOT NULL,
    esCambioDirecto BIT NOT NULL DEFAULT 0,
    notaDeCredito_id INTEGER NULL REFERENCES NotasDeCredito(id),
    montoAcreditado DECIMAL NOT NULL DEFAULT 0,
    factorIvaArticulo DECIMAL NOT NULL DEFAULT 0,
    reparto_id INTEGER NOT NULL DEFAULT 0,
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id),
    visita_id INTEGER NULL
);

CREATE VIEW VIEW_Devoluciones AS
SELECT d.id, d.articulo_id, a.codigoInterno, a.nombreArticulo, d.cliente_id, d.cantidadDevuelta, d.motivoDevolucion_ids,
       m.valorTexto AS motivoDevolucion, d.clienteFacturar_id, d.notaDeCredito_id, d.esCambioDirecto, d.fechaDevolucion, d.montoAcreditado,
       d.factorIvaArticulo, c.nombreCliente, c.domicilioCompleto, d.reparto_id, d.hojaDeRuta_id, d.visita_id, IFNULL(c.clientePadre, c.cliente_id) AS clientePadre_id
FROM Devoluciones d
JOIN Articulos a ON a.id = d.articulo_id
JOIN VIEW_Clientes c ON c.cliente_id = d.cliente_id
LEFT JOIN ValoresTablasSatelites m ON m.tablaSatelites_id = 200 AND m.valor_ids = d.motivoDevolucion_ids;

CREATE VIEW SAT_Motivos_Devolucion AS
SELECT v.id, v.valor_ids, v.valorTexto, v.codigoExterno, v.codigo, v.descripcion, v.tablaSatelites_id, t.nombreTabla
FROM ValoresTablasSatelites v
JOIN TablasSatelites t ON t.id = v.tablaSatelites_id
WHERE v.tablaSatelites_id = 200;

-- The articles a client has taken (what it may return), with the units taken
CREATE VIEW VIEW_ArticulosConsumidosRecientes AS
SELECT a.id, a.codigoInterno, a.rubro_ids, a.nombreArticulo, a.unidad_ids, a.cantidadXPack, a.tipoEnvase_ids, a.comisionFamilia, a.comisionEmpresa,
       a.precioMaximo, a.precioMinimo, a.rubroArticulo, a.tipoEnvase, a.unidadArticulo, a.medidaUnidad, a.exportarAMovil, a.porcIVAFacA,
       a.factIVAFacA, a.porcIVAConsF, a.factIVAConsF, i.cliente_id, SUM(i.cantidad) AS cantidad
FROM VIEW_ArticulosXVentasEntregas i
JOIN VIEW_Articulos a ON a.id = i.articulo_id
WHERE i.tipoItem_id <> 4
GROUP BY i.cliente_id, a.id;

-- Visit sales captured on a route sheet before it is settled, and their articles
CREATE TABLE TEMP_VisitasVentasEntregas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    hojaDeRuta_id INTEGER NOT NULL REFERENCES HojasDeRuta(id),
    montoCobroConsumos DECIMAL NOT NULL DEFAULT 0,
    nroReciboCobroConsumos TEXT,
    fechaHora DATETIME NOT NULL,
    altitud TEXT,
    longitud TEXT,
    esVisitado BIT NOT NULL DEFAULT 0,
    esVentaEntrega BIT NOT NULL DEFAULT 0,
    esCobroConsumos BIT NOT NULL DEFAULT 0,
    esCobroFacturas BIT NOT NULL DEFAULT 0,
    esEnvases BIT NOT NULL DEFAULT 0,
    esDevoluciones BIT NOT NULL DEFAULT 0,
    esAusente BIT NOT NULL DEFAULT 0,
    esNoGestion BIT NOT NULL DEFAULT 0,
    clienteXHojaDeRuta_id INTEGER NULL,
    esVentaExtra BIT NOT NULL DEFAULT 0,
    mensajeProcesoCierre TEXT,
    liquidada BIT NOT NULL DEFAULT 0,
    montoCobroACuenta DECIMAL NOT NULL DEFAULT 0,
    formaDePago_ids INTEGER NULL,
    esVentaMovil BIT NOT NULL DEFAULT 0,
    esDescartada BIT NOT NULL DEFAULT 0,
    fueEditada BIT NOT NULL DEFAULT 0,
    facturarVenta BIT NOT NULL DEFAULT 0,
    origenDeTransaccion INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE TEMP_ArticulosXVentasEntregas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    venta_id INTEGER NOT NULL REFERENCES TEMP_VisitasVentasEntregas(id) ON DELETE CASCADE,
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    cantidad INTEGER NOT NULL,
    precio DECIMAL NOT NULL DEFAULT 0,
    abono_id INTEGER NULL
);

CREATE VIEW VIEW_TEMP_ArticulosXVentasEntregas AS
SELECT t.id, t.venta_id, t.articulo_id, t.cantidad, t.precio, a.codigoInterno, a.nombreArticulo, a.comisionFamilia, a.comisionEmpresa,
       a.rubroArticulo, a.tipoEnvase, a.tipoEnvase_ids, a.controlableEnPlaya, h.fechaRuta, h.estadoHojaDeRuta_ids, r.nombreReparto, h.reparto_id,
       c.nombreCliente, v.hojaDeRuta_id
FROM TEMP_ArticulosXVentasEntregas t
JOIN TEMP_VisitasVentasEntregas v ON v.id = t.venta_id
JOIN VIEW_Articulos a ON a.id = t.articulo_id
JOIN HojasDeRuta h ON h.id = v.hojaDeRuta_id
JOIN Repartos r ON r.id = h.reparto_id
JOIN Clientes c ON c.id = v.cliente_id;

CREATE VIEW VIEW_TEMP_CobrosConsumosACuenta AS
SELECT v.id, v.cliente_id, v.hojaDeRuta_id, h.fechaRuta, h.estadoHojaDeRuta_ids, r.nombreReparto, c.nombreCliente, v.montoCobroACuenta,
       v.montoCobroConsumos, f.valorTexto AS formaDePago, h.reparto_id
FROM TEMP_VisitasVentasEntregas v
JOIN HojasDeRuta h ON h.id = v.hojaDeRuta_id
JOIN Repartos r ON r.id = h.reparto_id
JOIN Clientes c ON c.id = v.cliente_id
LEFT JOIN ValoresTablasSatelites f ON f.tablaSatelites_id = 380 AND f.valor_ids = v.formaDePago_ids
WHERE v.montoCobroConsumos > 0 OR v.montoCobroACuenta > 0;

-- Billing processes, invoices, fiscal vouchers (AFIP), billing adjustments, the billing account, account adjustments
-- A client's billing run for a period (tipoAccionProceso_ids 1 its cycle, 2 a sale billed alone); estadoProcesoFacturacion_ids:
-- BusinessEntities.EstadosProcesoFacturacion
CREATE TABLE ProcesosFacturacion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    fechaProceso DATETIME NOT NULL,
    fechaInicioConsumos DATETIME NOT NULL,
    fechaFinConsumos DATETIME NOT NULL,
    fechaInicio DATETIME NULL,
    fechaFin DATETIME NULL,
    facturarAbonos BIT NOT NULL DEFAULT 0,
    estadoProcesoFacturacion_ids INTEGER NOT NULL DEFAULT 1,
    facturarAfip BIT NOT NULL DEFAULT 0,
    tipoAccionProceso_ids INTEGER NOT NULL DEFAULT 1,
    ventaInvidividual_id INTEGER NULL,
    ajusteFacturacion_id INTEGER NULL,
    mensaje TEXT
);

CREATE VIEW VIEW_ProcesosFacturacion AS
SELECT p.id, p.fechaProceso, p.fechaInicioConsumos, p.fechaFinConsumos, p.fechaInicio, p.fechaFin, p.facturarAbonos, p.cliente_id,
       c.nombreCliente, CASE p.estadoProcesoFacturacion_ids WHEN 1 THEN 'No iniciado' WHEN 2 THEN 'Procesando' WHEN 3 THEN 'Finalizado'
       ELSE 'Procesado con error' END || IFNULL(': ' || p.mensaje, '') AS estado, p.estadoProcesoFacturacion_ids, p.facturarAfip,
       p.tipoAccionProceso_ids, p.ventaInvidividual_id, p.ajusteFacturacion_id, CASE p.tipoAccionProceso_ids WHEN 2 THEN 'Venta individual'
       ELSE 'Ciclo de facturación' END AS tipoAccionProceso, c.tipoCliente_ids, c.reparto_id
FROM ProcesosFacturacion p
JOIN Clientes c ON c.id = p.cliente_id;

-- A fiscal voucher (an invoice's or a billing adjustment's) of a billing centre: electronic (CAE from AFIP) or paper (numbered by hand)
CREATE TABLE ComprobantesFiscales (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    factura_id INTEGER NULL,
    ajusteFacturacion_id INTEGER NULL,
    centroDeFacturacion_id INTEGER NULL REFERENCES CentrosDeFacturacion(id),
    cliente_id INTEGER NULL REFERENCES Clientes(id),
    fechaFactura DATETIME NOT NULL,
    tipoComprobanteAfip_ids INTEGER NOT NULL,
    puntoDeVenta INTEGER NULL,
    numeroDeComprobanteAfip INTEGER NULL,
    tipoDeDocumento_ids INTEGER NULL,
    subTotalFacturaSinIVA DECIMAL NULL,
    ivaDiscriminadoFactura DECIMAL NULL,
    montoTotal DECIMAL NOT NULL DEFAULT 0,
    resultado INTEGER NULL,
    mensaje TEXT,
    observaciones TEXT,
    caeAfip TEXT,
    vencimientoCae DATETIME NULL,
    vencimientoComprobante DATETIME NULL,
    codigoDeBarras TEXT,
    esPapel BIT NOT NULL DEFAULT 0,
    eliminado BIT NOT NULL DEFAULT 0,
    archivoPdf TEXT,
    archivoPdfDuplicado TEXT
);

CREATE VIEW VIEW_ComprobantesFiscales AS
SELECT f.id, f.fechaFactura, cf.cuit AS cuitEmisor, f.tipoComprobanteAfip_ids, v.valorTexto AS tipoComprobanteAfip,
       CASE WHEN f.numeroDeComprobanteAfip IS NOT NULL THEN printf('%08d', f.numeroDeComprobanteAfip) END AS numeroComprobante,
       CASE WHEN f.puntoDeVenta IS NOT NULL THEN printf('%04d', f.puntoDeVenta) END AS puntoDeVenta, c.nombreCliente,
       c.domicilioCompleto AS domicilioCliente, IFNULL(c.condicionIva_ids, 0) AS condicionIvaCliente_ids, iv.valorTexto AS condicionIvaCliente,
       f.caeAfip, strftime('%d/%m/%Y', f.vencimientoCae) AS vencimientoCae, strftime('%d/%m/%Y', f.vencimientoComprobante) AS vencimientoComprobante,
       IFNULL(f.codigoDeBarras, fa.codigoAfip) AS codigoDeBarras, f.subTotalFacturaSinIVA, 0 AS descuentoFactura, f.subTotalFacturaSinIVA AS subtotalConDescuentoSinIva, f.ivaDiscriminadoFactura,
       f.montoTotal, f.ajusteFacturacion_id, f.factura_id, f.eliminado, f.tipoDeDocumento_ids, f.numeroDeComprobanteAfip, f.centroDeFacturacion_id,
       f.esPapel, f.cliente_id, f.archivoPdf, f.archivoPdfDuplicado
FROM ComprobantesFiscales f
LEFT JOIN Facturas fa ON fa.id = f.factura_id
LEFT JOIN CentrosDeFacturacion cf ON cf.id = f.centroDeFacturacion_id
LEFT JOIN VIEW_Clientes c ON c.cliente_id = f.cliente_id
LEFT JOIN ValoresTablasSatelites v ON v.tablaSatelites_id = 610 AND v.valor_ids = f.tipoComprobanteAfip_ids
LEFT JOIN ValoresTablasSatelites iv ON iv.tablaSatelites_id = 60 AND iv.valor_ids = c.condicionIva_ids;

-- An invoice: tipoFactura_ids (satellite 70) follows the client's IVA condition; estadoFactura_ids: satellite 220;
-- codigoAfip is the payment barcode (007's GeneradorDeCodigoDeBarras); facturaElectronica_id the ComprobantesFiscales row
CREATE TABLE Facturas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nroFactura TEXT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    fechaFactura DATETIME NOT NULL,
    procesoFacturacion_id INTEGER NULL REFERENCES ProcesosFacturacion(id),
    tipoFactura_ids INTEGER NOT NULL,
    centroFacturacion_id INTEGER NULL REFERENCES CentrosDeFacturacion(id),
    montoFacturaTotal DECIMAL NOT NULL DEFAULT 0,
    montoFacturaIVA DECIMAL NOT NULL DEFAULT 0,
    montoTotalNeto DECIMAL NOT NULL DEFAULT 0,
    montoExcento DECIMAL NOT NULL DEFAULT 0,
    fechaVencimiento1 DATETIME NULL, fechaVencimiento2 DATETIME NULL, fechaVencimiento3 DATETIME NULL,
    interesVencimiento2 DECIMAL NULL, interesVencimiento3 DECIMAL NULL,
    estadoFactura_ids INTEGER NOT NULL DEFAULT 1,
    leyenda1 TEXT, leyenda2 TEXT, leyenda3 TEXT, leyenda4 TEXT,
    codigoAfip TEXT,
    eliminada BIT NOT NULL DEFAULT 0,
    pathFactura TEXT,
    facturaElectronica_id INTEGER NULL REFERENCES ComprobantesFiscales(id),
    facturarAfip BIT NOT NULL DEFAULT 0,
    pathFacturaDuplicado TEXT,
    entregadaPapel BIT NOT NULL DEFAULT 0, entregadaEmail BIT NOT NULL DEFAULT 0,
    fechaEntregadaPapel DATETIME NULL, fechaEntregadaEmail DATETIME NULL,
    impresa BIT NOT NULL DEFAULT 0
);

-- precioUnitario includes VAT at factorIVA; articuloVendido_id is the sold item it bills (an item is billed once)
CREATE TABLE ItemsFacturas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    factura_id INTEGER NOT NULL REFERENCES Facturas(id),
    ventaEntrega_id INTEGER NULL REFERENCES VentasEntregas(id),
    articuloVendido_id INTEGER NULL REFERENCES ArticulosXVentasEntregas(id),
    tipoItem_id INTEGER NOT NULL,
    articuloComodato_id INTEGER NULL, articuloAbonoExcedente_id INTEGER NULL, articuloLista_id INTEGER NULL, abono_id INTEGER NULL,
    factorIVA DECIMAL NOT NULL DEFAULT 0,
    descriptionItem TEXT,
    codigoInterno TEXT,
    precioUnitario DECIMAL NOT NULL DEFAULT 0,
    cantidad INTEGER NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_ItemsFacturas AS
SELECT i.id, i.factura_id, i.tipoItem_id, i.articuloComodato_id, i.articuloAbonoExcedente_id, i.articuloLista_id, i.abono_id, i.factorIVA,
       i.descriptionItem, i.codigoInterno, i.precioUnitario, i.cantidad, ROUND(i.precioUnitario / (1 + i.factorIVA), 2) AS precioUnitarioSinIva,
       ROUND(i.precioUnitario * i.cantidad, 2) AS subtotal,
       ROUND(i.precioUnitario * i.cantidad, 2) - ROUND(i.precioUnitario * i.cantidad / (1 + i.factorIVA), 2) AS subtotalIva,
       ROUND(i.precioUnitario * i.cantidad / (1 + i.factorIVA), 2) AS subtotalSinIva
FROM ItemsFacturas i;

-- Collections of an invoice; a credit note imputed to it is one (notaDeCredito_id)
CREATE TABLE CobrosFacturas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    factura_id INTEGER NOT NULL REFERENCES Facturas(id),
    fechaCobro DATETIME NOT NULL,
    fechaAlta DATETIME NOT NULL,
    cobradorUsuario_id INTEGER NOT NULL DEFAULT 0,
    montoCobro DECIMAL NOT NULL,
    liquidado BIT NOT NULL DEFAULT 0,
    recibo_id INTEGER NULL,
    visita_id INTEGER NOT NULL DEFAULT 0,
    notaDeCredito_id INTEGER NULL REFERENCES NotasDeCredito(id),
    formaDeCobro_ids INTEGER NOT NULL DEFAULT 0,
    hojaDeRuta_id INTEGER NULL,
    cheque_id INTEGER NULL REFERENCES Cheques(id),
    deposito_id INTEGER NULL REFERENCES Depositos(id),
    -- The tax withholdings the client kept, part of montoCobro: the invoice goes down by them, but no money is handed in for them
    retencionIVA DECIMAL NOT NULL DEFAULT 0, retencionIngresosBrutos DECIMAL NOT NULL DEFAULT 0, retencionSUSS DECIMAL NOT NULL DEFAULT 0,
    retencionGanancias DECIMAL NOT NULL DEFAULT 0, retencionComInd DECIMAL NOT NULL DEFAULT 0, retencionOtras DECIMAL NOT NULL DEFAULT 0,
    totalRetenciones DECIMAL GENERATED ALWAYS AS (retencionIVA + retencionIngresosBrutos + retencionSUSS + retencionGanancias + retencionComInd + retencionOtras) VIRTUAL
);

CREATE VIEW VIEW_Facturas AS
SELECT f.id, f.nroFactura, f.fechaFactura, t.valorTexto AS tipoFactura, f.montoFacturaTotal, f.montoTotalNeto, f.montoFacturaIVA, f.montoExcento,
       f.montoTotalNeto - f.montoExcento AS montoGravado, f.fechaVencimiento1, f.fechaVencimiento2, f.fechaVencimiento3,
       IFNULL((SELECT SUM(montoCobro) FROM CobrosFacturas WHERE factura_id = f.id), 0) AS cobrado,
       f.montoFacturaTotal - IFNULL((SELECT SUM(montoCobro) FROM CobrosFacturas WHERE factura_id = f.id), 0)
       - IFNULL((SELECT SUM(CASE a.tipoAjuste_ids WHEN 2 THEN -1 ELSE 1 END * ROUND(i.precioUnitario * i.cantidad, 2)) FROM AjustesFacturacion a
                 JOIN ItemsAjusteFacturacion i ON i.ajusteFacturacion_id = a.id WHERE a.factura_id = f.id), 0) AS saldoPendiente,
       f.cliente_id, e.valorTexto AS estadoFactura, f.interesVencimiento2, f.interesVencimiento3, f.estadoFactura_ids, f.leyenda1, f.leyenda2, f.leyenda3,
       f.leyenda4, f.codigoAfip, f.eliminada, f.pathFactura, f.facturaElectronica_id, cf.resultado, cf.mensaje, cf.caeAfip AS cae,
       cf.numeroDeComprobanteAfip AS numeroComprobante, cf.vencimientoCae AS fechaVencimientoCae, cf.vencimientoComprobante AS fechaVencimientoComprobante,
       cf.observaciones, f.facturarAfip, cf.puntoDeVenta, cf.tipoComprobanteAfip_ids AS tipoComprobanteAfip, f.pathFacturaDuplicado, f.entregadaPapel,
       f.entregadaEmail, f.fechaEntregadaPapel, f.fechaEntregadaEmail, f.impresa,
       (SELECT MAX(a.id) FROM AjustesFacturacion a WHERE a.factura_id = f.id AND a.tipoAjuste_ids = 2) AS notaDeDebitoAjusteId
FROM Facturas f
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 70 AND t.valor_ids = f.tipoFactura_ids
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 220 AND e.valor_ids = f.estadoFactura_ids
LEFT JOIN ComprobantesFiscales cf ON cf.id = f.facturaElectronica_id;

CREATE VIEW VIEW_CobrosFacturas AS
SELECT c.nombreCliente, c.domicilioCompleto, k.id, k.factura_id, k.fechaCobro, k.fechaAlta, k.cobradorUsuario_id, k.montoCobro, k.liquidado, k.recibo_id,
       k.visita_id, k.notaDeCredito_id, k.formaDeCobro_ids, IFNULL(fp.valorTexto, CASE WHEN k.notaDeCredito_id IS NULL THEN NULL ELSE 'Nota de crédito' END) AS formaDeCobro,
       k.hojaDeRuta_id, f.cliente_id, f.nroFactura, f.fechaVencimiento1, f.fechaVencimiento2, f.fechaVencimiento3, f.tipoFactura, ff.tipoFactura_ids
FROM CobrosFacturas k
JOIN VIEW_Facturas f ON f.id = k.factura_id
JOIN Facturas ff ON ff.id = k.factura_id
JOIN VIEW_Clientes c ON c.cliente_id = f.cliente_id
LEFT JOIN ValoresTablasSatelites fp ON fp.tablaSatelites_id = 380 AND fp.valor_ids = k.formaDeCobro_ids;

-- A billing adjustment of an invoice: tipoAjuste_ids 1 credit note, 2 debit note (satellite 590); its items carry their price with VAT
CREATE TABLE AjustesFacturacion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    factura_id INTEGER NULL REFERENCES Facturas(id),
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    textoEnMovimiento TEXT,
    comentarios TEXT,
    tipoAjuste_ids INTEGER NOT NULL,
    motivoAjuste_ids INTEGER NOT NULL DEFAULT 0,
    comprobanteAfip BIT NOT NULL DEFAULT 0,
    fechaCreacion DATETIME NOT NULL,
    creadoPor INTEGER NOT NULL DEFAULT 0,
    facturaElectronica_id INTEGER NULL REFERENCES ComprobantesFiscales(id),
    pathArchivo TEXT, pathArchivoDuplicado TEXT,
    anulacionDeFactura BIT NOT NULL DEFAULT 0,
    liberarVentasParaFacturar BIT NOT NULL DEFAULT 0,
    fechaEntregadaPapel DATETIME NULL, fechaEntregadaEmail DATETIME NULL, fechaEntregadaConfirmadaEmail DATETIME NULL,
    impresa BIT NOT NULL DEFAULT 0
);

CREATE TABLE ItemsAjusteFacturacion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    ajusteFacturacion_id INTEGER NOT NULL REFERENCES AjustesFacturacion(id),
    itemFactura_id INTEGER NULL,
    articulo_id INTEGER NULL,
    precioUnitario DECIMAL NOT NULL DEFAULT 0,
    cantidad INTEGER NOT NULL DEFAULT 0,
    factorIVA DECIMAL NOT NULL DEFAULT 0,
    descriptionItem TEXT,
    codigoInterno TEXT
);

CREATE VIEW VIEW_AjustesFacturacion AS
SELECT ta.valorTexto AS tipoAjuste, ma.valorTexto AS motivoAjuste, u.nombreApellido, a.id, a.factura_id, a.textoEnMovimiento, a.comentarios, a.tipoAjuste_ids,
       a.motivoAjuste_ids, a.comprobanteAfip, a.fechaCreacion, a.creadoPor, a.facturaElectronica_id, NULL AS saldoDisponible,
       IFNULL(t.total, 0) AS totalAjuste, IFNULL(t.neto, 0) AS totalNeto, IFNULL(t.total, 0) - IFNULL(t.neto, 0) AS totalIva, 0 AS totalCobrado,
       f.montoExcento, f.montoGravado, f.nroFactura, f.codigoAfip, f.cae, f.numeroComprobante, IFNULL(f.fechaFactura, a.fechaCreacion) AS fechaFactura,
       f.tipoFactura, IFNULL(f.montoFacturaTotal, 0) AS montoFacturaTotal, a.cliente_id, cf.resultado AS resultadoSolicitudAfip,
       cf.caeAfip AS caeComprobanteAjuste, cf.numeroDeComprobanteAfip AS numeroComprobanteAjusteAfip, cf.vencimientoCae AS fechaVencimientoCaeAjuste,
       cf.vencimientoComprobante AS fechaVencimientoComprobanteAjuste, cf.observaciones AS observacionesAjuste, cf.mensaje AS mensajeAjuste,
       cf.puntoDeVenta AS puntoDeVentaAjuste, cf.tipoComprobanteAfip_ids AS tipoComprobanteAfipAjuste, tc.valorTexto AS tipoComprobante, a.pathArchivo,
       a.pathArchivoDuplicado, a.anulacionDeFactura, a.liberarVentasParaFacturar, a.fechaEntregadaEmail, a.fechaEntregadaPapel, a.impresa
FROM AjustesFacturacion a
LEFT JOIN (SELECT ajusteFacturacion_id, SUM(ROUND(precioUnitario * cantidad, 2)) AS total, SUM(ROUND(precioUnitario * cantidad / (1 + factorIVA), 2)) AS neto
           FROM ItemsAjusteFacturacion GROUP BY ajusteFacturacion_id) t ON t.ajusteFacturacion_id = a.id
LEFT JOIN VIEW_Facturas f ON f.id = a.factura_id
LEFT JOIN ComprobantesFiscales cf ON cf.id = a.facturaElectronica_id
LEFT JOIN ValoresTablasSatelites ta ON ta.tablaSatelites_id = 590 AND ta.valor_ids = a.tipoAjuste_ids
LEFT JOIN ValoresTablasSatelites ma ON ma.tablaSatelites_id = 600 AND ma.valor_ids = a.motivoAjuste_ids
LEFT JOIN ValoresTablasSatelites tc ON tc.tablaSatelites_id = 610 AND tc.valor_ids = cf.tipoComprobanteAfip_ids
LEFT JOIN Usuarios u ON u.id = a.creadoPor;

-- The client's billing account: tipoMovimientosFacturacion_ids is BusinessEntities.eTiposMovimientosFacturacion (1 an invoice,
-- 3 an adjustment or a credit note imputed); saldoActual = what the client owes on its invoices after the movement
CREATE TABLE MovimientosCuentasFacturacion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    eventoDescripcion TEXT,
    tipoMovimientosFacturacion_ids INTEGER NOT NULL,
    fechaMovimiento DATETIME NOT NULL,
    debitoCuenta DECIMAL NULL,
    creditoCuenta DECIMAL NULL,
    saldoAnterior DECIMAL NOT NULL DEFAULT 0,
    saldoActual DECIMAL NOT NULL DEFAULT 0,
    factura_id INTEGER NULL REFERENCES Facturas(id),
    cobroFactura_id INTEGER NULL REFERENCES CobrosFacturas(id),
    recibo_id INTEGER NULL,
    ordenTransaccion INTEGER NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_MovimientosFacturas AS
SELECT m.eventoDescripcion, m.fechaMovimiento, f.nroFactura, m.debitoCuenta, m.creditoCuenta, m.saldoActual, NULL AS nroRecibo, m.cliente_id, m.recibo_id,
       m.tipoMovimientosFacturacion_ids, m.cobroFactura_id, m.factura_id, m.id
FROM MovimientosCuentasFacturacion m
LEFT JOIN Facturas f ON f.id = m.factura_id;

-- An adjustment of the consumption account: tipoAjuste_ids 1 credit, 2 debit (satellite 590)
CREATE TABLE AjustesCuenta (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    textoEnMovimiento TEXT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    montoAjuste DECIMAL NOT NULL,
    tipoAjuste_ids INTEGER NOT NULL,
    facturar BIT NOT NULL DEFAULT 0,
    creadoPor INTEGER NOT NULL DEFAULT 0,
    fechaCreacion DATETIME NOT NULL,
    motivoAjuste_ids INTEGER NOT NULL DEFAULT 0,
    comentarios TEXT,
    fechaAjuste DATETIME NOT NULL
);

CREATE VIEW VIEW_AjustesCuenta AS
SELECT a.id, a.textoEnMovimiento, a.cliente_id, a.montoAjuste, a.tipoAjuste_ids, a.facturar, a.creadoPor, a.fechaCreacion, a.motivoAjuste_ids,
       ta.valorTexto AS tipoAjuste, ma.valorTexto AS motivoAjuste, a.comentarios, u.nombreApellido, a.fechaAjuste, c.nombreCliente
FROM AjustesCuenta a
JOIN Clientes c ON c.id = a.cliente_id
LEFT JOIN ValoresTablasSatelites ta ON ta.tablaSatelites_id = 590 AND ta.valor_ids = a.tipoAjuste_ids
LEFT JOIN ValoresTablasSatelites ma ON ma.tablaSatelites_id = 600 AND ma.valor_ids = a.motivoAjuste_ids
LEFT JOIN Usuarios u ON u.id = a.creadoPor;

-- The consumption account's movements name the account adjustment they come from
ALTER TABLE MovimientosCuentasConsumos ADD COLUMN ajustesCuenta_id INTEGER NULL REFERENCES AjustesCuenta(id);

CREATE VIEW VIEW_MovimientosConsumos AS
SELECT m.id, m.eventoDescripcion, m.fechaMovimiento, m.debitoCuenta, m.creditoCuenta, m.saldoActual, c.nroRecibo, v.nroRemito, m.remito_id, m.recibo_id,
       m.cliente_id, m.ordenTransaccion, m.ventaEntrega_id, m.cobroCuenta_id, NULL AS Expr1, NULL AS Expr2, m.tipoMovimientosCuentasConsumos_ids, m.ajustesCuenta_id
FROM MovimientosCuentasConsumos m
LEFT JOIN CobrosConsumos c ON c.id = m.cobroCuenta_id
LEFT JOIN VentasEntregas v ON v.id = m.ventaEntrega_id;

-- Yard checks of trucks leaving and returning, route expenses, load planning
-- A yard check of a route sheet: tipoEvento_ids TiposDeControlDePlaya (1 Salida, 2 Entrada), estadoControlDePlaya_ids
-- EstadosControlDePlaya (1 Aprobado, 2 Pendiente, 3 Rechazado); a return check points at the sheet's departure check
CREATE TABLE ControlesDePlaya (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    fechaHora DATETIME NOT NULL,
    usuarioControla_id INTEGER NULL REFERENCES Usuarios(id),
    hojaDeRuta_id INTEGER NOT NULL REFERENCES HojasDeRuta(id),
    tipoEvento_ids INTEGER NOT NULL,
    controlDePlayaSalida_id INTEGER NULL REFERENCES ControlesDePlaya(id),
    pathRemito TEXT,
    kilometrosRodado INTEGER NOT NULL DEFAULT 0,
    comentarios TEXT,
    estadoControlDePlaya_ids INTEGER NOT NULL DEFAULT 2,
    usuarioAprueba_id INTEGER NULL REFERENCES Usuarios(id),
    fechaHoraAprobacion DATETIME NULL
);

-- The counted articles of a check
CREATE TABLE ArticulosXControlDePlaya (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    controlDePlaya_id INTEGER NOT NULL REFERENCES ControlesDePlaya(id),
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    cantidadVacios INTEGER NOT NULL DEFAULT 0,
    cantidadLlenos INTEGER NOT NULL DEFAULT 0,
    cantidadFallados INTEGER NOT NULL DEFAULT 0
);

-- The dispensers seen on the truck at a check
CREATE TABLE DispensersXControlDePlaya (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    controlDePlaya_id INTEGER NOT NULL REFERENCES ControlesDePlaya(id),
    dispenser_id INTEGER NOT NULL REFERENCES Dispensers(id)
);

CREATE VIEW VIEW_ControlesDePlaya AS
SELECT c.id, c.fechaHora, c.usuarioControla_id, h.reparto_id, c.hojaDeRuta_id, c.tipoEvento_ids, c.controlDePlayaSalida_id,
       r.nombreReparto, u.nombreApellido AS usuarioControlla,
       CASE c.tipoEvento_ids WHEN 1 THEN 'Salida' WHEN 2 THEN 'Entrada' END AS evento,
       s.fechaHora AS fechaHoraSalida, us.nombreApellido AS usuarioControlaSalida,
       CASE s.tipoEvento_ids WHEN 1 THEN 'Salida' WHEN 2 THEN 'Entrada' END AS eventoSalida,
       c.pathRemito, h.fechaRuta, c.kilometrosRodado, c.comentarios, c.estadoControlDePlaya_ids, c.usuarioAprueba_id,
       c.fechaHoraAprobacion, ua.nombreApellido AS usuarioAprueba,
       CASE c.estadoControlDePlaya_ids WHEN 1 THEN 'Aprobado' WHEN 2 THEN 'Pendiente' WHEN 3 THEN 'Rechazado' END AS estadoControlDePlaya
FROM ControlesDePlaya c
JOIN HojasDeRuta h ON h.id = c.hojaDeRuta_id
JOIN Repartos r ON r.id = h.reparto_id
LEFT JOIN Usuarios u ON u.id = c.usuarioControla_id
LEFT JOIN ControlesDePlaya s ON s.id = c.controlDePlayaSalida_id
LEFT JOIN Usuarios us ON us.id = s.usuarioControla_id
LEFT JOIN Usuarios ua ON ua.id = c.usuarioAprueba_id;

CREATE VIEW VIEW_ArticulosXControlDePlaya AS
SELECT x.id, x.controlDePlaya_id, x.articulo_id, x.cantidadVacios, x.cantidadLlenos, x.cantidadFallados, a.codigoInterno,
       a.nombreArticulo, a.tipoEnvase, a.tipoEnvase_ids, a.cantidadXPack, a.rubroArticulo, a.medidaUnidad, a.unidadArticulo,
       c.hojaDeRuta_id, c.tipoEvento_ids, a.pesoKilos, a.tipoArticulo, a.tipoArticulo_ids
FROM ArticulosXControlDePlaya x
JOIN ControlesDePlaya c ON c.id = x.controlDePlaya_id
JOIN VIEW_Articulos a ON a.id = x.articulo_id;

-- An expense of a route sheet; tipoGasto_ids: value of satellite table 390 (Tipos de gastos)
CREATE TABLE GastosReparto (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    tipoGasto_ids INTEGER NOT NULL,
    monto DECIMAL NOT NULL,
    hojaDeRuta_id INTEGER NOT NULL REFERENCES HojasDeRuta(id),
    descripcionGasto TEXT
);

CREATE VIEW VIEW_GastosReparto AS
SELECT g.id, g.monto, g.hojaDeRuta_id, h.reparto_id, r.nombreReparto, d.valorTexto AS dia, h.fechaRuta, t.valorTexto AS tipoGasto,
       g.descripcionGasto, g.tipoGasto_ids
FROM GastosReparto g
JOIN HojasDeRuta h ON h.id = g.hojaDeRuta_id
JOIN Repartos r ON r.id = h.reparto_id
LEFT JOIN ValoresTablasSatelites d ON d.tablaSatelites_id = 90 AND d.valor_ids = h.dia_ids
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 390 AND t.valor_ids = g.tipoGasto_ids;

-- A load plan per date, the reference dates it was calculated from, and its quantities per route and article
CREATE TABLE PlanificacionesDeCarga (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    fechaDeCarga DATETIME NOT NULL,
    factor DECIMAL NOT NULL,
    fechaDeGeneracion DATETIME NOT NULL,
    usuarioGenera_id INTEGER NOT NULL REFERENCES Usuarios(id)
);

CREATE TABLE FechasXPlanificacionDeCarga (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    planificacion_id INTEGER NOT NULL REFERENCES PlanificacionesDeCarga(id),
    fecha DATETIME NOT NULL
);

CREATE TABLE ArticulosXPlanificacionDeCarga (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    planificacion_id INTEGER NOT NULL REFERENCES PlanificacionesDeCarga(id),
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    reparto_id INTEGER NOT NULL REFERENCES Repartos(id),
    cantidadCalculada INTEGER NOT NULL,
    cantidadFinal INTEGER NOT NULL
);

CREATE VIEW VIEW_PlanificacionDeCarga AS
SELECT p.id, p.fechaDeCarga, p.factor, p.fechaDeGeneracion, p.usuarioGenera_id, u.nombreApellido AS usuario
FROM PlanificacionesDeCarga p
LEFT JOIN Usuarios u ON u.id = p.usuarioGenera_id;

CREATE VIEW VIEW_ArticulosXPlanificacionDeCarga AS
SELECT x.id, x.planificacion_id, x.articulo_id, x.reparto_id, x.cantidadCalculada, x.cantidadFinal, a.codigoInterno, a.nombreArticulo,
       a.pesoKilos, a.cantidadXPack, a.tipoEnvase_ids, a.tipoEnvase, a.unidadArticulo, a.medidaUnidad, r.nombreReparto
FROM ArticulosXPlanificacionDeCarga x
JOIN VIEW_Articulos a ON a.id = x.articulo_id
JOIN Repartos r ON r.id = x.reparto_id;

-- Incidents with their orders and coordinates requests, container loans and returns, stock requests
-- Orders: tipoPedido_ids is a value of table 320, estadoPedido_ids of table 330; reparto_id and fechaPlanificadaAtencion plan the
-- visit and hojaDeRuta_id is the route sheet that took it in
CREATE TABLE Pedidos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    clienteFactura_id INTEGER NOT NULL REFERENCES Clientes(id),
    clienteAVisitar_id INTEGER NOT NULL REFERENCES Clientes(id),
    fechaRecepcion DATETIME NOT NULL,
    usuarioRegistra INTEGER NOT NULL,
    tipoPedido_ids INTEGER NOT NULL DEFAULT 0,
    comentarios TEXT,
    asignarHojaDeRuta BIT NOT NULL DEFAULT 0,
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id),
    reparto_id INTEGER NULL REFERENCES Repartos(id),
    fechaPlanificadaAtencion DATETIME NULL,
    estadoPedido_ids INTEGER NOT NULL DEFAULT 0,
    fechaRealAtencion DATETIME NULL,
    repartoIdRealAtencion INTEGER NULL REFERENCES Repartos(id),
    comentariosAtencion TEXT,
    enviadoAMovil BIT NOT NULL DEFAULT 0
);

CREATE VIEW VIEW_Pedido AS
SELECT p.id, c.nombreCliente, c.domicilioCompleto, p.clienteFactura_id, p.clienteAVisitar_id, p.fechaRecepcion, u.nombreApellido, u.userName,
       p.usuarioRegistra, p.tipoPedido_ids, t.valorTexto AS tipoPedido, p.asignarHojaDeRuta, p.hojaDeRuta_id, p.reparto_id,
       p.fechaPlanificadaAtencion, p.estadoPedido_ids, e.valorTexto AS estadoPedido, p.fechaRealAtencion, r.nombreReparto AS repartoPlanifiicado,
       p.repartoIdRealAtencion, rr.nombreReparto AS repartoRealAtencion, p.enviadoAMovil
FROM Pedidos p
JOIN VIEW_Clientes c ON c.cliente_id = p.clienteAVisitar_id
LEFT JOIN Usuarios u ON u.id = p.usuarioRegistra
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 320 AND t.valor_ids = p.tipoPedido_ids
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 330 AND e.valor_ids = p.estadoPedido_ids
LEFT JOIN Repartos r ON r.id = p.reparto_id
LEFT JOIN Repartos rr ON rr.id = p.repartoIdRealAtencion;

-- An incident: type, state, severity, subtype and owner group are values of tables 500, 510, 520, 530 and 900; an order incident
-- has its order (pedido_id), a technical-service one its service order (servicioTecnico_id); deleting one sets eliminado
CREATE TABLE Incidentes (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    fechaHoraRegistro DATETIME NOT NULL,
    usuarioRegistra INTEGER NOT NULL,
    cliente_id INTEGER NULL REFERENCES Clientes(id),
    titulo TEXT,
    descripcion TEXT,
    tipoIncidente_ids INTEGER NOT NULL,
    severidad_ids INTEGER NOT NULL DEFAULT 0,
    pedido_id INTEGER NULL REFERENCES Pedidos(id),
    usuarioResponsable_id INTEGER NULL REFERENCES Usuarios(id),
    fechaCierreEstimado DATETIME NULL,
    fechaCierreReal DATETIME NULL,
    estadoIncidente_ids INTEGER NOT NULL,
    eliminado BIT NOT NULL DEFAULT 0,
    subTipoIncidente_ids INTEGER NOT NULL DEFAULT 0,
    clientePadre_id INTEGER NULL,
    servicioTecnico_id INTEGER NULL,
    incidenteRelacionado INTEGER NULL REFERENCES Incidentes(id),
    grupoResponsable_ids INTEGER NULL,
    fechaCierreEstimadoReplanificada DATETIME NULL
);

-- A request to take a client's coordinates on the route (incident subtype 100); latitud and longitud stay empty until taken
CREATE TABLE SolicitudesDeTomaDeCoordenadas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NULL REFERENCES Clientes(id),
    latitud TEXT,
    longitud TEXT,
    incidente_id INTEGER NULL REFERENCES Incidentes(id),
    fechaSolicitud DATETIME NOT NULL
);

-- esParaAprobacion: the incident waits for approval (state 6)
CREATE VIEW VIEW_Incidente AS
SELECT i.id, i.fechaHoraRegistro, i.usuarioRegistra AS usuarioRegistraId, i.cliente_id, i.titulo, i.descripcion, i.tipoIncidente_ids,
       i.severidad_ids, i.pedido_id, IFNULL(i.usuarioResponsable_id, 0) AS usuarioResponsable_id, i.fechaCierreEstimado, i.fechaCierreReal,
       i.estadoIncidente_ids, i.eliminado, ur.nombreApellido AS usuarioRegistra, us.nombreApellido AS usuarioResponsable, p.repartoRealAtencion,
       p.fechaRealAtencion, p.estadoPedido, p.fechaPlanificadaAtencion, p.repartoPlanifiicado, c.nombreCliente AS cliente,
       sv.valorTexto AS severidad, ti.valorTexto AS tipoIncidente, es.valorTexto AS estadoIncidente, i.servicioTecnico_id,
       i.subTipoIncidente_ids, i.clientePadre_id, st.valorTexto AS subtipoIncidente, i.estadoIncidente_ids = 6 AS esParaAprobacion,
       (SELECT MAX(s.id) FROM SolicitudesDeTomaDeCoordenadas s WHERE s.incidente_id = i.id) AS solTomaCoordenadas_id, i.incidenteRelacionado,
       c.domicilioCompleto AS domicilioResumen, c.fechaUltimaEnvases, c.fechaUltimaDevoluciones, c.fechaUltimoCobroConsumos,
       c.fechaUltimoCobroFactura, c.fechaUtlimaEntrega, g.valorTexto AS grupoResponsable, i.grupoResponsable_ids,
       i.fechaCierreEstimadoReplanificada
FROM Incidentes i
LEFT JOIN VIEW_Clientes c ON c.cliente_id = i.cliente_id
LEFT JOIN Usuarios ur ON ur.id = i.usuarioRegistra
LEFT JOIN Usuarios us ON us.id = i.usuarioResponsable_id
LEFT JOIN VIEW_Pedido p ON p.id = i.pedido_id
LEFT JOIN ValoresTablasSatelites ti ON ti.tablaSatelites_id = 500 AND ti.valor_ids = i.tipoIncidente_ids
LEFT JOIN ValoresTablasSatelites es ON es.tablaSatelites_id = 510 AND es.valor_ids = i.estadoIncidente_ids
LEFT JOIN ValoresTablasSatelites sv ON sv.tablaSatelites_id = 520 AND sv.valor_ids = i.severidad_ids
LEFT JOIN ValoresTablasSatelites st ON st.tablaSatelites_id = 530 AND st.valor_ids = i.subTipoIncidente_ids
LEFT JOIN ValoresTablasSatelites g ON g.tablaSatelites_id = 900 AND g.valor_ids = i.grupoResponsable_ids;

-- Of a loan, the units given back against it, oldest loan first: ActualizarPrestamos recomputes it from the returns
ALTER TABLE PrestamosDevoluciones ADD COLUMN cantidadDevuelta INTEGER NOT NULL DEFAULT 0;

-- Loans (tipoAccion_ids 1) with what is still owed of each, and returns (0)
CREATE VIEW VIEW_PrestamosDevolucionesEnvases AS
SELECT p.id, CASE p.tipoAccion_ids WHEN 1 THEN 'Préstamo' ELSE 'Devolución' END AS evento, p.tipoAccion_ids, p.articulo_id, p.cantidad,
       CASE p.tipoAccion_ids WHEN 1 THEN p.cantidadDevuelta ELSE p.cantidad END AS cantidadDevueltos,
       CASE p.tipoAccion_ids WHEN 1 THEN p.cantidad - p.cantidadDevuelta END AS cantidadAdeudada, p.cliente_id, p.hojaDeRuta_id, p.fechaHora,
       p.usuario_id, u.nombreApellido AS usuarioEvento, c.nombreCliente AS cliente, a.nombreArticulo, a.codigoInterno AS codigoInternoArt,
       p.clienteFactura_id, IFNULL(h.reparto_id, c.reparto_id) AS reparto_id, p.visita_id, p.liquidada, p.prestamo_id, p.fechaVencimiento,
       0 AS esAjusteEnComodato
FROM PrestamosDevoluciones p
JOIN Clientes c ON c.id = p.cliente_id
JOIN Articulos a ON a.id = p.articulo_id
LEFT JOIN Usuarios u ON u.id = p.usuario_id
LEFT JOIN HojasDeRuta h ON h.id = p.hojaDeRuta_id
WHERE p.eliminado = 0;

-- A client's comodato of a returnable container; cantidadEnCliente: what his stored loans of that article leave at the client (NULL without any)
CREATE VIEW VIEW_EnvasesPorComodato AS
SELECT c.id, c.cantidad AS cantidadComodato, c.fechaAlta, c.precio, p.cantidadAdeudada AS cantidadEnCliente, c.cliente_id, a.codigoInterno, c.articulo_id,
       a.nombreArticulo
FROM ComodatosXCliente c
JOIN Articulos a ON a.id = c.articulo_id AND a.tipoEnvase_ids = 1
LEFT JOIN VIEW_PrestamosDeEnvasesAcumulado p ON p.cliente_id = c.cliente_id AND p.articulo_id = c.articulo_id
WHERE c.activo = 1;

-- Stock requests: type, state and reason are values of tables 760, 770 and 790; prestamo_id is the loan a request offsets
CREATE TABLE SolicitudesDeStock (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    tipoSolicitud_ids INTEGER NOT NULL,
    cantidad INTEGER NOT NULL,
    esRelevamiento BIT NOT NULL DEFAULT 0,
    usuario_id INTEGER NOT NULL,
    fecha DATETIME NOT NULL,
    estadoSolicitud_ids INTEGER NOT NULL,
    usuarioAprueba_id INTEGER NULL REFERENCES Usuarios(id),
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id),
    motivoDeSolicitud_ids INTEGER NOT NULL DEFAULT 0,
    prestamo_id INTEGER NULL REFERENCES PrestamosDevoluciones(id)
);

CREATE VIEW VIEW_SolicitudDeStock AS
SELECT s.id, s.cliente_id, s.tipoSolicitud_ids, s.cantidad, s.esRelevamiento, s.usuario_id, s.fecha, s.estadoSolicitud_ids, s.usuarioAprueba_id,
       s.hojaDeRuta_id, c.nombreCliente, t.valorTexto AS tipoSolicitud, e.valorTexto AS estadoSolicitud, u.nombreApellido AS usuarioRegistra,
       ua.nombreApellido AS usuarioAprueba, s.articulo_id, a.codigoInterno, a.nombreArticulo, s.motivoDeSolicitud_ids,
       m.valorTexto AS motivoDeSolicitud, IFNULL(h.reparto_id, c.reparto_id) AS reparto_id, r.nombreReparto
FROM SolicitudesDeStock s
JOIN Clientes c ON c.id = s.cliente_id
JOIN Articulos a ON a.id = s.articulo_id
LEFT JOIN Usuarios u ON u.id = s.usuario_id
LEFT JOIN Usuarios ua ON ua.id = s.usuarioAprueba_id
LEFT JOIN HojasDeRuta h ON h.id = s.hojaDeRuta_id
LEFT JOIN Repartos r ON r.id = IFNULL(h.reparto_id, c.reparto_id)
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 760 AND t.valor_ids = s.tipoSolicitud_ids
LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 770 AND e.valor_ids = s.estadoSolicitud_ids
LEFT JOIN ValoresTablasSatelites m ON m.tablaSatelites_id = 790 AND m.valor_ids = s.motivoDeSolicitud_ids;

-- Technical service orders, their dispensers and solutions, dispenser maintenances with their activities,
-- spare parts and measurements
-- An order: estadoServicioTecnico_ids is EstadosDeServicioTecnico (table 710); reparto_id and fechaVisitaPlanificada plan it;
-- archivoFirmaComprobanteDeServicio is the file of the signature posted by the technician's handheld
CREATE TABLE ServiciosTecnicos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NULL REFERENCES Clientes(id),
    dispenser_id INTEGER NULL REFERENCES Dispensers(id),
    sintoma_ids INTEGER NOT NULL DEFAULT 0,
    fechaCreacion DATETIME NOT NULL,
    prioridad_ids INTEGER NOT NULL DEFAULT 0,
    estadoServicioTecnico_ids INTEGER NOT NULL,
    comentarios TEXT,
    franjaHoraria_ids INTEGER NULL,
    cantidadDispensers INTEGER NOT NULL DEFAULT 0,
    sectorUbicacion TEXT,
    responsableEnCliente TEXT,
    telefonoResponsable TEXT,
    comentariosDeCierre TEXT,
    usuarioTecnicoId INTEGER NULL REFERENCES Usuarios(id),
    fechaVisitaPlanificada DATETIME NULL,
    cumplido BIT NOT NULL DEFAULT 0,
    fechaRealVisita DATETIME NULL,
    esSanitizacionPlanificada BIT NOT NULL DEFAULT 0,
    precio DECIMAL NULL,
    RazonesDeCierre_ids INTEGER NULL,
    orden INTEGER NULL,
    incidente_id INTEGER NULL,
    reparto_id INTEGER NULL REFERENCES Repartos(id),
    usuarioTelefonista_id INTEGER NULL,
    archivoFirmaComprobanteDeServicio TEXT,
    firmante TEXT,
    firmaRemito_id INTEGER NULL,
    nroRemitoFisicoPrefijo INTEGER NULL,
    nroRemitoFisicoComprobante INTEGER NULL
);

-- The solutions (table 540) recorded when an order is closed
CREATE TABLE SolucionesXServicioTecnico (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    servicioTecnico_id INTEGER NOT NULL REFERENCES ServiciosTecnicos(id),
    solucion_ids INTEGER NOT NULL
);

-- The dispensers of an order: tipoDeAccion_ids is TiposDeAccionesSobreDispensers (table 860)
CREATE TABLE DispensersAsociadosAServiciosTecnicos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    servicioTecnico_id INTEGER NOT NULL REFERENCES ServiciosTecnicos(id),
    dispenser_id INTEGER NOT NULL REFERENCES Dispensers(id),
    tipoDeAccion_ids INTEGER NOT NULL,
    deCliente BIT NOT NULL DEFAULT 0
);

-- A maintenance keeps the dispenser's state and condition before and after it; ventaEntrega_id is the sale (charge on
-- the client's account) its cost was transferred to, when it was
CREATE TABLE MantenimientosDispensers (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    dispenser_id INTEGER NOT NULL REFERENCES Dispensers(id),
    dispenserAsociadoAServicioTecnico_id INTEGER NULL REFERENCES DispensersAsociadosAServiciosTecnicos(id),
    estadoDispenserActual_ids INTEGER NOT NULL DEFAULT 0,
    condicionActual_ids INTEGER NOT NULL DEFAULT 0,
    ubicacionActual_ids INTEGER NOT NULL DEFAULT 0,
    estadoDispenserAnterior_ids INTEGER NULL,
    condicionAnterior_ids INTEGER NULL,
    comentarios TEXT,
    tecnico_id INTEGER NOT NULL DEFAULT 0,
    fechaHora DATETIME NOT NULL,
    eliminado BIT NOT NULL DEFAULT 0,
    cliente_id INTEGER NULL,
    clienteInstalado_id INTEGER NULL,
    clienteFacturado_id INTEGER NULL,
    esCobrable BIT NOT NULL DEFAULT 0,
    liquidado BIT NOT NULL DEFAULT 0,
    accionPrincipal_ids INTEGER NOT NULL DEFAULT 0,
    sintomaReal_ids INTEGER NOT NULL DEFAULT 0,
    esRecambio BIT NOT NULL DEFAULT 0,
    leyendaParaFactura TEXT,
    totalPrecioEnFactura DECIMAL NULL,
    cobrarAlCliente BIT NULL,
    mostrarSoloLeyendaEnFactura BIT NULL,
    inicio DATETIME NULL,
    final DATETIME NULL,
    ventaEntrega_id INTEGER NULL REFERENCES VentasEntregas(id)
);

-- Activities (articles of type 4) and spare parts (type 3) of a maintenance
CREATE TABLE DetallesDeMantenimientos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    mantenimiento_id INTEGER NOT NULL REFERENCES MantenimientosDispensers(id),
    articulo_id INTEGER NOT NULL REFERENCES Articulos(id),
    cantidad INTEGER NOT NULL DEFAULT 0,
    costo DECIMAL NOT NULL DEFAULT 0,
    precioAlCliente DECIMAL NOT NULL DEFAULT 0,
    cobrarAlCliente BIT NOT NULL DEFAULT 0
);

-- Measurements taken in the workshop (the parameters are values of table 870)
CREATE TABLE MedicionesDeMantenimiento (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    mantenimiento_id INTEGER NOT NULL REFERENCES MantenimientosDispensers(id),
    descripcionMedicion TEXT,
    valorMedicion TEXT,
    observaciones TEXT
);

CREATE VIEW VIEW_ServiciosTecnicos AS
SELECT st.id, st.cantidadDispensers, st.sectorUbicacion, st.responsableEnCliente, st.telefonoResponsable, st.comentariosDeCierre,
       st.usuarioTecnicoId, st.fechaVisitaPlanificada, st.cumplido, st.fechaRealVisita, st.esSanitizacionPlanificada, st.precio,
       st.RazonesDeCierre_ids, st.orden, u.nombreApellido AS usuarioTecnico, st.incidente_id, st.cliente_id, c.nombreCliente,
       c.domicilioCompleto, c.altitud, c.longitud, c.clientePadre, si.valorTexto AS sintoma, d.numeroInterno AS dispenserNumeroInterno,
       d.numeroSerie AS dispenserNumeroSerie, d.marcaDispenser, st.dispenser_id, st.sintoma_ids, st.fechaCreacion, st.prioridad_ids,
       st.estadoServicioTecnico_ids, st.comentarios, es.valorTexto AS estadoServicioTecnico, st.franjaHoraria_ids,
       fr.valorTexto AS franjaHoraria, pr.valorTexto AS prioridad, st.reparto_id, r.nombreReparto, st.archivoFirmaComprobanteDeServicio,
       st.firmaRemito_id, st.nroRemitoFisicoPrefijo, st.nroRemitoFisicoComprobante
FROM ServiciosTecnicos st
LEFT JOIN VIEW_Clientes c ON c.cliente_id = st.cliente_id
LEFT JOIN VIEW_Dispensers d ON d.id = st.dispenser_id
LEFT JOIN Usuarios u ON u.id = st.usuarioTecnicoId
LEFT JOIN Repartos r ON r.id = st.reparto_id
LEFT JOIN ValoresTablasSatelites si ON si.tablaSatelites_id = 550 AND si.valor_ids = st.sintoma_ids
LEFT JOIN ValoresTablasSatelites es ON es.tablaSatelites_id = 710 AND es.valor_ids = st.estadoServicioTecnico_ids
LEFT JOIN ValoresTablasSatelites fr ON fr.tablaSatelites_id = 750 AND fr.valor_ids = st.franjaHoraria_ids
LEFT JOIN ValoresTablasSatelites pr ON pr.tablaSatelites_id = 660 AND pr.valor_ids = st.prioridad_ids;

-- The clients a technician visits on a day (open or planned orders); the visit order is set on every order of the
-- client that day, so any of them gives it
CREATE VIEW VIEW_ServiciosTecnicosClientes AS
SELECT st.fechaVisitaPlanificada, u.nombreApellido AS usuarioTecnico, st.usuarioTecnicoId, st.orden, st.cliente_id, c.nombreCliente, c.domicilioCompleto, c.altitud, c.longitud
FROM ServiciosTecnicos st
JOIN VIEW_Clientes c ON c.cliente_id = st.cliente_id
LEFT JOIN Usuarios u ON u.id = st.usuarioTecnicoId
WHERE st.estadoServicioTecnico_ids IN (1, 2) AND st.fechaVisitaPlanificada IS NOT NULL
GROUP BY date(st.fechaVisitaPlanificada), st.usuarioTecnicoId, st.cliente_id;

-- motivoDeAsociacion: the value of table 670 of the same number as the action
CREATE VIEW VIEW_DispensersAsociadosAServiciosTecnicos AS
SELECT d.id, a.tipoDeAccion_ids, m.valorTexto AS motivoDeAsociacion, a.servicioTecnico_id, d.numeroSerie, d.numeroInterno,
       d.tipoDispenser_ids, d.tipoDispenser, d.codigoMarca, d.nombreCliente, d.clienteActual_id, d.estadoDispenserActual_ids,
       d.estadoDispenser, d.tipoContratoActual_ids, d.tipoContrato, d.abono_id, d.clienteLocacion_id, d.clienteFactura_id,
       d.marcaDispenser, d.ubicacionActual, d.ubicacionActual_ids, d.condicionActual, d.condicionActual_ids, d.fechaDeNuevo,
       d.fechaDeCompra, d.fechaUltimaReparacion, d.fechaUltimaRestauracion, d.fechaInstalacionCliente, d.fechaUltimaSanitización,
       d.mesesEntreSanitizaciones, d.sanitizacionPorCliente, d.diasEntreSanitizacionesPorCliente, d.fechaProximaSanitizacion,
       a.id AS dispensersAsociadosAServicioTecnico_id, a.deCliente
FROM DispensersAsociadosAServiciosTecnicos a
JOIN VIEW_Dispensers d ON d.id = a.dispenser_id
LEFT JOIN ValoresTablasSatelites m ON m.tablaSatelites_id = 670 AND m.valor_ids = a.tipoDeAccion_ids;

CREATE VIEW VIEW_DetallesDeMantenimientos AS
SELECT dm.id, dm.mantenimiento_id, dm.articulo_id, dm.cantidad, dm.costo, dm.precioAlCliente, dm.cobrarAlCliente, a.codigoInterno,
       a.nombreArticulo, a.modelo, a.tipoArticulo, a.tipoArticulo_ids, IFNULL(da.servicioTecnico_id, 0) AS servicioTecnico_id,
       m.dispenser_id, d.numeroSerie, d.numeroInterno, d.marcaDispenser, d.tipoDispenser
FROM DetallesDeMantenimientos dm
JOIN MantenimientosDispensers m ON m.id = dm.mantenimiento_id
JOIN VIEW_Articulos a ON a.id = dm.articulo_id
JOIN VIEW_Dispensers d ON d.id = m.dispenser_id
LEFT JOIN DispensersAsociadosAServiciosTecnicos da ON da.id = m.dispenserAsociadoAServicioTecnico_id;

-- trabajos: the activities and parts done; costoActividad/costoRepuestos: cantidad x costo of the type 4 / type 3 lines (REAL and
-- never NULL, so that every row reads as the same type)
CREATE VIEW VIEW_MantenimientosDispensers AS
SELECT m.id, m.dispenser_id, m.dispenserAsociadoAServicioTecnico_id, m.estadoDispenserActual_ids, m.condicionActual_ids,
       m.ubicacionActual_ids, m.comentarios, m.tecnico_id, m.fechaHora, m.eliminado, ea.valorTexto AS estadoDispenserActual,
       ca.valorTexto AS condicionActual, ub.valorTexto AS ubicacionActual,
       (SELECT group_concat(x.nombreArticulo, ', ') FROM VIEW_DetallesDeMantenimientos x WHERE x.mantenimiento_id = m.id) AS trabajos,
       m.condicionAnterior_ids, m.estadoDispenserAnterior_ids, m.clienteInstalado_id, m.clienteFacturado_id, m.esCobrable, m.cliente_id,
       m.liquidado, cn.valorTexto AS condicionAnterior, en.valorTexto AS estadoAnterior, u.nombreApellido AS tecnico,
       ci.nombreCliente AS clienteInstalado, m.accionPrincipal_ids, m.leyendaParaFactura, m.totalPrecioEnFactura, m.cobrarAlCliente,
       m.mostrarSoloLeyendaEnFactura, m.sintomaReal_ids, ac.valorTexto AS accionPrincipal, si.valorTexto AS sintomaReal, m.esRecambio,
       m.final, m.inicio,
       (SELECT c2.nombreCliente FROM MantenimientosDispensers m2 JOIN Clientes c2 ON c2.id = m2.clienteInstalado_id
        WHERE m2.dispenser_id = m.dispenser_id AND m2.id <= m.id ORDER BY m2.id DESC LIMIT 1) AS ultimoClienteInstalado,
       d.numeroInterno,
       IFNULL((SELECT CAST(SUM(x.cantidad * x.costo) AS REAL) FROM DetallesDeMantenimientos x JOIN Articulos a ON a.id = x.articulo_id
               WHERE x.mantenimiento_id = m.id AND a.tipoArticulo_ids = 4), 0.0) AS costoActividad,
       IFNULL((SELECT CAST(SUM(x.cantidad * x.costo) AS REAL) FROM DetallesDeMantenimientos x JOIN Articulos a ON a.id = x.articulo_id
               WHERE x.mantenimiento_id = m.id AND a.tipoArticulo_ids = 3), 0.0) AS costoRepuestos,
       IFNULL((SELECT CAST(SUM(x.cantidad * x.costo) AS REAL) FROM DetallesDeMantenimientos x WHERE x.mantenimiento_id = m.id), 0.0) AS costoTotal
FROM MantenimientosDispensers m
JOIN Dispensers d ON d.id = m.dispenser_id
LEFT JOIN Usuarios u ON u.id = m.tecnico_id
LEFT JOIN Clientes ci ON ci.id = m.clienteInstalado_id
LEFT JOIN ValoresTablasSatelites ea ON ea.tablaSatelites_id = 170 AND ea.valor_ids = m.estadoDispenserActual_ids
LEFT JOIN ValoresTablasSatelites en ON en.tablaSatelites_id = 170 AND en.valor_ids = m.estadoDispenserAnterior_ids
LEFT JOIN ValoresTablasSatelites ca ON ca.tablaSatelites_id = 570 AND ca.valor_ids = m.condicionActual_ids
LEFT JOIN ValoresTablasSatelites cn ON cn.tablaSatelites_id = 570 AND cn.valor_ids = m.condicionAnterior_ids
LEFT JOIN ValoresTablasSatelites ub ON ub.tablaSatelites_id = 560 AND ub.valor_ids = m.ubicacionActual_ids
LEFT JOIN ValoresTablasSatelites ac ON ac.tablaSatelites_id = 860 AND ac.valor_ids = m.accionPrincipal_ids
LEFT JOIN ValoresTablasSatelites si ON si.tablaSatelites_id = 550 AND si.valor_ids = m.sintomaReal_ids;

-- Collections through the payment agencies (PagoMisCuentas and Rapipago files) and their imputation to invoices
-- A PagoMisCuentas collection file uploaded to Archivos/Cobranza/PagoMisCuentas (nombreArchivoEnServer)
CREATE TABLE CobranzasPagoMisCuentas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    fechaDeArchivo DATETIME NOT NULL,
    cantidadRegistros INTEGER NOT NULL DEFAULT 0,
    importeTotal DECIMAL NOT NULL DEFAULT 0,
    fechaSubido DATETIME NOT NULL,
    usuarioSube_id INTEGER NOT NULL DEFAULT 0,
    fechaImputaCobros DATETIME NULL,
    usuarioImputaCobros_id INTEGER NULL,
    nombreArchivoEnServer TEXT,
    eliminado BIT NOT NULL DEFAULT 0,
    cobrosImputados BIT NOT NULL DEFAULT 0
);

-- A payment of the file (idFactura is the invoice's id); cobroFactura_id is the invoice collection its imputation made
CREATE TABLE DetallesCobranzasPagoMisCuentas (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cobranzasPagoMisCuentas INTEGER NOT NULL REFERENCES CobranzasPagoMisCuentas(id),
    nroReferencia TEXT,
    idFactura INTEGER NOT NULL,
    fechaVencimientoFactura DATETIME NOT NULL,
    fechaAplicacion DATETIME NOT NULL,
    importe DECIMAL NOT NULL DEFAULT 0,
    codigoMovimiento INTEGER NOT NULL DEFAULT 0,
    fechaAcreditacion DATETIME NOT NULL,
    canalDePago TEXT,
    nroControl TEXT,
    codigoProvincia TEXT,
    cobrosImputados BIT NOT NULL DEFAULT 0,
    fechaImputaCobros DATETIME NULL,
    cobroFactura_id INTEGER NULL REFERENCES CobrosFacturas(id),
    mensajeError TEXT
);

CREATE VIEW VIEW_CobranzasPagoMisCuentas AS
SELECT c.id, c.fechaDeArchivo, c.cantidadRegistros, c.importeTotal, c.fechaSubido, c.usuarioSube_id, c.fechaImputaCobros, c.usuarioImputaCobros_id,
       c.nombreArchivoEnServer, c.eliminado, c.cobrosImputados, us.nombreApellido AS usuarioSube, ui.nombreApellido AS usuarioImputa
FROM CobranzasPagoMisCuentas c
LEFT JOIN Usuarios us ON us.id = c.usuarioSube_id
LEFT JOIN Usuarios ui ON ui.id = c.usuarioImputaCobros_id;

CREATE VIEW VIEW_DetalleCobranzaPagoMisCuentas AS
SELECT d.id, d.nroReferencia, d.idFactura, d.fechaVencimientoFactura, d.fechaAplicacion, d.importe, d.codigoMovimiento, d.fechaAcreditacion, d.canalDePago,
       d.nroControl, d.codigoProvincia, d.cobranzasPagoMisCuentas, d.cobrosImputados, d.fechaImputaCobros, f.cliente_id, f.numeroComprobante, f.saldoPendiente,
       f.fechaFactura, IFNULL(k.montoCobro, 0) AS totalImputado, d.mensajeError, c.nombreCliente
FROM DetallesCobranzasPagoMisCuentas d
LEFT JOIN VIEW_Facturas f ON f.id = d.idFactura
LEFT JOIN Clientes c ON c.id = f.cliente_id
LEFT JOIN CobrosFacturas k ON k.id = d.cobroFactura_id;

-- A Rapipago rendition file uploaded to Archivos/Cobranza/Rapipago, with its trailer's totals
CREATE TABLE CobranzasRapipago (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    fechaDeRendicion DATETIME NOT NULL,
    nroRendicion INTEGER NOT NULL DEFAULT 0,
    fechaSubido DATETIME NOT NULL,
    usuarioSube_id INTEGER NOT NULL DEFAULT 0,
    fechaImputaCobros DATETIME NULL,
    usuarioImputaCobros_id INTEGER NULL,
    nombreArchivoEnServer TEXT,
    cantidadRegistros INTEGER NOT NULL DEFAULT 0,
    totalImporteRendido DECIMAL NOT NULL DEFAULT 0,
    acumuladoDeComisionesADevengar DECIMAL NOT NULL DEFAULT 0,
    totalImporteComisionesCobradas DECIMAL NOT NULL DEFAULT 0,
    totalComisionesADevengarAEmpresa DECIMAL NOT NULL DEFAULT 0,
    cobrosImputados BIT NOT NULL DEFAULT 0,
    eliminado BIT NOT NULL DEFAULT 0
);

-- A payment of the rendition, matched to its invoice (factura_id) through the barcode captured at the till (capturaEnCaja)
CREATE TABLE DetallesCobranzasRapipago (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cobranzaRapipago_id INTEGER NOT NULL REFERENCES CobranzasRapipago(id),
    identificacionDelRegistro TEXT,
    nroCliente TEXT,
    fechaDePago DATETIME NOT NULL,
    totalDePago DECIMAL NOT NULL DEFAULT 0,
    capturaEnCaja TEXT,
    comisionEmpresa DECIMAL NOT NULL DEFAULT 0,
    comisionDepositante DECIMAL NOT NULL DEFAULT 0,
    descripcionFormaDePago TEXT,
    nroInstrumento TEXT,
    importeInstrumento DECIMAL NULL,
    fechaAcreditacion DATETIME NOT NULL,
    tipoDeComprobanteAbonado TEXT,
    nroDeComprobanteAbonado TEXT,
    importeDelPago DECIMAL NOT NULL DEFAULT 0,
    mensajeError TEXT,
    factura_id INTEGER NULL REFERENCES Facturas(id),
    cobrosImputados BIT NOT NULL DEFAULT 0,
    fechaImputaCobros DATETIME NULL,
    cobroFactura_id INTEGER NULL REFERENCES CobrosFacturas(id)
);

CREATE VIEW VIEW_CobranzasRapipago AS
SELECT c.id, c.fechaDeRendicion, c.nroRendicion, c.fechaSubido, c.usuarioSube_id, c.fechaImputaCobros, c.usuarioImputaCobros_id, c.nombreArchivoEnServer,
       c.cantidadRegistros, c.totalImporteRendido, c.acumuladoDeComisionesADevengar, c.totalImporteComisionesCobradas, c.totalComisionesADevengarAEmpresa,
       c.cobrosImputados, c.eliminado, us.nombreApellido AS usuarioSube, ui.nombreApellido AS usuarioImputa
FROM CobranzasRapipago c
LEFT JOIN Usuarios us ON us.id = c.usuarioSube_id
LEFT JOIN Usuarios ui ON ui.id = c.usuarioImputaCobros_id;

CREATE VIEW VIEW_DetalleCobranzaRapipago AS
SELECT d.id, d.cobranzaRapipago_id, d.identificacionDelRegistro, d.nroCliente, d.fechaDePago, d.totalDePago, d.capturaEnCaja, d.comisionEmpresa,
       d.comisionDepositante, d.descripcionFormaDePago, d.nroInstrumento, d.importeInstrumento, d.fechaAcreditacion, d.tipoDeComprobanteAbonado,
       d.nroDeComprobanteAbonado, d.importeDelPago, d.mensajeError, d.factura_id, d.cobrosImputados, d.fechaImputaCobros, f.cliente_id, c.nombreCliente,
       f.numeroComprobante, f.saldoPendiente, f.fechaFactura, k.montoCobro AS totalImputado
FROM DetallesCobranzasRapipago d
LEFT JOIN VIEW_Facturas f ON f.id = d.factura_id
LEFT JOIN Clientes c ON c.id = f.cliente_id
LEFT JOIN CobrosFacturas k ON k.id = d.cobroFactura_id;

-- The client portal (visits, delivery notes), publications for clients and attachments
-- A visit as the client's history shows it: resultadoVisita 1 visited / 2 absent; tipoVisita 1 on a route sheet / 2 outside one
CREATE VIEW VIEW_VisitasAClientes AS
SELECT v.id, v.cliente_id, v.fechaHora, CASE v.esAusente WHEN 1 THEN 'Ausente' ELSE 'Visitado' END AS resultadoVisita,
       CASE v.esAusente WHEN 1 THEN 2 ELSE 1 END AS resultadoVisita_ids, CASE WHEN v.hojaDeRuta_id IS NULL THEN 2 ELSE 1 END AS tipoVisita_ids,
       CASE WHEN v.hojaDeRuta_id IS NULL THEN 'Fuera de hoja de ruta' ELSE 'Hoja de ruta' END AS tipoVisita, v.latitud AS altitud, v.longitud,
       h.reparto_id, CAST(IFNULL((SELECT SUM(montoVentaEntrega) FROM VentasEntregas WHERE visita_id = v.id AND eliminada = 0), 0) AS REAL) AS montoTotalVenta,
       CAST(IFNULL((SELECT SUM(montoCobro) FROM CobrosFacturas WHERE visita_id = v.id), 0) AS REAL) AS totalCobradoFactura,
       CAST(IFNULL((SELECT SUM(montoCobrado) FROM CobrosConsumos WHERE visita_id = v.id), 0) AS REAL) AS totalCobrado,
       v.hojaDeRuta_id, r.nombreReparto AS nombreRepartoHojaDeRuta
FROM VisitasAClientes v
LEFT JOIN HojasDeRuta h ON h.id = v.hojaDeRuta_id
LEFT JOIN Repartos r ON r.id = h.reparto_id;

-- A client's visits with what was done in each and the route sheet they were made on (hojaDeRuta_id 0: none); liquidada: the sheet is
-- Cerrada (EnumEstadosHojasDeRutas.Liquidada)
CREATE VIEW VIEW_VisitasDeHojasDeRutas AS
SELECT IFNULL(v.hojaDeRuta_id, 0) AS hojaDeRuta_id, v.cliente_id, v.esAusente = 0 AS esVisitado,
       EXISTS (SELECT 1 FROM VentasEntregas WHERE visita_id = v.id AND eliminada = 0) AS esVentaEntrega,
       EXISTS (SELECT 1 FROM CobrosConsumos WHERE visita_id = v.id) AS esCobroConsumos,
       EXISTS (SELECT 1 FROM CobrosFacturas WHERE visita_id = v.id) AS esCobroFacturas,
       EXISTS (SELECT 1 FROM PrestamosDevoluciones WHERE visita_id = v.id AND eliminado = 0 AND tipoAccion_ids = 1) AS esEnvases,
       EXISTS (SELECT 1 FROM PrestamosDevoluciones WHERE visita_id = v.id AND eliminado = 0 AND tipoAccion_ids = 0) AS esDevoluciones,
       v.esAusente, IFNULL(x.orden, 0) AS orden, IFNULL(x.esVentaExtra, 0) AS esVentaExtra, h.reparto_id, h.nombreReparto, h.dia, h.dia_ids,
       h.fechaRuta, h.cerrada, h.nombreRepartidor, h.estadoHojaDeRuta, h.estadoHojaDeRuta_ids, v.id, c.nombreCliente, v.fechaHora,
       v.latitud AS altitud, v.longitud, c.domicilioCompleto, h.estadoHojaDeRuta_ids = 50 AS liquidada
FROM VisitasAClientes v
JOIN VIEW_Clientes c ON c.cliente_id = v.cliente_id
LEFT JOIN VIEW_HojasDeRutas h ON h.id = v.hojaDeRuta_id
LEFT JOIN ClientesXHojasDeRuta x ON x.hojaDeRuta_id = v.hojaDeRuta_id AND x.cliente_id = v.cliente_id;

-- A delivery note is its sale's (remito): its number, date and amount; its PDF is made on request (archivoRemitoPdf NULL). A
-- sale that only charges a subscription (item type 4) or a transferred maintenance cost (8) delivers nothing: no remito
CREATE VIEW VIEW_Remitos AS
SELECT v.id, v.cliente_id, v.fechaVenta AS fechaEmision, 'Remito' AS leyendaPrincipal,
       (SELECT GROUP_CONCAT(cantidad || ' ' || nombreArticulo, ', ') FROM VIEW_ArticulosXVentasEntregas WHERE ventaEntrega_id = v.id) AS contenido,
       v.montoVentaEntrega AS monto, IFNULL(v.nroRemito, CAST(v.id AS TEXT)) AS nroRemito, NULL AS firmaRemito_id, NULL AS archivoRemitoPdf,
       IFNULL(v.hojaRuta_id, 0) AS hojaDeRuta_id, NULL AS nombreFirmante, v.id AS ventaEntrega_id, NULL AS pathImagenFirma, NULL AS ventaTemporal_id
FROM VentasEntregas v
WHERE v.eliminada = 0 AND EXISTS (SELECT 1 FROM ArticulosXVentasEntregas WHERE ventaEntrega_id = v.id AND tipoItem_id NOT IN (4, 8));

-- Publications for clients (cliente_id NULL: for every client); tipoPublicacion_ids: satellite table 930. Deleting one sets eliminado
CREATE TABLE PublicacionesAClientes (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NULL REFERENCES Clientes(id),
    titulo TEXT NOT NULL,
    descripcion TEXT,
    usuario_id INTEGER NOT NULL,
    fechaAlta DATETIME NOT NULL,
    eliminado BIT NOT NULL DEFAULT 0,
    tipoPublicacion_ids INTEGER NOT NULL
);

-- A publication's files: nombreArchivo is the name under ~/Archivos/Publicaciones, tituloArchivo the name it was uploaded with
CREATE TABLE ArchivosXPublicacion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    publicacion_id INTEGER NOT NULL REFERENCES PublicacionesAClientes(id),
    nombreArchivo TEXT NOT NULL,
    tituloArchivo TEXT
);

CREATE VIEW VIEW_PublicacionesAClientes AS
SELECT p.id, p.cliente_id, p.titulo, p.descripcion, p.usuario_id, p.fechaAlta, p.eliminado, p.tipoPublicacion_ids, t.valorTexto AS tipoPublicacion,
       u.nombreApellido AS usuario
FROM PublicacionesAClientes p
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 930 AND t.valor_ids = p.tipoPublicacion_ids
LEFT JOIN Usuarios u ON u.id = p.usuario_id;

-- Files attached to any entity (entidad, idEntidad), saved under ~/ArchivosAdjuntos (pathArchivoServer: its path on the server)
CREATE TABLE ArchivosAdjuntos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nombreArchivo TEXT NOT NULL,
    pathArchivo TEXT NOT NULL,
    idEntidad INTEGER NULL,
    entidad TEXT,
    tags TEXT,
    usuarioSubio TEXT,
    fecha DATETIME NOT NULL,
    pathArchivoServer TEXT
);

-- Route sheets on the handhelds (load, unload), cheques and deposits, cash declared, settlements
-- Banknotes and coins the cash handed in is declared by
CREATE TABLE Billetes (
    id INTEGER PRIMARY KEY,
    valorNominal DECIMAL NOT NULL,
    esMoneda BIT NOT NULL DEFAULT 0,
    valorDisplay TEXT NOT NULL,
    activo BIT NOT NULL DEFAULT 1
);

-- The cash a sheet's driver hands in, counted by banknote
CREATE TABLE DeclaracionesEfectivo (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    billete_id INTEGER NOT NULL REFERENCES Billetes(id),
    cantidad INTEGER NOT NULL,
    hojaDeRuta_id INTEGER NOT NULL REFERENCES HojasDeRuta(id)
);

CREATE VIEW VIEW_DeclaracionesEfectivo AS
SELECT d.id, d.billete_id, d.cantidad, d.hojaDeRuta_id, b.valorNominal, b.esMoneda, b.valorDisplay, b.activo,
       CAST(d.cantidad * b.valorNominal AS REAL) AS subtotal
FROM DeclaracionesEfectivo d
JOIN Billetes b ON b.id = d.billete_id;

-- Cheques and deposits received from clients; banco_ids: value of satellite table 370 (Bancos); chequeMobile_id /
-- depositoMobile_id: its id in the handheld's file
CREATE TABLE Cheques (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    librador TEXT,
    nroCheque TEXT,
    banco_ids INTEGER NOT NULL DEFAULT 0,
    importe DECIMAL NOT NULL,
    fechaVencimiento DATETIME NOT NULL,
    clienteEntrega_id INTEGER NULL REFERENCES Clientes(id),
    cobrado BIT NOT NULL DEFAULT 0,
    nroSucursalBanco TEXT,
    chequeMobile_id INTEGER NULL,
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id),
    fechaRecibido DATETIME NULL
);

CREATE TABLE Depositos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nroDeComprobante TEXT,
    banco_ids INTEGER NOT NULL DEFAULT 0,
    importe DECIMAL NOT NULL,
    fechaDeDeposito DATETIME NOT NULL,
    clienteEntrega_id INTEGER NULL REFERENCES Clientes(id),
    verificado BIT NOT NULL DEFAULT 0,
    depositoMobile_id INTEGER NULL,
    hojaDeRuta_id INTEGER NULL REFERENCES HojasDeRuta(id),
    fechaRegistro DATETIME NULL
);

-- How a collection was paid (FormasDePago) and the cheque or deposit it was paid with
ALTER TABLE CobrosConsumos ADD COLUMN formaDePago_ids INTEGER NOT NULL DEFAULT 1;
ALTER TABLE CobrosConsumos ADD COLUMN cheque_id INTEGER NULL REFERENCES Cheques(id);
ALTER TABLE CobrosConsumos ADD COLUMN deposito_id INTEGER NULL REFERENCES Depositos(id);

-- totalUtilizado / montoUtilizado: what the consumption and invoice collections took of it
CREATE VIEW VIEW_Cheques AS
SELECT ch.id, ch.librador, ch.nroCheque, ch.banco_ids, ch.importe, ch.fechaVencimiento, ch.clienteEntrega_id, ch.cobrado, ch.nroSucursalBanco,
       b.valorTexto AS banco, b.codigo AS codigoBanco, c.nombreCliente, ch.hojaDeRuta_id, ch.fechaRecibido, ch.chequeMobile_id,
       CAST(IFNULL((SELECT SUM(cc.montoCobrado) FROM CobrosConsumos cc WHERE cc.cheque_id = ch.id), 0)
            + IFNULL((SELECT SUM(k.montoCobro - k.totalRetenciones) FROM CobrosFacturas k WHERE k.cheque_id = ch.id), 0) AS REAL) AS totalUtilizado,
       CAST(ch.importe - IFNULL((SELECT SUM(cc.montoCobrado) FROM CobrosConsumos cc WHERE cc.cheque_id = ch.id), 0)
            - IFNULL((SELECT SUM(k.montoCobro - k.totalRetenciones) FROM CobrosFacturas k WHERE k.cheque_id = ch.id), 0) AS REAL) AS saldoDisponible,
       NULL AS recibo_id, 0.0 AS totalUtilizadoTemporal, 0.0 AS montoUtilizadoTemporal
FROM Cheques ch
LEFT JOIN Clientes c ON c.id = ch.clienteEntrega_id
LEFT JOIN ValoresTablasSatelites b ON b.tablaSatelites_id = 370 AND b.valor_ids = ch.banco_ids;

CREATE VIEW VIEW_Depositos AS
SELECT d.id, d.nroDeComprobante, d.banco_ids, d.importe,
       CAST(IFNULL((SELECT SUM(cc.montoCobrado) FROM CobrosConsumos cc WHERE cc.deposito_id = d.id), 0)
            + IFNULL((SELECT SUM(k.montoCobro - k.totalRetenciones) FROM CobrosFacturas k WHERE k.deposito_id = d.id), 0) AS REAL) AS montoUtilizado,
       CAST(d.importe - IFNULL((SELECT SUM(cc.montoCobrado) FROM CobrosConsumos cc WHERE cc.deposito_id = d.id), 0)
            - IFNULL((SELECT SUM(k.montoCobro - k.totalRetenciones) FROM CobrosFacturas k WHERE k.deposito_id = d.id), 0) AS REAL) AS saldoDisponible,
       d.fechaDeDeposito, d.clienteEntrega_id, d.verificado, b.valorTexto AS banco, c.nombreCliente, d.hojaDeRuta_id, d.fechaRegistro,
       d.depositoMobile_id, NULL AS recibo_id, 0.0 AS montoUtilizadoTemporal
FROM Depositos d
LEFT JOIN Clientes c ON c.id = d.clienteEntrega_id
LEFT JOIN ValoresTablasSatelites b ON b.tablaSatelites_id = 370 AND b.valor_ids = d.banco_ids;

-- The signature of a delivery note taken on the handheld
CREATE TABLE FirmasRemitos (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente_id INTEGER NOT NULL REFERENCES Clientes(id),
    hojaDeRuta_id INTEGER NOT NULL REFERENCES HojasDeRuta(id),
    firmante TEXT,
    firmaRemito BLOB
);

-- A sheet's settlement captured for a period: what was sold and collected against the cash declared
CREATE TABLE LiquidacionesHojasDeRuta (
    hojaDeRuta_id INTEGER PRIMARY KEY REFERENCES HojasDeRuta(id),
    fechaCaptura DATETIME NOT NULL,
    totalVendido DECIMAL NOT NULL,
    totalCobrado DECIMAL NOT NULL,
    totalEfectivo DECIMAL NOT NULL,
    totalGastos DECIMAL NOT NULL,
    montoDeclarado DECIMAL NOT NULL,
    diferencia DECIMAL NOT NULL
);

-- A client's collections into the consumption account (montoCobro: the amount; cobradorUsuario_id: who collected it)
CREATE VIEW VIEW_CobrosConsumos AS
SELECT cc.id, cc.cliente_id, cc.fechaCobro, cc.fechaCobro AS fechaAlta, IFNULL(cc.usuario_id, 0) AS cobradorUsuario_id, CAST(cc.montoCobrado AS REAL) AS montoCobro,
       0 AS liquidado, NULL AS recibo_id, 0 AS eliminado, IFNULL(cc.visita_id, 0) AS visita_id, cc.hojaDeRuta_id, u.nombreApellido AS cobrador,
       r.nombreReparto, cc.cliente_id AS clienteFacturable_id, cc.formaDePago_ids, cc.cheque_id, cc.deposito_id
FROM CobrosConsumos cc
LEFT JOIN Usuarios u ON u.id = cc.usuario_id
LEFT JOIN HojasDeRuta h ON h.id = cc.hojaDeRuta_id
LEFT JOIN Repartos r ON r.id = h.reparto_id;

-- Reports
-- The reports of the reports menu: each of a company area (satellite table 640), seen by the roles that hold its menu option
-- (permisoId: OpcionesMenu.id)
CREATE TABLE Reportes (
    id INTEGER PRIMARY KEY,
    areaEmpresa_ids INTEGER NOT NULL,
    nombreReporte TEXT NOT NULL,
    permisoId INTEGER NOT NULL REFERENCES OpcionesMenu(id),
    urlPath TEXT NOT NULL,
    activo BIT NOT NULL DEFAULT 1
);

-- The VAT book: the fiscal vouchers numbered (by AFIP or by hand) of invoices (entidad Factura) and billing adjustments;
-- comprobanteAFIPCodigo is the AFIP voucher code (001 Factura A, 006 Factura B, 003/008 credit notes...)
CREATE VIEW VIEW_LibroAfip AS
SELECT cf.id, CASE WHEN cf.factura_id IS NOT NULL THEN 'Factura' ELSE 'AjusteFacturacion' END AS entidad, IFNULL(cf.factura_id, cf.ajusteFacturacion_id) AS idEntidad,
       cf.fechaFactura AS fecha, t.valorTexto || ' ' || printf('%04d-%08d', IFNULL(cf.puntoDeVenta, 0), cf.numeroDeComprobanteAfip) AS comprobante, t.valorTexto AS tipo,
       cf.numeroDeComprobanteAfip AS numeroComprobante, cf.puntoDeVenta, c.nombreCliente AS cliente, CAST(cf.montoTotal AS REAL) AS montoTotal,
       CAST(IFNULL(cf.subTotalFacturaSinIVA, 0) AS REAL) AS neto, CAST(IFNULL(cf.ivaDiscriminadoFactura, 0) AS REAL) AS iva, CAST(IFNULL(f.montoExcento, 0) AS REAL) AS montoExento,
       CAST(IFNULL(cf.subTotalFacturaSinIVA, 0) - IFNULL(f.montoExcento, 0) AS REAL) AS montoGravado, cf.caeAfip AS cae, IFNULL(f.pathFactura, a.pathArchivo) AS pathOriginal,
       IFNULL(f.pathFacturaDuplicado, a.pathArchivoDuplicado) AS pathDuplicado, cf.cliente_id, cf.tipoComprobanteAfip_ids AS tipoComprobanteAfip_id,
       printf('%03d', cf.tipoComprobanteAfip_ids) AS comprobanteAFIPCodigo, NULL AS Expr1, NULL AS Expr2, c.nombreCliente, df.razonSocial, df.condicionIva_ids, df.domicioFiscal, df.cuit,
       df.ingresosBrutos, df.dniPersona, df.compensa, df.facturacionAutomatica, df.conRemito, df.limiteFacturas, df.creditoPermitido, df.validaCredito, df.validarOrdenesDeCompra,
       df.modificacionMasivaDePrecios, df.calificacionCrediticia_ids, cc.valorTexto AS calificacionCrediticia, CAST(df.condicionIva_ids AS TEXT) AS clienteIVACodigo,
       iv.valorTexto AS condicionIVA, IFNULL(NULLIF(df.cuit, ''), df.dniPersona) AS documentoUnificado, t.valorTexto AS descripcionComprobante
FROM ComprobantesFiscales cf
JOIN Clientes c ON c.id = cf.cliente_id
LEFT JOIN DatosFacturacion df ON df.id = c.datosFacturacion_id
LEFT JOIN Facturas f ON f.id = cf.factura_id
LEFT JOIN AjustesFacturacion a ON a.id = cf.ajusteFacturacion_id
LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 610 AND t.valor_ids = cf.tipoComprobanteAfip_ids
LEFT JOIN ValoresTablasSatelites iv ON iv.tablaSatelites_id = 60 AND iv.valor_ids = df.condicionIva_ids
LEFT JOIN ValoresTablasSatelites cc ON cc.tablaSatelites_id = 130 AND cc.valor_ids = df.calificacionCrediticia_ids
WHERE cf.eliminado = 0 AND cf.numeroDeComprobanteAfip IS NOT NULL;

-- The daily cash of each route sheet: cash collected (consumption collections paid in cash, invoice collections that are not credit notes, less
-- the withholdings kept), the cheques and deposits received, the withholdings, the cash declared (by banknote, else the sheet's amount), the
-- expenses, and the cash difference (declared less cash collected net of expenses). No card payments are recorded: 0
CREATE VIEW VIEW_CajasDiariasDeRepartos AS
SELECT q.*, CAST(q.montoEfectivoDeclarado - (q.montoEnEfectivo - q.totalGastos) AS REAL) AS diferenciaEnEfectivo
FROM (SELECT h.id, strftime('%Y-%m', h.fechaRuta) AS periodo, h.fechaRuta, h.reparto_id, h.repartidor_id, r.nombreReparto, u.nombreApellido AS repartidor,
             CAST(IFNULL((SELECT SUM(montoCobrado) FROM CobrosConsumos WHERE hojaDeRuta_id = h.id AND formaDePago_ids = 1), 0)
                  + IFNULL((SELECT SUM(montoCobro - totalRetenciones) FROM CobrosFacturas WHERE hojaDeRuta_id = h.id AND notaDeCredito_id IS NULL AND formaDeCobro_ids IN (0, 1)), 0) AS REAL) AS montoEnEfectivo,
             CAST(IFNULL((SELECT SUM(importe) FROM Cheques WHERE hojaDeRuta_id = h.id), 0) AS REAL) AS montoEnCheques,
             CAST(IFNULL((SELECT SUM(importe) FROM Depositos WHERE hojaDeRuta_id = h.id), 0) AS REAL) AS montoEnDepositos,
             CAST(IFNULL((SELECT SUM(totalRetenciones) FROM CobrosFacturas WHERE hojaDeRuta_id = h.id AND notaDeCredito_id IS NULL), 0) AS REAL) AS montoEnRetenciones,
             CAST(IFNULL((SELECT SUM(subtotal) FROM VIEW_DeclaracionesEfectivo WHERE hojaDeRuta_id = h.id), h.montoEfectivoDeclarado) AS REAL) AS montoEfectivoDeclarado,
             CAST(IFNULL((SELECT SUM(monto) FROM GastosReparto WHERE hojaDeRuta_id = h.id), 0) AS REAL) AS totalGastos,
             CAST(IFNULL((SELECT SUM(montoCobrado) FROM CobrosConsumos WHERE hojaDeRuta_id = h.id), 0)
                  + IFNULL((SELECT SUM(montoCobro) FROM CobrosFacturas WHERE hojaDeRuta_id = h.id AND notaDeCredito_id IS NULL), 0) AS REAL) AS totalCobros,
             0.0 AS montoEnTarjeta
      FROM HojasDeRuta h
      JOIN Repartos r ON r.id = h.reparto_id
      LEFT JOIN Usuarios u ON u.id = h.repartidor_id
      WHERE h.eliminada = 0) q;
