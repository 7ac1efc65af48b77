// The site's one shared script: calls to the JSON actions and plain tables of what they return.
var app = {
    // Sends data (an object, or a form) as form fields; resolves with the JSON answer.
    llamar: function (metodo, url, datos) {
        var campos = datos instanceof HTMLFormElement ? new URLSearchParams(new FormData(datos)) : new URLSearchParams();
        if (!(datos instanceof HTMLFormElement)) {
            app.aplanar(datos || {}, '', campos);
        }
        var opciones = { method: metodo, credentials: 'same-origin', headers: { 'X-Requested-With': 'XMLHttpRequest' } };
        if (metodo === 'GET') {
            url += (url.indexOf('?') < 0 ? '?' : '&') + campos.toString();
        } else {
            opciones.body = campos;
        }
        return fetch(url, opciones).then(function (r) { return r.json(); });
    },
    post: function (url, datos) { return app.llamar('POST', url, datos); },
    get: function (url, datos) { return app.llamar('GET', url, datos); },

    // {a: 1, b: {c: 2}, d: [{e: 3}]} -> a=1, b.c=2, d[0].e=3, as MVC binds them.
    aplanar: function (valor, prefijo, campos) {
        if (valor === null || valor === undefined) {
            return;
        }
        if (Array.isArray(valor)) {
            valor.forEach(function (v, i) { app.aplanar(v, prefijo + '[' + i + ']', campos); });
        } else if (typeof valor === 'object') {
            Object.keys(valor).forEach(function (k) { app.aplanar(valor[k], prefijo ? prefijo + '.' + k : k, campos); });
        } else {
            campos.append(prefijo, valor);
        }
    },

    // Writes a table of rows (objects) into the element; columnas: [[title, field or function(row)], ...].
    tabla: function (elemento, filas, columnas) {
        var tabla = document.createElement('table');
        var cabecera = tabla.insertRow();
        columnas.forEach(function (c) {
            var th = document.createElement('th');
            th.textContent = c[0];
            cabecera.appendChild(th);
        });
        (filas || []).forEach(function (fila) {
            var tr = tabla.insertRow();
            columnas.forEach(function (c) {
                var valor = typeof c[1] === 'function' ? c[1](fila) : fila[c[1]];
                var td = tr.insertCell();
                if (valor instanceof Node) {
                    td.appendChild(valor);
                } else {
                    td.textContent = app.texto(valor);
                }
            });
        });
        elemento.innerHTML = '';
        elemento.appendChild(tabla);
    },

    // Shows dates that come as /Date(ms)/ in a readable form.
    texto: function (valor) {
        if (valor === null || valor === undefined) {
            return '';
        }
        var fecha = /^\/Date\((-?\d+)\)\/$/.exec(valor);
        return fecha ? new Date(parseInt(fecha[1], 10)).toLocaleString() : String(valor);
    },

    boton: function (texto, accion) {
        var b = document.createElement('button');
        b.type = 'button';
        b.textContent = texto;
        b.onclick = accion;
        return b;
    },

    mensaje: function (elemento, texto, esError) {
        elemento.textContent = texto || '';
        elemento.className = esError ? 'error' : '';
    }
};

// A form's filled fields as an object; a field named ids... takes a list of ids separated by commas.
app.campos = function (formulario) {
    var datos = {};
    new FormData(formulario).forEach(function (valor, nombre) {
        if (valor === '') {
            return;
        }
        datos[nombre] = nombre.indexOf('ids') === 0 ? valor.split(',').map(function (x) { return x.trim(); }) : valor;
    });
    return datos;
};

// Posts the data to an action that answers a file, so the browser downloads it.
app.descargar = function (url, datos) {
    var formulario = document.createElement('form');
    formulario.method = 'post';
    formulario.action = url;
    var campos = new URLSearchParams();
    app.aplanar(datos || {}, '', campos);
    campos.forEach(function (valor, nombre) {
        var campo = document.createElement('input');
        campo.type = 'hidden';
        campo.name = nombre;
        campo.value = valor;
        formulario.appendChild(campo);
    });
    document.body.appendChild(formulario);
    formulario.submit();
    formulario.remove();
};

// A date that comes as /Date(ms)/ as yyyy-mm-dd, as the actions take it back.
app.fecha = function (valor) {
    var fecha = /^\/Date\((-?\d+)\)\/$/.exec(valor || '');
    return fecha ? new Date(parseInt(fecha[1], 10)).toISOString().slice(0, 10) : valor;
};

// A form's fields to post with its files: each file of the input named nombre goes under a name of its own (nombre0,
// nombre1, …), since the controllers read Request.Files by key and a key gives only its first file.
app.conArchivos = function (formulario, nombre) {
    var datos = new FormData(formulario);
    datos.delete(nombre);
    Array.prototype.forEach.call(formulario.elements[nombre].files, function (archivo, i) { datos.append(nombre + i, archivo); });
    return datos;
};
