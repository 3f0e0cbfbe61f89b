// Stand-in for WebView2 off Windows.
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2 {
        public CoreWebView2CookieManager CookieManager = new CoreWebView2CookieManager();
    }
    public class CoreWebView2CookieManager : CookieContainer {
        public CoreWebView2Cookie CreateCookie(string n, string v, string d, string p) => new CoreWebView2Cookie { C = new Cookie(n, v, p, d) };
        public void AddOrUpdateCookie(CoreWebView2Cookie c) => Add(c.C);
    }
    public class CoreWebView2Cookie {
        public Cookie C;
        public bool IsSecure, IsHttpOnly;
        public DateTime Expires { set => C.Expires = value; }
    }
}
namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties {
        public string UserDataFolder;
    }
    public class WebView2 : Control {
        public CoreWebView2CreationProperties CreationProperties;
        public Core.CoreWebView2 CoreWebView2 = new Core.CoreWebView2();
        public event EventHandler NavigationCompleted;
        public Task EnsureCoreWebView2Async() => Task.Delay(0);
        public Uri Source { set { Text = new WebClient { Headers = { ["Cookie"] = CoreWebView2.CookieManager.GetCookieHeader(value) } }.DownloadString(value); NavigationCompleted?.Invoke(this, null); } }
        public Task<string> ExecuteScriptAsync(string s) => Task.FromResult(Newtonsoft.Json.JsonConvert.SerializeObject(Text));
    }
}
