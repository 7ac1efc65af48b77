-- Seed data of the program's one SQLite database: only what the code refers to and what a first user needs.
-- Run after Schema.sql. Everything else is created from the screens.

-- Roles: one row per BaseController.ROL_* constant (id = the constant's value)
INSERT INTO Roles (id, nombreRol, descripcion, activo) VALUES
    (10, 'Super administrador', 'Acceso a todas las opciones', 1),
    (20, 'Director', 'Director', 1),
    (70, 'Repartidor', 'Repartidor', 1),
    (90, 'Cobrador', 'Cobrador', 1),
    (100, 'Controlador de playa', 'Controlador de playa', 1),
    (110, 'Técnico', 'Técnico', 1),
    (120, 'Responsable de incidente', 'Responsable de incidentes', 1),
    (140, 'Atención al cliente', 'Atención al cliente', 1),
    (180, 'Vendedor', 'Vendedor', 1),
    (220, 'Telefonistas', 'Telefonistas', 1);

-- The first user: administrator admin / admin (password stored as the login compares it, in plain text)
INSERT INTO Usuarios (nombreApellido, userName, password, activo) VALUES ('Administrador', 'admin', 'admin', 1);

-- The administrator holds the super administrator role (BaseController.ROL_SuperAdmin = 10)
INSERT INTO RolesXUsuarios (usuario_id, rol_id) SELECT id, 10 FROM Usuarios WHERE userName = 'admin';

-- Menu options: top-level entries, in the order of MenuCodes.cs
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (1, 'Inicio', 'HOME', '/Home/Index', NULL, NULL, 1, 1),
    (1, 'Clientes', 'CLIENTES', NULL, NULL, NULL, 2, 1),
    (1, 'Atención al cliente', 'ATENCION_CLIENTE', NULL, NULL, NULL, 3, 1),
    (1, 'Artículos', 'ARTICULOS', NULL, NULL, NULL, 4, 1),
    (1, 'Back office', 'BACKOFFICE', NULL, NULL, NULL, 5, 1),
    (1, 'Repartos', 'REPARTOS', '/Repartos/Index', NULL, NULL, 6, 1),
    (1, 'Dispensers', 'DISPENSERS', NULL, NULL, NULL, 7, 1),
    (1, 'Ventas y entregas', 'VENTASENTREGAS', NULL, NULL, NULL, 8, 1),
    (1, 'Facturación', 'FACTURACION', NULL, NULL, NULL, 9, 1),
    (1, 'Control de playa', 'CTRLDEPLAYA', NULL, NULL, NULL, 10, 1),
    (1, 'Pedidos', 'PEDIDOS', '/Pedidos/Index', NULL, NULL, 11, 1),
    (1, 'Seguridad', 'SECURITY', NULL, NULL, NULL, 12, 1),
    (1, 'Reportes', 'REPORTES', '/Reportes/Index', NULL, NULL, 13, 1),
    (1, 'Portal del cliente', 'CLI_HOME', '/UsuariosClientes/UltimasVisitas', NULL, NULL, 14, 1);

-- Menu options: children of CLIENTES
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Buscar clientes', 'CLIENTES_BUSCAR', '/Clientes/Index', NULL, 'CLIENTES', 1, 1),
    (2, 'Nuevo cliente', 'CLIENTES_NUEVO', '/Clientes/Create', NULL, 'CLIENTES', 2, 1),
    (2, 'Datos principales del cliente', 'CLIENTES_PRINCIPAL', '/Clientes/EditCliente', NULL, 'CLIENTES', 3, 0),
    (2, 'Domicilio del cliente', 'CLIENTES_DOMICILIO', '/Clientes/EditDomicilio', NULL, 'CLIENTES', 4, 0),
    (2, 'Datos de reparto del cliente', 'CLIENTES_REPARTO', '/Clientes/EditReparto', NULL, 'CLIENTES', 5, 0),
    (2, 'Datos de facturación del cliente', 'CLIENTES_FACTURACION', '/Clientes/DatosFacturacion', NULL, 'CLIENTES', 6, 0),
    (2, 'Contactos del cliente', 'CLIENTES_CONTACTOS', '/Clientes/EditContactos', NULL, 'CLIENTES', 7, 0),
    (2, 'Comodatos del cliente', 'CLIENTES_COMODATOS', '/Clientes/EditComodatos', NULL, 'CLIENTES', 8, 0),
    (2, 'Abonos del cliente', 'CLIENTES_ABONOS', '/Clientes/EditAbonos', NULL, 'CLIENTES', 9, 0),
    (2, 'Detalles del cliente', 'CLIENTES_DETALLES', '/Clientes/ClienteDisplay', NULL, 'CLIENTES', 10, 0),
    (2, 'Precios del cliente', 'CLIENTES_PRECIOS', '/Clientes/Precios', NULL, 'CLIENTES', 11, 0),
    (2, 'Modificar precios del cliente', 'CLIENTES_PRECIOS_M', NULL, NULL, 'CLIENTES', 12, 0),
    (2, 'Modificar datos principales', 'CLIENTES_PRINC_M', NULL, NULL, 'CLIENTES', 13, 0),
    (2, 'Modificar domicilio', 'CLIENTES_DOMICILIO_M', NULL, NULL, 'CLIENTES', 14, 0),
    (2, 'Modificar datos de facturación', 'CLIENTES_FACT_M', NULL, NULL, 'CLIENTES', 15, 0),
    (2, 'Modificar contactos', 'CLIENTES_CONT_M', NULL, NULL, 'CLIENTES', 16, 0),
    (2, 'Modificar comodatos', 'CLIENTES_COM_M', '/Comodatos/CreateFromCliente', NULL, 'CLIENTES', 17, 0),
    (2, 'Modificar datos de reparto', 'CLIENTES_REPARTO_M', NULL, NULL, 'CLIENTES', 18, 0),
    (2, 'Modificar abonos', 'CLIENTES_ABONOS_M', '/AbonosCliente/Create', NULL, 'CLIENTES', 19, 0),
    (2, 'Disponibles de abonos', 'CLIENTES_AB_DISPON', NULL, NULL, 'CLIENTES', 20, 0),
    (2, 'Nuevo ajuste de cuenta', 'AJUSTECUENTA_CREAR', '/AjustesCuenta/Create', NULL, 'CLIENTES', 21, 1),
    (2, 'Ajustes de cuenta', 'AJUSTECUENTA_VER', '/AjustesCuenta/Index', NULL, 'CLIENTES', 22, 1),
    (2, 'Facturar ventas', 'CLIENTES_FAC_VEN', NULL, NULL, 'CLIENTES', 23, 0),
    (2, 'Facturar artículos vendidos', 'CLIENTES_FAC_ART', NULL, NULL, 'CLIENTES', 24, 0),
    (2, 'Ajuste de facturación', 'CLIENTES_FAC_AJU', '/Facturacion/NuevoAjusteFacturacion', NULL, 'CLIENTES', 25, 0),
    (2, 'Dispensers de abonos', 'CLIENTES_AB_DI', NULL, NULL, 'CLIENTES', 26, 0),
    (2, 'Movimientos y consumos', 'MOVIMIENTOS_CONSUMOS', '/Clientes/HistorialMovimientos', NULL, 'CLIENTES', 27, 0),
    (2, 'Solicitudes de stock', 'CLI_STOCK', '/Envases/SolicitudesDeStock', NULL, 'CLIENTES', 28, 1),
    (2, 'Confirmar solicitudes de stock', 'CLI_STOCK_CONF', NULL, NULL, 'CLIENTES', 29, 0),
    (2, 'Cambio de estado del cliente', 'CLI_CAMBIO_DE_ESTADO', NULL, NULL, 'CLIENTES', 30, 0),
    (2, 'Baja de clientes', 'BAJA_CLIENTES', NULL, NULL, 'CLIENTES', 31, 0),
    (2, 'Descargables', 'DESCARGABLES', '/Publicaciones/Index', NULL, 'CLIENTES', 32, 1);

-- Menu options: children of ATENCION_CLIENTE
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Incidentes', 'ATENCION_INCIDENTE', '/Incidentes/Index', NULL, 'ATENCION_CLIENTE', 1, 1);

-- Menu options: children of ARTICULOS
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Buscar artículos', 'ARTICULOS_BUSCAR', '/Articulos/Index', NULL, 'ARTICULOS', 1, 1),
    (2, 'Nuevo artículo', 'ARTICULOS_NUEVO', '/Articulos/Create', NULL, 'ARTICULOS', 2, 1),
    (2, 'Editar artículo', 'ARTICULOS_EDITAR', NULL, NULL, 'ARTICULOS', 3, 0);

-- Menu options: children of BACKOFFICE
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Calles', 'CALLES_BUSCAR', '/Calles/Index', NULL, 'BACKOFFICE', 1, 1),
    (2, 'Nueva calle', 'CALLES_NUEVO', '/Calles/Create', NULL, 'BACKOFFICE', 2, 1),
    (2, 'Editar calle', 'CALLES_EDITAR', '/Calles/EditCalle', NULL, 'BACKOFFICE', 3, 0),
    (2, 'Tablas satélites', 'BACKOFFICE_SATELITES', '/TablasSatelites/Index', NULL, 'BACKOFFICE', 4, 1),
    (2, 'Nuevo valor de tabla satélite', 'BACKOFFICE_SAT_NUE', '/TablasSatelites/Create', NULL, 'BACKOFFICE', 5, 1),
    (2, 'Editar valor de tabla satélite', 'BACKOFFICE_SAT_EDIT', '/TablasSatelites/Edit', NULL, 'BACKOFFICE', 6, 0),
    (2, 'Barrios', 'BACKOFFICE_BARRIOS', '/Barrios/Index', NULL, 'BACKOFFICE', 7, 1),
    (2, 'Nuevo barrio', 'BACKOFFICE_BARR_NUE', '/Barrios/Create', NULL, 'BACKOFFICE', 8, 1),
    (2, 'Editar barrio', 'BACKOFFICE_BARR_EDI', '/Barrios/EditBarrio', NULL, 'BACKOFFICE', 9, 0),
    (2, 'Móviles', 'MOVILES', '/Moviles/Index', NULL, 'BACKOFFICE', 10, 1),
    (2, 'Ubicación de móviles', 'UBICACION', NULL, NULL, 'BACKOFFICE', 11, 0),
    (2, 'Ciudades', 'BACK_OFF_CIUDADES', '/Ciudades/Index', NULL, 'BACKOFFICE', 12, 1),
    (2, 'Vehículos', 'BACK_OFF_VEHICULOS', '/Vehiculos/Index', NULL, 'BACKOFFICE', 13, 1),
    (2, 'Repartos (alta y edición)', 'BACK_OFF_REPARTOS', NULL, NULL, 'BACKOFFICE', 14, 0),
    (2, 'Configuraciones', 'CONFIGURACIONES', '/Configuraciones/Index', NULL, 'BACKOFFICE', 15, 1),
    (2, 'Centros de facturación', 'CENTROS_FACT', '/CentrosDeFacturacion/Index', NULL, 'BACKOFFICE', 16, 1),
    (2, 'Mensajes en comprobantes', 'MENSAJES_COMPR', NULL, NULL, 'BACKOFFICE', 17, 0),
    (2, 'Editar mensajes en comprobantes', 'MENSAJES_COM_ED', NULL, NULL, 'BACKOFFICE', 18, 0),
    (2, 'Listas de precios', 'LISTAS_PRECIOS', NULL, NULL, 'BACKOFFICE', 19, 0),
    (2, 'Nueva lista de precios', 'LISTAS_PRE_ALTA', NULL, NULL, 'BACKOFFICE', 20, 0),
    (2, 'Editar lista de precios', 'LISTAS_PRE_EDIT', NULL, NULL, 'BACKOFFICE', 21, 0);

-- Menu options: children of REPARTOS
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Mapa de clientes del reparto', 'REPARTOS_MAP_CLI', '/Repartos/MapaReparto', NULL, 'REPARTOS', 1, 1),
    (2, 'Configurar ruta', 'REPARTOS_ORDEN', '/Repartos/ConfigurarRuta', NULL, 'REPARTOS', 2, 1),
    (2, 'Cambios entre repartos', 'REPARTOS_CAMBIOS', '/Repartos/CambiosEntreRepartos', NULL, 'REPARTOS', 3, 1),
    (2, 'Gestión de hoja de ruta', 'REPARTO_HOJA_RUTA', NULL, NULL, 'REPARTOS', 4, 0),
    (2, 'Hojas de ruta', 'REPARTOS_HDR', '/HojasDeRuta/Index', NULL, 'REPARTOS', 5, 1),
    (2, 'Planificación de repartos', 'REPARTOS_PLANIF', '/Repartos/PlanificarRepartos', NULL, 'REPARTOS', 6, 1),
    (2, 'Gastos de reparto', 'REPARTO_GASTOS', '/GastosReparto/Index', NULL, 'REPARTOS', 7, 1),
    (2, 'Nuevo gasto de reparto', 'REPARTO_GASTOCREATE', NULL, NULL, 'REPARTOS', 8, 0),
    (2, 'Editar gasto de reparto', 'REPARTO_GASTOEDIT', NULL, NULL, 'REPARTOS', 9, 0),
    (2, 'Planificación de carga', 'OBT_PLAN_CARG', '/PlanificacionDeCarga/Obtener', NULL, 'REPARTOS', 10, 1),
    (2, 'Generar planificación de carga', 'GENERAR_PLAN_CARG', NULL, NULL, 'REPARTOS', 11, 0),
    (2, 'Comprobantes físicos', 'COMP_FISICOS', '/ComprobantesFisicos/Buscar', NULL, 'REPARTOS', 12, 1),
    (2, 'Asignar móvil a hoja de ruta', 'ASIGNAR_REP_HDR', NULL, NULL, 'REPARTOS', 13, 0),
    (2, 'Comprobantes físicos en papel', 'COMP_FIS_PAP', '/ComprobantesFisicos/BuscarTipoPapel', NULL, 'REPARTOS', 14, 1);

-- Menu options: children of DISPENSERS
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Nuevo dispenser', 'DISPENSERS_CREATE', '/Dispensers/Create', NULL, 'DISPENSERS', 1, 1),
    (2, 'Buscar dispensers', 'DISPENSERS_BUSCAR', '/Dispensers/Index', NULL, 'DISPENSERS', 2, 1),
    (2, 'Editar dispenser', 'DISPENSERS_EDIT', '/Dispensers/Edit', NULL, 'DISPENSERS', 3, 0),
    (2, 'Eliminar dispenser', 'DISPENSERS_ELIMINAR', NULL, NULL, 'DISPENSERS', 4, 0),
    (2, 'Taller', 'SER_TEC_TALLER', '/ServiciosTecnicos/DashboardTaller', NULL, 'DISPENSERS', 5, 1),
    (2, 'Servicio técnico', 'SER_TEC_ORDENES', '/ServiciosTecnicos/Index', NULL, 'DISPENSERS', 6, 1);

-- Menu options: children of VENTASENTREGAS
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Buscar ventas', 'VENTAS_BUSCAR', '/VentasEntregas/Index', NULL, 'VENTASENTREGAS', 1, 1),
    (2, 'Nueva venta', 'VENTAS_NUEVO', '/VentasEntregas/Create', NULL, 'VENTASENTREGAS', 2, 1),
    (2, 'Devoluciones', 'DEVOLUCIONES', NULL, NULL, 'VENTASENTREGAS', 3, 0),
    (2, 'Nueva devolución', 'DEVOLUCIONES_CREATE', '/Devoluciones/Create', NULL, 'VENTASENTREGAS', 4, 1),
    (2, 'Buscar devoluciones', 'DEVOLUCIONES_BUSCAR', NULL, NULL, 'VENTASENTREGAS', 5, 0),
    (2, 'Cheques y depósitos', 'CHEQUES_DEPOSITOS', NULL, NULL, 'VENTASENTREGAS', 6, 0),
    (2, 'Nuevo cheque', 'CHEQUES_CREATE', NULL, NULL, 'VENTASENTREGAS', 7, 0),
    (2, 'Nuevo depósito', 'DEPOSITOS_CREATE', NULL, NULL, 'VENTASENTREGAS', 8, 0),
    (2, 'Editar precios de ventas', 'VENT_EDIT_PREC', NULL, NULL, 'VENTASENTREGAS', 9, 0);

-- Menu options: children of FACTURACION
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Procesos de facturación', 'FACTURACION_PROCESOS', '/Facturacion/Procesos', NULL, 'FACTURACION', 1, 1),
    (2, 'Ejecutar procesos de facturación', 'FACTURACION_EJEPROC', NULL, NULL, 'FACTURACION', 2, 0),
    (2, 'Notas de crédito', 'FACTURACION_NDC', '/NotasDeCredito/Index', NULL, 'FACTURACION', 3, 1),
    (2, 'Nueva nota de crédito', 'FACTURACION_CNDC', '/NotasDeCredito/Create', NULL, 'FACTURACION', 4, 1),
    (2, 'Facturas', 'FACTURACION_FACS', NULL, NULL, 'FACTURACION', 5, 0),
    (2, 'Generar PDFs de facturas', 'GENERAR_PDFS', NULL, NULL, 'FACTURACION', 6, 0),
    (2, 'Importar cobranzas', 'FAC_IMPORTAR_COB', '/Facturacion/ImportarCobros', NULL, 'FACTURACION', 7, 1);

-- Menu options: children of CTRLDEPLAYA
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Controles de playa', 'CTRLDEPLAYA_BUSCAR', '/ControlesDePlaya/Index', NULL, 'CTRLDEPLAYA', 1, 1),
    (2, 'Nuevo control de playa', 'CTRLDEPLAYA_CREATE', '/ControlesDePlaya/Create', NULL, 'CTRLDEPLAYA', 2, 1),
    (2, 'Editar control de playa', 'CTRLDEPLAYA_EDIT', NULL, NULL, 'CTRLDEPLAYA', 3, 0),
    (2, 'Confirmar control de playa', 'CTRLDEPLAYA_CONF', NULL, NULL, 'CTRLDEPLAYA', 4, 0);

-- Menu options: children of PEDIDOS
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Nuevo pedido', 'PEDIDOS_CREATE', '/Pedidos/Create', NULL, 'PEDIDOS', 1, 1),
    (2, 'Editar pedido', 'PEDIDOS_EDIT', '/Pedidos/Edit', NULL, 'PEDIDOS', 2, 0);

-- Menu options: children of SECURITY
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Opciones por rol', 'OPCIONES_X_ROLES', '/Security/OpcionesXRoles', NULL, 'SECURITY', 1, 1),
    (2, 'Usuarios', 'USUARIOS', '/Usuarios/Index', NULL, 'SECURITY', 2, 1),
    (2, 'Nuevo usuario', 'USUARIO_CREATE', '/Usuarios/NuevoUsuario', NULL, 'SECURITY', 3, 1),
    (2, 'Buscar usuarios', 'USUARIOS_BUSCAR', '/Usuarios/BuscarUsuario', NULL, 'SECURITY', 4, 1),
    (2, 'Editar usuario', 'USUARIO_EDIT', '/Usuarios/EditarUsuario', NULL, 'SECURITY', 5, 0),
    (2, 'Eliminar usuario', 'USUARIO_DELETE', NULL, NULL, 'SECURITY', 6, 0);

-- Menu options: children of REPORTES
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Caja diaria', 'REP_CAJADIARIA', '/Reportes/CajaDiaria', NULL, 'REPORTES', 1, 1),
    (2, 'Mantenimiento de dispensers', 'REP_MAN_DISPEN', NULL, NULL, 'REPORTES', 2, 0),
    (2, 'Emails con error', 'REPORTES_EMAILS', '/Reportes/EmailsConError', NULL, 'REPORTES', 3, 1),
    (2, 'Estados de cuenta de clientes', 'REPORTES_ESTADO_CC', '/Reportes/EstadosDeCuentasClientes', NULL, 'REPORTES', 4, 1),
    (2, 'Comisiones', 'REPORTES_COMISIONES', '/Reportes/Comisiones', NULL, 'REPORTES', 5, 1),
    (2, 'Liquidaciones de artículos y envases', 'REPORTES_LIQUIDA', '/Reportes/LiquidacionesArticulosEnvases', NULL, 'REPORTES', 6, 1),
    (2, 'Ventas y cobros por reparto', 'REPORTES_VC_REP', '/Reportes/VentasCobrosPorRepartos', NULL, 'REPORTES', 7, 1),
    (2, 'Antigüedad de deuda', 'REPORTES_ANT_DEU', '/Reportes/AntiguedadDeDeuda', NULL, 'REPORTES', 8, 1);

-- Menu options: children of CLI_HOME
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Mis facturas', 'CLI_FACTURAS', '/UsuariosClientes/Facturas', NULL, 'CLI_HOME', 1, 1),
    (2, 'Resumen de cuenta', 'CLI_RESUCTA', NULL, NULL, 'CLI_HOME', 2, 0),
    (2, 'Últimas visitas', 'CLI_ULTVIS', '/UsuariosClientes/UltimasVisitas', NULL, 'CLI_HOME', 3, 1),
    (2, 'Cuenta web', 'CLI_CTAWEB', NULL, NULL, 'CLI_HOME', 4, 0),
    (2, 'Modificar mis datos', 'CLI_MODDATOS', NULL, NULL, 'CLI_HOME', 5, 0),
    (2, 'Mis remitos', 'CLI_REMITOS', '/UsuariosClientes/Remitos', NULL, 'CLI_HOME', 6, 1),
    (2, 'Mi cuenta', 'CLI_CUENTA', '/UsuariosClientes/Cuenta', NULL, 'CLI_HOME', 7, 1),
    (2, 'Visitas', 'CLI_VISITAS', NULL, NULL, 'CLI_HOME', 8, 0),
    (2, 'Acceso web', 'CLI_ACCESO_WEB', '/UsuariosClientes/CuentaWeb', NULL, 'CLI_HOME', 9, 1),
    (2, 'Gestiones', 'CLI_GESTIONES', NULL, NULL, 'CLI_HOME', 10, 0),
    (2, 'Descargables', 'CLI_DESCARGABLES', '/UsuariosClientes/Publicaciones', NULL, 'CLI_HOME', 11, 1);

-- The super administrator role (10) holds every menu option
INSERT INTO OpcionesMenuXRol (opcion_id, rol_id) SELECT id, 10 FROM OpcionesMenu ORDER BY id;

-- Every data action is guarded by HOME, so every other role starts with it (Inicio) and is granted the rest
INSERT INTO OpcionesMenuXRol (opcion_id, rol_id)
SELECT o.id, r.id FROM OpcionesMenu o, Roles r WHERE o.codigoOpcion = 'HOME' AND r.id <> 10 ORDER BY r.id;

-- Satellite tables: one row per BaseController.TABLA_* constant (id = the constant's value)
INSERT INTO TablasSatelites (id, nombreTabla) VALUES
    (10, 'Actividades de clientes'),
    (20, 'Tipos de clientes'),
    (30, 'Estados de clientes'),
    (40, 'Provincias'),
    (50, 'Tipos de contactos de clientes'),
    (60, 'Condiciones de IVA'),
    (70, 'Tipos de facturas'),
    (80, 'Tipos de abonos'),
    (90, 'Días'),
    (100, 'Rubros'),
    (110, 'Unidades'),
    (120, 'Tipos de envases'),
    (130, 'Calificación crediticia'),
    (140, 'Códigos de marcas de dispensers'),
    (150, 'Tipos de dispensers'),
    (160, 'Tipos de contratos de dispensers'),
    (170, 'Estados de dispensers'),
    (190, 'Estados de órdenes de compra'),
    (220, 'Estados de facturas'),
    (270, 'Tipos de ítems de orden de compra'),
    (320, 'Tipos de pedidos'),
    (330, 'Estados de pedidos'),
    (350, 'Sectores de contactos'),
    (370, 'Bancos'),
    (380, 'Formas de pago'),
    (390, 'Tipos de gastos'),
    (500, 'Tipos de incidentes'),
    (510, 'Estados de incidentes'),
    (520, 'Severidades de incidentes'),
    (530, 'Subtipos de incidentes'),
    (540, 'Soluciones de servicio técnico'),
    (550, 'Síntomas de servicio técnico'),
    (560, 'Ubicaciones de dispensers'),
    (570, 'Condiciones de dispensers'),
    (580, 'Motivos de cierre de servicio técnico'),
    (590, 'Tipos de ajustes'),
    (600, 'Motivos de ajustes'),
    (610, 'Tipos de comprobantes AFIP'),
    (640, 'Áreas de la empresa'),
    (650, 'Estados de móviles'),
    (660, 'Prioridades de servicio técnico'),
    (670, 'Motivos de asignación'),
    (680, 'Estados de última ubicación'),
    (690, 'Zonas de clientes'),
    (710, 'Estados de servicio técnico'),
    (730, 'Condiciones de venta'),
    (740, 'Colores'),
    (750, 'Franjas horarias'),
    (760, 'Tipos de solicitudes de stock'),
    (770, 'Estados de solicitudes de stock'),
    (780, 'Tipos de alarmas de cliente'),
    (790, 'Motivos de solicitud de stock'),
    (800, 'Rubros fiscales'),
    (810, 'Prioridades de proveedor'),
    (830, 'Marcas de artículos'),
    (840, 'Tipos de artículos'),
    (850, 'Tipos de comprobantes físicos'),
    (860, 'Acciones sobre dispensers'),
    (870, 'Parámetros de mediciones de dispenser'),
    (880, 'Motivos de movimiento de stock'),
    (890, 'Entidades de movimiento de stock'),
    (900, 'Grupos de responsables de incidentes'),
    (910, 'Marcas de vehículos'),
    (920, 'Estados de vehículos'),
    (930, 'Tipos de publicaciones'),
    (940, 'Tipos de facturación'),
    (950, 'Tipos de listas de precios');

-- Values of table 20 (Tipos de clientes): TiposDeClientes; ClientesController compares tipoCliente_ids with 1 and 2
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (20, 1, 'Familia'),
    (20, 2, 'Empresa');

-- Values of table 30 (Estados de clientes): EstadosDeCliente
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (30, 1, 'Activo'),
    (30, 2, 'No consume'),
    (30, 3, 'Moroso'),
    (30, 4, 'Baja'),
    (30, 5, 'Borrador'),
    (30, 6, 'En gestión de baja');

-- Values of table 60 (Condiciones de IVA): CondicionesIva; ClientesController and FacturacionController compare condicionIva_ids with 1, 2 and 4
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (60, 1, 'Responsable inscripto'),
    (60, 2, 'Consumidor final'),
    (60, 3, 'Monotributista'),
    (60, 4, 'Sujeto exento');

-- Values of table 70 (Tipos de facturas): TiposDeFacturas; ClientesController sets tipoFactura_ids to 1 or 2
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (70, 1, 'Factura A'),
    (70, 2, 'Factura B'),
    (70, 4, 'Nota de débito');

-- Values of table 90 (Días): dia_ids 1 to 7 as ClientesController and Misc.ObtenerDiaDeSemana number them (Monday is 1)
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (90, 1, 'Lunes'),
    (90, 2, 'Martes'),
    (90, 3, 'Miércoles'),
    (90, 4, 'Jueves'),
    (90, 5, 'Viernes'),
    (90, 6, 'Sábado'),
    (90, 7, 'Domingo');

-- Values of table 120 (Tipos de envases): TiposDeEnvases; ArticulosController compares tipoEnvase_ids with TiposDeEnvases.Retornable
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (120, 1, 'Retornable'),
    (120, 2, 'No retornable'),
    (120, 3, 'No aplica');

-- Values of table 170 (Estados de dispensers): ESTADOS_DISPENSERS.FUNCIONAL set by DispensersController, and EstadosDeDispensers
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (170, 1, 'Funcional'),
    (170, 2, 'No funcional'),
    (170, 3, 'En reparación'),
    (170, 4, 'Baja'),
    (170, 5, 'Fuera de servicio'),
    (170, 6, 'En observación');

-- Values of table 190 (Estados de órdenes de compra): ClientesController treats estadoOrdenCompra_ids 1 and 2 as active and 3 as inactive
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (190, 1, 'Pendiente'),
    (190, 2, 'Vigente'),
    (190, 3, 'Inactiva');

-- Values of table 220 (Estados de facturas): EstadosDeFacturas
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (220, 1, 'Emitida'),
    (220, 2, 'Vencida'),
    (220, 3, 'Pagada'),
    (220, 4, 'Anulada'),
    (220, 5, 'En mora 1'),
    (220, 6, 'En mora 2'),
    (220, 7, 'En mora 3');

-- Values of table 270 (Tipos de ítems de orden de compra): OrdenesDeCompraController: tipoItemOrdenDeCompra_ids 1 keeps the abono item, 2 the comodato item, 3 the article
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (270, 1, 'Abono'),
    (270, 2, 'Comodato'),
    (270, 3, 'Artículo');

-- Values of table 380 (Formas de pago): FormasDePago
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (380, 1, 'Efectivo'),
    (380, 2, 'Cheque'),
    (380, 3, 'Depósito'),
    (380, 4, 'Nota de crédito'),
    (380, 5, 'RapiPago'),
    (380, 6, 'Ajuste de cuenta'),
    (380, 7, 'PagoMisCuentas');

-- Values of table 500 (Tipos de incidentes): TiposDeIncidentes
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (500, 1, 'Pedido'),
    (500, 2, 'Servicio técnico'),
    (500, 8, 'Gestión administrativa'),
    (500, 10, 'Gestión en reparto'),
    (500, 50, 'Llamadas al cliente');

-- Values of table 510 (Estados de incidentes): EstadosDeIncidentes
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (510, 1, 'Abierto'),
    (510, 3, 'Cancelado'),
    (510, 4, 'Pausado'),
    (510, 5, 'Cerrado'),
    (510, 6, 'Pendiente de aprobación'),
    (510, 7, 'Derivado');

-- Values of table 520 (Severidades de incidentes): SeveridadesDeIncidentes
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (520, 1, 'Baja'),
    (520, 2, 'Media'),
    (520, 3, 'Alta');

-- Values of table 530 (Subtipos de incidentes): SubTiposDeIncidentes_* enums (one shared numbering)
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (530, 1, 'Solicitud de artículos'),
    (530, 2, 'Reclamo por no visita'),
    (530, 4, 'Instalación de dispenser'),
    (530, 5, 'Quitar dispenser'),
    (530, 7, 'Sanitización'),
    (530, 8, 'Reubicación de dispenser'),
    (530, 9, 'Reparación'),
    (530, 46, 'Verificar cantidad de abonos y dispensers'),
    (530, 50, 'Llamar por replanificación de servicio técnico'),
    (530, 100, 'Toma de coordenadas'),
    (530, 501, 'Gestión de baja de cliente');

-- Values of table 550 (Síntomas de servicio técnico): SintomasServiciosTecnicos; ServiciosTecnicosController leaves out 1, 2, 5 and 6 for the workshop
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (550, 1, 'Instalación'),
    (550, 2, 'Desinstalación'),
    (550, 4, 'Sanitización'),
    (550, 5, 'Reubicación'),
    (550, 6, 'Recambio'),
    (550, 99, 'No especificado');

-- Values of table 560 (Ubicaciones de dispensers): UBICACION_DISPENSERS.EN_PLAYA set by DispensersController, and UbicacionesDispensers 2 to 90
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (560, 1, 'En playa'),
    (560, 2, 'En taller'),
    (560, 3, 'En proveedor externo'),
    (560, 4, 'En transporte'),
    (560, 5, 'Instalado en cliente'),
    (560, 90, 'En fábrica o en transporte');

-- Values of table 570 (Condiciones de dispensers): CondicionesDispensers
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (570, 1, 'Nuevo A'),
    (570, 2, 'Nuevo B'),
    (570, 3, 'Nuevo C'),
    (570, 4, 'Desgastado A'),
    (570, 5, 'Desgastado B'),
    (570, 6, 'Desgastado C'),
    (570, 7, 'Restaurado A'),
    (570, 8, 'Restaurado B'),
    (570, 9, 'Restaurado C'),
    (570, 10, 'Para baja');

-- Values of table 590 (Tipos de ajustes): TiposDeAjusteFacturacion
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (590, 1, 'Nota de crédito'),
    (590, 2, 'Nota de débito');

-- Values of table 670 (Motivos de asignación): MotivosDeAsignacionDeDispenserEnServicioTecnico
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (670, 1, 'Para instalación'),
    (670, 2, 'Para desinstalación'),
    (670, 3, 'Para reparar'),
    (670, 4, 'Para sanitización'),
    (670, 5, 'Para reubicación');

-- Values of table 710 (Estados de servicio técnico): EstadosDeServicioTecnico
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (710, 1, 'Abierto'),
    (710, 2, 'Planificado'),
    (710, 3, 'Cancelado'),
    (710, 4, 'Cerrado');

-- Values of table 760 (Tipos de solicitudes de stock): TiposDeSolicitudesDeStock
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (760, 1, 'Alta'),
    (760, 2, 'Baja');

-- Values of table 770 (Estados de solicitudes de stock): EstadosDeSolicitudDeStock
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (770, 1, 'Pendiente'),
    (770, 2, 'Aprobado'),
    (770, 3, 'Cancelado');

-- Values of table 780 (Tipos de alarmas de cliente): TiposDeAlertasClientes (tipoDeAlarma_ids of the route sheet customer alarms)
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (780, 1, 'Préstamos vencidos'),
    (780, 2, 'Facturas impagas'),
    (780, 3, 'Saldo superado'),
    (780, 4, 'Bajo consumo'),
    (780, 5, 'Tomar coordenadas'),
    (780, 6, 'Muchos días sin entregas');

-- Values of table 840 (Tipos de artículos): TiposDeArticulos
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (840, 1, 'Producto comercial'),
    (840, 2, 'Servicios'),
    (840, 3, 'Repuestos'),
    (840, 4, 'Actividades de mantenimiento');

-- Values of table 850 (Tipos de comprobantes físicos): TiposDeComprobantesFisicos
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (850, 1, 'Remito'),
    (850, 2, 'Recibo'),
    (850, 3, 'Factura A'),
    (850, 4, 'Factura B'),
    (850, 5, 'Factura C');

-- Values of table 860 (Acciones sobre dispensers): TiposDeAccionesSobreDispensers and AccionesPrincipalesSobreDispensers (same numbering)
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (860, 1, 'Instalación'),
    (860, 2, 'Desinstalación'),
    (860, 3, 'Reparación'),
    (860, 4, 'Sanitización'),
    (860, 5, 'Reubicación');

-- Values of table 900 (Grupos de responsables de incidentes): GruposDeResponsablesIncidentes
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (900, 1, 'Verificar cantidad de abonos'),
    (900, 2, 'Llamar al cliente'),
    (900, 51, 'Baja de cliente');

-- Values of table 940 (Tipos de facturación): TiposDeCentrosDeFacturacion; ComprobantesFisicosController compares tipoFacturacion_ids with 2 (AFIP papel)
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (940, 1, 'AFIP electrónico'),
    (940, 2, 'AFIP papel'),
    (940, 3, 'Resumen de cuenta');

-- Articles, stock movements and dispensers
-- VAT rates (no screen creates them); id = the AFIP code of the rate (AfipTiposDeIva), factor = porcentaje / 100
INSERT INTO TiposDeIva (id, tipoDeIva, porcentaje, factor) VALUES
    (3, 'IVA 0%', 0, 0),
    (4, 'IVA 10,5%', 10.5, 0.105),
    (5, 'IVA 21%', 21, 0.21),
    (6, 'IVA 27%', 27, 0.27);

-- Route sheets
-- States of a route sheet: Estados_HojasDeRuta (EnumEstadosHojasDeRutas names four of them)
INSERT INTO EstadosHojasDeRuta (id, estadoHojaDeRuta) VALUES
    (10, 'Generada'),
    (20, 'En reparto'),
    (30, 'Descargada'),
    (40, 'Reparto finalizado'),
    (50, 'Cerrada'),
    (60, 'Cerrando ruta');

-- RepartosController.OrdenClientes shows every route to a user holding REPARTOS_VER_TODOS (the administrator holds every option)
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Ver todos los repartos', 'REPARTOS_VER_TODOS', NULL, NULL, 'REPARTOS', 15, 0);
INSERT INTO OpcionesMenuXRol (opcion_id, rol_id) SELECT id, 10 FROM OpcionesMenu WHERE codigoOpcion = 'REPARTOS_VER_TODOS';

-- Sales, returns and credit notes
-- Reasons for a return (Devoluciones.motivoDevolucion_ids, SAT_Motivos_Devolucion): no screen of the code creates them
INSERT INTO TablasSatelites (id, nombreTabla) VALUES (200, 'Motivos de devolución');
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (200, 1, 'Producto en mal estado'),
    (200, 2, 'Error de entrega'),
    (200, 3, 'Cambio directo');

-- Billing
-- AFIP voucher types the invoices and adjustments are authorized as (Afip.AfipTiposDeComprobantes)
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (610, 1, 'Factura A'),
    (610, 2, 'Nota de débito A'),
    (610, 3, 'Nota de crédito A'),
    (610, 6, 'Factura B'),
    (610, 7, 'Nota de débito B'),
    (610, 8, 'Nota de crédito B');

-- Technical service
-- The activity articles (type 4) that ServiciosTecnicosController and the closing of an order read by id: empty until
-- the administrator creates the articles and sets their ids here (an empty key reads as the default 0, no article)
INSERT INTO Configuraciones ("key", "value") VALUES
    ('ART_ID_INSTALACION', ''),
    ('ART_ID_DESINSTALACION', ''),
    ('ART_ID_REUBICACION', ''),
    ('ART_ID_SANITIZACION', '');

-- The client portal
-- The role of the clients' web users (Usuarios.cliente_id); like every other role it starts with Inicio (HOME), and the
-- administrator grants it the portal's options (CLI_*)
INSERT INTO Roles (id, nombreRol, descripcion, activo) VALUES (300, 'Cliente', 'Usuario web de un cliente (portal del cliente)', 1);
INSERT INTO OpcionesMenuXRol (opcion_id, rol_id) SELECT id, 300 FROM OpcionesMenu WHERE codigoOpcion = 'HOME';

-- The banknotes and coins the cash handed in is declared by
INSERT INTO Billetes (id, valorNominal, esMoneda, valorDisplay) VALUES
    (1, 1000, 0, '$ 1000'),
    (2, 500, 0, '$ 500'),
    (3, 200, 0, '$ 200'),
    (4, 100, 0, '$ 100'),
    (5, 50, 0, '$ 50'),
    (6, 20, 0, '$ 20'),
    (7, 10, 0, '$ 10'),
    (8, 5, 1, '$ 5'),
    (9, 2, 1, '$ 2'),
    (10, 1, 1, '$ 1');

-- Reports
-- The company areas the reports menu groups the reports by (satellite table 640)
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES
    (640, 1, 'Administración y finanzas'),
    (640, 2, 'Logística y reparto'),
    (640, 3, 'Comercial'),
    (640, 4, 'Servicio técnico');

-- The reports of the menu, each with its area and the menu option (the one its page checks) that lets a role see it
INSERT INTO Reportes (id, areaEmpresa_ids, nombreReporte, permisoId, urlPath)
SELECT v.column1, v.column2, v.column3, o.id, v.column5
FROM (VALUES
    (1, 1, 'Libro IVA', 'REPORTES', '/Reportes/LibroIVA'),
    (2, 1, 'Facturas', 'REPORTES', '/Reportes/Facturas'),
    (3, 1, 'Cobros de facturación', 'REPORTES', '/Reportes/CobrosFacturacion'),
    (4, 1, 'Cobros de cuenta corriente', 'REPORTES', '/Reportes/CobrosCuentaCorriente'),
    (5, 1, 'Estados de cuenta de clientes', 'REPORTES_ESTADO_CC', '/Reportes/EstadosDeCuentasClientes'),
    (6, 1, 'Antigüedad de deuda', 'REPORTES_ANT_DEU', '/Reportes/AntiguedadDeDeuda'),
    (7, 1, 'E-mails con error', 'REPORTES_EMAILS', '/Reportes/EmailsConError'),
    (8, 2, 'Caja diaria', 'REP_CAJADIARIA', '/Reportes/CajaDiaria'),
    (9, 2, 'Artículos entregados por hoja de ruta', 'REP_CAJADIARIA', '/Reportes/ArticulosEntregadosPorHojaDeRuta'),
    (10, 2, 'Envases por hoja de ruta', 'REP_CAJADIARIA', '/Reportes/EnvasesPorHojaDeRuta'),
    (11, 2, 'Gestiones por hoja de ruta', 'REP_CAJADIARIA', '/Reportes/GestionesPorHojaDeRuta'),
    (12, 2, 'Liquidaciones de artículos y envases', 'REPORTES_LIQUIDA', '/Reportes/LiquidacionesArticulosEnvases'),
    (13, 3, 'Ventas por rubro y artículo, artículos entregados', 'REPORTES', '/Reportes/ArticulosEntregados'),
    (14, 3, 'Clientes', 'REPORTES', '/Reportes/Clientes'),
    (15, 3, 'Comisiones', 'REPORTES_COMISIONES', '/Reportes/Comisiones'),
    (16, 3, 'Ventas y cobros por reparto', 'REPORTES_VC_REP', '/Reportes/VentasCobrosPorRepartos'),
    (17, 4, 'Historial de mantenimiento de dispensers', 'REP_MAN_DISPEN', '/Reportes/HistorialMantenimiento')) v
JOIN OpcionesMenu o ON o.codigoOpcion = v.column4;

-- Besides the super administrator, the director sees every report and the collector the clients' account states and debt ageing
INSERT INTO OpcionesMenuXRol (opcion_id, rol_id)
SELECT o.id, 20 FROM OpcionesMenu o WHERE o.codigoOpcion IN ('REPORTES', 'REP_CAJADIARIA', 'REP_MAN_DISPEN', 'REPORTES_EMAILS', 'REPORTES_ESTADO_CC',
    'REPORTES_COMISIONES', 'REPORTES_LIQUIDA', 'REPORTES_VC_REP', 'REPORTES_ANT_DEU') ORDER BY o.id;
INSERT INTO OpcionesMenuXRol (opcion_id, rol_id)
SELECT o.id, 90 FROM OpcionesMenu o WHERE o.codigoOpcion IN ('REPORTES', 'REPORTES_ESTADO_CC', 'REPORTES_ANT_DEU') ORDER BY o.id;

-- ReportesController.GenerarPDFDeComprobantes checks the option FACTURAS (Vista = "FACTURAS", Accion = "GENERAR_PDFS"), named by
-- no MenuCodes constant: a hidden option of billing, held by the super administrator
INSERT INTO OpcionesMenu (nivel, displayText, codigoOpcion, href, iconoCss, parent_menu_codigo, orden, visible) VALUES
    (2, 'Facturas: generar PDFs', 'FACTURAS', NULL, NULL, 'FACTURACION', 20, 0);
INSERT INTO OpcionesMenuXRol (opcion_id, rol_id) SELECT id, 10 FROM OpcionesMenu WHERE codigoOpcion = 'FACTURAS';
