// Stand-in for AjaxPro: the client script, i.e. the small core (AjaxPro.invoke) and the proxy of one class.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;

namespace AjaxPro
{
    internal static class ClientScript
    {
        // Proxy call: Ns.Class.Method(args..., [callback, [context]]). Without a callback the request is
        // synchronous and the answer {value, error, context, request} is returned; with one it is async and
        // callback(answer) is called. answer.error is null or {Message, Type} (its toString gives Message).
        internal const string Core = @"var AjaxPro = window.AjaxPro || {};
(function (A) {
  A.ns = function (name) {
    var o = window, p = name.split('.'), i;
    for (i = 0; i < p.length; i++) o = o[p[i]] || (o[p[i]] = {});
    return o;
  };
  var esc = { '""': '\\""', '\\': '\\\\', '\n': '\\n', '\r': '\\r', '\t': '\\t', '\b': '\\b', '\f': '\\f' };
  function quote(s) {
    return '""' + s.replace(/[\\""\u0000-\u001f\u2028\u2029]/g, function (c) {
      return esc[c] || '\\u' + ('000' + c.charCodeAt(0).toString(16)).slice(-4);
    }) + '""';
  }
  A.toJSON = function (v) {
    var t = typeof v, r = [], i;
    if (v === null || v === undefined || t == 'function') return 'null';
    if (t == 'string') return quote(v);
    if (t == 'number') return isFinite(v) ? String(v) : 'null';
    if (t == 'boolean') return String(v);
    if (v instanceof Date) return quote(v.toISOString());
    if (v instanceof Array) {
      for (i = 0; i < v.length; i++) r.push(A.toJSON(v[i]));
      return '[' + r.join(',') + ']';
    }
    for (i in v) if (Object.prototype.hasOwnProperty.call(v, i) && typeof v[i] != 'function') r.push(quote(i) + ':' + A.toJSON(v[i]));
    return '{' + r.join(',') + '}';
  };
  A.parse = function (text) {
    if (!window.JSON) return eval('(' + text + ')');
    return JSON.parse(text, function (k, v) {
      var m = typeof v == 'string' && /^\/Date\((-?\d+)([+-]\d{4})?\)\/$/.exec(v);
      return m ? new Date(parseInt(m[1], 10)) : v;
    });
  };
  A.error = function (e) {
    e.toString = function () { return this.Message; };
    return e;
  };
  A.answer = function (x) {
    var r = { value: null, error: null }, o = null;
    if (x.status != 200) {
      r.error = A.error({ Message: 'HTTP ' + x.status + ' ' + (x.statusText || ''), Type: 'HttpError', Status: x.status });
      return r;
    }
    try { o = A.parse(x.responseText); } catch (e) { }
    if (o && typeof o == 'object' && 'value' in o && 'error' in o) {
      r.value = o.value;
      r.error = o.error ? A.error(o.error) : null;
    } else r.value = x.responseText;
    return r;
  };
  A.invoke = function (url, method, names, a) {
    var args = {}, cb = null, ctx, i, j, x;
    for (i = 0; i < a.length; i++) if (typeof a[i] == 'function') { cb = a[i]; ctx = a[i + 1]; break; }
    for (j = 0; j < names.length; j++) args[names[j]] = j < i && a[j] !== undefined ? a[j] : null;
    x = window.XMLHttpRequest ? new XMLHttpRequest() : new ActiveXObject('Microsoft.XMLHTTP');
    function done() {
      var r = A.answer(x);
      r.context = ctx; r.request = x;
      return r;
    }
    try {
      x.open('POST', url, !!cb);
      x.setRequestHeader('Content-Type', 'text/plain; charset=utf-8');
      x.setRequestHeader('X-AjaxPro-Method', method);
      if (cb) x.onreadystatechange = function () { if (x.readyState == 4) cb(done()); };
      x.send(A.toJSON(args));
    } catch (e) {
      var r = { value: null, error: A.error({ Message: e.message || String(e), Type: 'ConnectFailure' }), context: ctx, request: x };
      if (cb) { cb(r); return x; }
      return r;
    }
    return cb ? x : done();
  };
})(AjaxPro);
";

        // The proxy object of one class: one function per [AjaxMethod], posting to the class's handler URL.
        internal static string Proxy(Type type, string url)
        {
            var sb = new StringBuilder();
            sb.Append("(function () {\nvar u = ").Append(HttpUtility.JavaScriptStringEncode(url, true))
              .Append(", o = AjaxPro.ns(").Append(HttpUtility.JavaScriptStringEncode(type.FullName.Replace('+', '.'), true)).Append(");\n");
            foreach (MethodInfo m in AjaxHandlerFactory.AjaxMethods(type))
            {
                string names = string.Join(",", m.GetParameters().Select(p => HttpUtility.JavaScriptStringEncode(p.Name, true)));
                string name = HttpUtility.JavaScriptStringEncode(m.Name, true);
                sb.Append("o[").Append(name).Append("] = function () { return AjaxPro.invoke(u, ").Append(name)
                  .Append(", [").Append(names).Append("], arguments); };\n");
            }
            return sb.Append("})();\n").ToString();
        }
    }
}
