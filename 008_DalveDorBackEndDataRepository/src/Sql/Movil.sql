-- The handheld's database (Archivos/BasesDeDatos/Original/db_dalvedor.sqlite): the tables and columns that 006's
-- ProcesoCarga writes from a route sheet and ProcesoDescarga reads back from the file the device uploads.
-- Dates the device writes as text (visita_fechaHora) are "dd/MM/yyyy HH:mm".
CREATE TABLE HojasDeRuta (
    id INTEGER PRIMARY KEY, usuario TEXT, password TEXT, nombreReparto TEXT, fechaReparto DATETIME, montoDeclarado DECIMAL NOT NULL DEFAULT 0,
    cerrada BIT NOT NULL DEFAULT 0, codigoReparto TEXT, usuarioRepartidor_id INTEGER
);

CREATE TABLE Clientes (
    cliente_id INTEGER PRIMARY KEY, nombreCliente TEXT, tipoCliente_ids INTEGER, estadoCliente_ids INTEGER, nombreProvincia TEXT, nombreCiudad TEXT,
    nombreBarrio TEXT, domicilioCompleto TEXT, torre TEXT, piso TEXT, depto TEXT, manzana TEXT, lote TEXT, numeroPuerta TEXT, nombreCalle TEXT,
    actividadCliente TEXT, fechaIngreso DATETIME, altitud TEXT, longitud TEXT, fechaUtlimaEntrega DATETIME, fechaUltimoCobroFactura DATETIME,
    fechaUltimoCobroConsumos DATETIME, fechaUltimaEnvases DATETIME, fechaUltimaDevoluciones DATETIME, orden INTEGER, esVentaExtra BIT,
    saldoFacturacion DECIMAL, saldoConsumos DECIMAL, permiteVender BIT, permiteCobrar BIT, permitePrestarEnvases BIT, enviarSMS BIT, esPedido BIT,
    comunicacion1 TEXT, comunicacion2 TEXT, comunicacion3 TEXT, comunicacion4 TEXT, creditoDisponible DECIMAL,
    visitado BIT NOT NULL DEFAULT 0, ausente BIT NOT NULL DEFAULT 0, ventaEntrega BIT NOT NULL DEFAULT 0, cobroConsumo BIT NOT NULL DEFAULT 0,
    cobroFactura BIT NOT NULL DEFAULT 0, devolucionEnvases BIT NOT NULL DEFAULT 0, prestamoEnvases BIT NOT NULL DEFAULT 0,
    devolucionArticulo BIT NOT NULL DEFAULT 0, visita_altitud TEXT, visita_longitud TEXT, visita_fechaHora TEXT, descargado BIT NOT NULL DEFAULT 0,
    tieneAlertas BIT, haVistoAlertas BIT, saldoNotasDeCredito DECIMAL, requiereRemito BIT, tipoDeVisitaId INTEGER, relevarCoordenadas BIT,
    listaDePrecioId INTEGER, relevamientoCoordenadas_latitud TEXT, relevamientoCoordenadas_longitud TEXT
);

CREATE TABLE ArticulosDeLista (
    id INTEGER PRIMARY KEY, codigoInterno TEXT, nombreArticulo TEXT, precio DECIMAL, tipoDeEnvase_ids INTEGER, controlableEnPlaya BIT,
    tipoArticulo_ids INTEGER, cantidadPorPack INTEGER
);
CREATE TABLE MotivosDeDevolucion (id INTEGER PRIMARY KEY, motivo TEXT);
CREATE TABLE MotivosDeSolicitudesDeStock (id INTEGER PRIMARY KEY, motivo TEXT);
CREATE TABLE TiposGastos (tipoGasto_id INTEGER PRIMARY KEY, descripcion TEXT);
CREATE TABLE FormasDePago (formaDePago_id INTEGER PRIMARY KEY, descripcionFormaPago TEXT);
CREATE TABLE Bancos (banco_id INTEGER PRIMARY KEY, nombreBanco TEXT);
CREATE TABLE ArticulosDeAbonos (
    articulo_id INTEGER, cliente_id INTEGER, vigenciaDesde DATETIME, vigenciaHasta DATETIME, cantidad INTEGER, precioExcendente DECIMAL
);
CREATE TABLE ArticulosDeComodatos (id INTEGER, articulo_id INTEGER, cliente_id INTEGER, cantidad INTEGER, precio DECIMAL);
-- Invoices, billing adjustments and the "Cobro a cuenta" row (id 0)
CREATE TABLE Facturas (
    id INTEGER, cliente_id INTEGER, nroFactura TEXT, fechaFactura DATETIME, tipoFactura TEXT, montoFacturaTotal DECIMAL, fechaVencimiento1 DATETIME,
    fechaVencimiento2 DATETIME, fechaVencimiento3 DATETIME, cobradoActual DECIMAL, saldoActual DECIMAL, entregada BIT
);
CREATE TABLE PrestamosPendientes (
    articulo_id INTEGER, nombreArticulo TEXT, cantidadAdeudada INTEGER, fechaPrestamo TEXT, fechaVencimiento TEXT, cliente_id INTEGER
);
CREATE TABLE AlertasDeCliente (cliente_id INTEGER, tipoDeAlerta_ids INTEGER, tipoDeAlerta TEXT, comentarios TEXT);
CREATE TABLE UsuariosApp (usuario_id INTEGER, nombreApellido TEXT, username TEXT, password TEXT, esSupervisor BIT);
CREATE TABLE ComprobantesFisicos (idRango INTEGER PRIMARY KEY, tipoDeComprobante TEXT, idTipoComprobante INTEGER, prefijo INTEGER);
CREATE TABLE NumerosDeComprobantesDisponibles (idRango INTEGER, nroComprobante INTEGER, utilizado BIT NOT NULL DEFAULT 0);
CREATE TABLE OrdenesDeTrabajo (
    ordenDeTrabajoServer_id INTEGER, cliente_id INTEGER, sintoma TEXT, prioridad TEXT, franjaHoraria TEXT, comentarios TEXT, cantDispensers INTEGER,
    sectorUbicacion TEXT, responsableEnCliente TEXT, telefonoResponsable TEXT
);
CREATE TABLE DispensersAsociados (nroDispenser TEXT, dispenser_id INTEGER, deCliente BIT, OrdenDeTrabajoServer_id INTEGER, mantemientoCargado BIT);
CREATE TABLE ValoresSatelites (tabla_id INTEGER, valor_id INTEGER, valor_texto TEXT);
CREATE TABLE Configuraciones (clave TEXT, valor TEXT);
CREATE TABLE Dispensers (id INTEGER PRIMARY KEY, nroDispenser TEXT, marca TEXT, tipo TEXT, color TEXT, cliente_id INTEGER);
CREATE TABLE ListasDePrecios (listaId INTEGER, articuloId INTEGER, precio DECIMAL);
CREATE TABLE PreciosEspeciales (articuloId INTEGER, clienteId INTEGER, precio DECIMAL);

-- What the device writes during the day; id = a billete of the back office
CREATE TABLE DeclaracionesEfectivo (id INTEGER, cantidad INTEGER);
CREATE TABLE GastosDeReparto (tipoGasto_id INTEGER, montoGasto DECIMAL, descripcion TEXT);
CREATE TABLE VentasEntregas (id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, articulo_id INTEGER, cantidad INTEGER, precioUnitario DECIMAL);
CREATE TABLE CobrosConsumos (
    id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, montoCobrado DECIMAL, formaDePago_id INTEGER, cheque_id INTEGER, deposito_id INTEGER
);
CREATE TABLE CobrosFacturas (
    id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, factura_id INTEGER, montoCobrado DECIMAL, formaDePago_id INTEGER, cheque_id INTEGER,
    deposito_id INTEGER, retencionIVA DECIMAL NOT NULL DEFAULT 0, retencionIngresosBrutos DECIMAL NOT NULL DEFAULT 0,
    retencionSUSS DECIMAL NOT NULL DEFAULT 0, retencionGanancias DECIMAL NOT NULL DEFAULT 0, retencionComIndu DECIMAL NOT NULL DEFAULT 0,
    retencionOtras DECIMAL NOT NULL DEFAULT 0
);
CREATE TABLE Cheques (
    cheque_id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, librador TEXT, nroCheque TEXT, nroSucursalBanco TEXT, banco_id INTEGER,
    importe DECIMAL, fechaVencimiento DATETIME
);
CREATE TABLE Depositos (
    deposito_id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, fechaDeDeposito DATETIME, banco_id INTEGER, importe DECIMAL, nroDeComprobante TEXT
);
CREATE TABLE DevolucionesArticulos (
    id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, articulo_id INTEGER, cantidad INTEGER, esCambioDirecto BIT NOT NULL DEFAULT 0,
    esReutilizable BIT NOT NULL DEFAULT 0, motivoDevolucion_ids INTEGER
);
CREATE TABLE FirmasRemitos (id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, firmante TEXT, firmaRemito BLOB, esServicioTecnico BIT NOT NULL DEFAULT 0);
-- tipoOperacion_id: TiposOperacionesEnvasesMobile (0 return, 1 loan)
CREATE TABLE OperacionesDeEnvases (
    id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, articulo_id INTEGER, cantidad INTEGER, tipoOperacion_id INTEGER, motivoSolicitudDeStock_id INTEGER
);
CREATE TABLE ComprobantesEntregados (id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, tipoComprobanteInterno_id INTEGER, idEntidad INTEGER);
CREATE TABLE ComprobantesFisicosUtilizados (
    id INTEGER PRIMARY KEY AUTOINCREMENT, cliente_id INTEGER, tipoDeComprobanteFisico_ids INTEGER, nroPrefijo INTEGER, nroComprobante INTEGER
);
