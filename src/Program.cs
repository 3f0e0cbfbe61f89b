using System;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using System.IO;
using System.Threading.Tasks;

namespace CompetitorCollector
{
    class Options {
        public string Mode = "queue";
        public string QueuePath;
        public string OutDir;
        public string Profile;
        public string Site = "tw";
        public string CookiesPath;
        public string Reason = "";
        public bool Quick;
        public int IntervalSec = 15;
        /// <summary>
        /// Each value flag consumes the following argument, so a value flag passed as the last
        /// argument throws IndexOutOfRangeException. Unrecognised arguments are skipped silently.
        /// </summary>
        public static Options Parse(string[] args) {
            var o = new Options();
            for (int i = 0; i < args.Length; i++) {
                switch (args[i]) {
                    case "--mode": o.Mode = args[++i]; break;
                    case "--queue": o.QueuePath = args[++i]; break;
                    case "--out": o.OutDir = args[++i]; break;
                    case "--profile": o.Profile = args[++i]; break;
                    case "--cookies": o.CookiesPath = args[++i]; break;
                    case "--site": o.Site = args[++i]; break;
                    case "--reason": o.Reason = args[++i]; break;
                    case "--quick": o.Quick = true; break;
                    // A non-numeric interval falls back to 15 rather than failing. Zero or
                    // negative values are accepted unchanged.
                    case "--interval": o.IntervalSec = int.TryParse(args[++i], out var n) ? n : 15; break;
                }
            }
            var exeDir = AppDomain.CurrentDomain.BaseDirectory;
            // Defaults apply only when the flag was not given, and they resolve against the
            // executable's folder, not the working directory.
            o.Profile ??= Path.Combine(exeDir, "WebCache");
            o.OutDir ??= Path.Combine(exeDir, "out");
            return o;
        }
    }
    class QueueItem {
        public string watchId = "";
        public string url = "";
        public string shopId = "";
        public string site = "";
    }
    class CookieItem {
        public string name = "";
        public string value = "";
        public string domain = "";
        public string path = "/";
        public bool secure = true;
        public bool httpOnly;
        public double expires;
    }
    static class Program {
        [STAThread] static void Main(string[] args) {
            var o = Options.Parse(args);
            var w = new WebView2 { Dock = DockStyle.Fill, CreationProperties = new CoreWebView2CreationProperties { UserDataFolder = o.Profile } };
            var f = new Form { Controls = { w } };
            TaskCompletionSource<bool> t = null;
            w.NavigationCompleted += (s, e) => t.TrySetResult(true);
            f.Load += async (s, e) => {
                await w.EnsureCoreWebView2Async();
                var m = w.CoreWebView2.CookieManager;
                foreach (var c in JsonConvert.DeserializeObject<CookieItem[]>(o.CookiesPath == null ? "[]" : File.ReadAllText(o.CookiesPath))) {
                    var k = m.CreateCookie(c.name, c.value, c.domain, c.path);
                    k.IsSecure = c.secure; k.IsHttpOnly = c.httpOnly;
                    if (c.expires > 0) k.Expires = DateTimeOffset.FromUnixTimeSeconds((long)c.expires).UtcDateTime;
                    m.AddOrUpdateCookie(k);
                }
                Directory.CreateDirectory(o.OutDir);
                foreach (var q in JsonConvert.DeserializeObject<QueueItem[]>(File.ReadAllText(o.QueuePath))) {
                    t = new TaskCompletionSource<bool>(); w.Source = new Uri(q.url); await t.Task;
                    File.WriteAllText(Path.Combine(o.OutDir, q.watchId + ".html"), JsonConvert.DeserializeObject<string>(await w.ExecuteScriptAsync("document.documentElement.outerHTML")));
                    if (!o.Quick) await Task.Delay(o.IntervalSec * 1000);
                }
                f.Close();
            };
            Application.Run(f);
        }
    }
}
