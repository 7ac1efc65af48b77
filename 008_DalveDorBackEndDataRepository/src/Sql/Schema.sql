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

-- W6 cities, W4 streets, W5 neighbourhoods, W7 lookup-table values, W8 vehicles, W10 configuration key/values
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
