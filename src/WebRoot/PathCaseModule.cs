/*
 * HTTP module that, at the start of each request for an .aspx, .ashx or .asmx file, looks up the
 * file's real spelling on disk and rewrites the path to it while keeping the path info and query
 * string. Lookups go through Resolve once per distinct requested spelling and are cached in a
 * static dictionary shared across requests.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Web;

namespace WebRoot
{
    /// <summary>
    /// 页面地址不区分大小写(如 /publicInfo/... 指向磁盘上的 PublicInfo/)：请求的页面按磁盘上的写法改写，
    /// 因为 Mono 编译页面前按原样检查文件是否存在
    /// </summary>
    public class PathCaseModule : IHttpModule
    {
        /// <summary>
        /// Keys are compared ordinally, so "/a/X.aspx" and "/a/x.aspx" are separate entries; a null
        /// result for a missing file is cached too.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> paths = new ConcurrentDictionary<string, string>(StringComparer.Ordinal);

        public void Init(HttpApplication app)
        {
            app.BeginRequest += delegate
            {
                HttpContext c = app.Context;
                string path = c.Request.FilePath;
                // The extension is lowercased, so ".ASPX" is also handled.
                string ext = Path.GetExtension(path).ToLowerInvariant();
                if (ext != ".aspx" && ext != ".ashx" && ext != ".asmx")
                    return;
                // GetOrAdd may run Resolve more than once for the same path under concurrency, but
                // only one result is stored.
                string real = paths.GetOrAdd(path, Resolve);
                // A null result, or a spelling that already matches, leaves the request untouched.
                if (real != null && real != path)
                    c.RewritePath(real, c.Request.PathInfo, c.Request.QueryString.ToString());
            };
        }

        /// <summary>
        /// 磁盘上的写法；文件不存在时为 null
        /// </summary>
        private static string Resolve(string virtualPath)
        {
            // For an application at the site root this becomes "", so every path starting with "/"
            // qualifies.
            string app = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/');
            if (!virtualPath.StartsWith(app + "/", StringComparison.OrdinalIgnoreCase))
                return null;
            string dir = HttpRuntime.AppDomainAppPath;
            string result = app;
            string[] parts = virtualPath.Substring(app.Length + 1).Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                string found = null;
                // Every segment but the last is looked up among directories, and the last among
                // files.
                string[] entries = i < parts.Length - 1 ? Directory.GetDirectories(dir) : Directory.GetFiles(dir);
                foreach (string e in entries)
                {
                    string name = Path.GetFileName(e);
                    // An exact match wins at once. Otherwise the first case-insensitive match is
                    // kept, so "publicinfo" resolves to "PublicInfo".
                    if (name == parts[i])
                    {
                        found = name;
                        break;
                    }
                    if (found == null && string.Equals(name, parts[i], StringComparison.OrdinalIgnoreCase))
                        found = name;
                }
                // Any segment with no match makes the whole path unresolved.
                if (found == null)
                    return null;
                dir = Path.Combine(dir, found);
                result += "/" + found;
            }
            return result;
        }

        public void Dispose()
        {
        }
    }
}
