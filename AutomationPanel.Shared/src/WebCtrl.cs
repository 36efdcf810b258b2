/*
 * Hosts a web view that uses the WebView2 engine when it can start and otherwise falls back to the
 * WinForms WebBrowser, exposing one WebBrowser-like API over whichever exists. Engine creation
 * waits for the control's window handle. If the runtime is missing, environment creation throws or
 * initialisation reports failure, the WebView2 is discarded and a WebBrowser is built instead.
 * Settings and a start URL set before an engine exists are kept in backing fields and applied when
 * one is created or finishes initialising. WebView2 events are translated into WebBrowser-style
 * events, and a map from navigation id to URI carries the target from NavigationStarting to
 * DOMContentLoaded. Getters that consult both engines read the WebView2 last, so its value wins.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Console.Shared
{
    public class WebCtrl : UserControl
    {

        /// <summary>
        /// Non-null only while a WebView2 is in use. DestroyWebView2 clears it, and
        /// CreateWebBrowser builds the fallback only when it is null.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2;
        /// <summary>
        /// Created only by CreateWebBrowser, and only when no WebView2 exists.
        /// </summary>
        private WebBrowser webBrowser1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// _IsBusy is set in NavigationStarting and cleared in NavigationCompleted, standing in for
        /// WebBrowser.IsBusy. _ScriptErrorsSuppressed only ever reaches a WebBrowser.
        /// </summary>
        bool _IsBusy, _ScriptErrorsSuppressed;
        /// <summary>
        /// Holds a URL set through Url before any engine exists. NavigateToDefaultUrl navigates to
        /// it once and then clears it.
        /// </summary>
        Uri _Url;
        /// <summary>
        /// Kept so it can be handed to a WebBrowser when one is created, or registered as the
        /// "external" host object on a WebView2.
        /// </summary>
        object _ObjectForScripting;
        /// <summary>
        /// One shared instance, passed for events whose WebView2 arguments are not EventArgs.
        /// </summary>
        EventArgs _DummyEventArgs = new EventArgs();
        /// <summary>
        /// These three default to true and are applied to whichever engine is in use.
        /// </summary>
        bool _IsWebBrowserContextMenuEnabled = true;
        bool _AllowWebBrowserDrop = true;
        bool _WebBrowserShortcutsEnabled = true;

        /// <summary>
        /// grab uri from nav id because the uri is blank for waitforreadystate
        /// </summary>
        Dictionary<ulong, string> mapNavigationIdToUri = new Dictionary<ulong, string>();

        /// <summary>
        /// Each event mirrors the WebBrowser event of the same name. The sender passed on is the
        /// underlying engine object, not this WebCtrl.
        /// </summary>
        public event EventHandler CanGoBackChanged;

        public event EventHandler CanGoForwardChanged;

        public event EventHandler DocumentTitleChanged;

        public event EventHandler StatusTextChanged;

        public event WebBrowserNavigatedEventHandler Navigated;

        public event WebBrowserNavigatingEventHandler Navigating;

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        /// <summary>
        /// Engine creation is deferred to HandleCreated. Until then, Url and the settings only
        /// update backing fields.
        /// </summary>
        public WebCtrl()
        {
            InitializeComponent();

            HandleCreated += WebView_HandleCreated;
        }

        /// <summary>
        /// This is an async void handler, so exceptions from the setup are caught here.
        /// CreateWebBrowser runs afterwards in every case but only builds a WebBrowser when the
        /// WebView2 was discarded.
        /// </summary>
        private async void WebView_HandleCreated(object sender, EventArgs e)
        {
            try
            {
                // The returned version is unused. The call throws when no WebView2 runtime is
                // installed, which sends control to the catch and on to the WebBrowser fallback.
                CoreWebView2Environment.GetAvailableBrowserVersionString();

                StringBuilder pwszAppDataFolder = new StringBuilder(512);
                string edgeUserDataFolder = "";
                // Only a zero return from the native call takes the folder from the buffer; any
                // other result keeps the empty string passed to CreateAsync.
                if (ConsoleNativeUtil.GetEdgeUserDataFolder(pwszAppDataFolder, pwszAppDataFolder.Capacity) == 0)
                {
                    edgeUserDataFolder = pwszAppDataFolder.ToString();
                }
                 var environmentTask = CoreWebView2Environment.CreateAsync(null, edgeUserDataFolder);
                // This waits, without blocking the UI thread, until the environment exists, so that
                // its result can be handed to EnsureCoreWebView2Async below.
                await environmentTask;

                // The control is created and added only after the environment task has completed
                // without throwing.
                webView2 = new Microsoft.Web.WebView2.WinForms.WebView2
                {
                    Dock = DockStyle.Fill,
                    Visible = true
                };
                Controls.Add(webView2);

                // Not awaited: initialisation continues in the background, and its outcome is
                // reported to WebView2_CoreWebView2InitializationCompleted.
                webView2.EnsureCoreWebView2Async(environmentTask.Result);

                webView2.CoreWebView2InitializationCompleted += WebView2_CoreWebView2InitializationCompleted;

            }
            catch (Exception)
            {
                // Any failure discards the WebView2 so that CreateWebBrowser below builds the
                // fallback.
                DestroyWebView2();
            }

            CreateWebBrowser();
        }

        /// <summary>
        /// Removes the WebView2 from Controls, unhooks the init handler and nulls the field.
        /// Nulling the field is what switches CreateWebBrowser and the dual-engine members to the
        /// WebBrowser path. Does nothing when no WebView2 exists.
        /// </summary>
        private void DestroyWebView2()
        {
            if (webView2 != null)
            {
                if (webView2.Parent != null)
                {
                    Controls.Remove(webView2);
                }

                webView2.CoreWebView2InitializationCompleted -= WebView2_CoreWebView2InitializationCompleted;
                webView2 = null;
            }
        }
        /// <summary>
        /// Called when an engine becomes ready. A queued _Url is navigated and then cleared, so it
        /// is used at most once.
        /// </summary>
        private void NavigateToDefaultUrl()
        {
            if (null != _Url)
            {
                Navigate(_Url);
                _Url = null;
            }
        }
        /// <summary>
        /// Builds the fallback only when no WebView2 is in use. It copies the stored settings and
        /// scripting object into it before wiring events and navigating to any queued URL.
        /// </summary>
        private void CreateWebBrowser()
        {
            if (webView2 == null)
            {
                webBrowser1 = new WebBrowser
                {
                    Dock = DockStyle.Fill,
                    Visible = true,
                    IsWebBrowserContextMenuEnabled = _IsWebBrowserContextMenuEnabled,
                    AllowWebBrowserDrop = _AllowWebBrowserDrop,
                    ScriptErrorsSuppressed = _ScriptErrorsSuppressed,
                    WebBrowserShortcutsEnabled = _WebBrowserShortcutsEnabled,
                    ObjectForScripting = _ObjectForScripting
                };

                // Each WebBrowser event is forwarded through the matching WebCtrl event; Navigated
                // is filtered first.
                webBrowser1.CanGoBackChanged += WebBrowser1_CanGoBackChanged;
                webBrowser1.CanGoForwardChanged += WebBrowser1_CanGoForwardChanged;
                webBrowser1.DocumentTitleChanged += WebBrowser1_DocumentTitleChanged;
                webBrowser1.StatusTextChanged += WebBrowser1_StatusTextChanged;
                webBrowser1.Navigated += WebBrowser1_Navigated;
                webBrowser1.Navigating += WebBrowser1_Navigating;
                webBrowser1.DocumentCompleted += WebBrowser1_DocumentCompleted;

                Controls.Add(webBrowser1);

                NavigateToDefaultUrl();
            }
        }

        /// <summary>
        /// On success, applies the stored drop and shortcut settings, wires the translated events
        /// and navigates to any queued URL. On failure, switches to the WebBrowser. The
        /// context-menu setting needs no copying because CoreWebView2_ContextMenuRequested reads
        /// the field on every request.
        /// </summary>
        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                webView2.AllowExternalDrop = _AllowWebBrowserDrop;
                webView2.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = _WebBrowserShortcutsEnabled;
                webView2.NavigationStarting += WebView2_NavigationStarting;
                webView2.NavigationCompleted += WebView2_NavigationCompleted;
                webView2.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
                webView2.CoreWebView2.HistoryChanged += CoreWebView2_HistoryChanged;
                webView2.CoreWebView2.DocumentTitleChanged += CoreWebView2_DocumentTitleChanged;
                webView2.CoreWebView2.StatusBarTextChanged += CoreWebView2_StatusBarTextChanged;
                webView2.CoreWebView2.ContextMenuRequested += CoreWebView2_ContextMenuRequested;

                NavigateToDefaultUrl();
            }
            else
            {
                DestroyWebView2();
                CreateWebBrowser();
            }
        }

        /// <summary>
        /// Stands in for WebBrowser.DocumentCompleted. It registers the scripting object as
        /// "external", raises DocumentCompleted with the URI that NavigationStarting stored under
        /// the same navigation id, then removes that entry so the map does not keep finished
        /// navigations.
        /// </summary>
        private void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            if(_ObjectForScripting != null)
            {
                webView2.CoreWebView2.AddHostObjectToScript("external", _ObjectForScripting);
            }
            if(DocumentCompleted != null)
            {
                string Uri = "";
                mapNavigationIdToUri.TryGetValue(e.NavigationId, out Uri);

                WebBrowserDocumentCompletedEventArgs nve = new WebBrowserDocumentCompletedEventArgs(new Uri(Uri));
                DocumentCompleted(sender, nve);
            }
            if(mapNavigationIdToUri.ContainsKey(e.NavigationId))
            {
                mapNavigationIdToUri.Remove(e.NavigationId);
            }
        }

        /// <summary>
        /// Stores the target URI under its navigation id for DOMContentLoaded. It lets a Navigating
        /// handler cancel the WebView2 navigation through the WebBrowser-style Cancel flag, and
        /// marks the control busy.
        /// </summary>
        private void WebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            mapNavigationIdToUri[e.NavigationId] = e.Uri;

            if (Navigating != null)
            {
                WebBrowserNavigatingEventArgs wbNavigating = new WebBrowserNavigatingEventArgs(new Uri(e.Uri), "");
                Navigating(sender, wbNavigating);

                if (wbNavigating.Cancel)
                {
                    e.Cancel = true;
                }
            }

            _IsBusy = true;
        }
        /// <summary>
        /// Setting Handled without showing a menu suppresses the default context menu. Since the
        /// field is read on each request, changing IsWebBrowserContextMenuEnabled takes effect at
        /// once.
        /// </summary>
        private void CoreWebView2_ContextMenuRequested(object sender, Microsoft.Web.WebView2.Core.CoreWebView2ContextMenuRequestedEventArgs e)
        {
            if (!_IsWebBrowserContextMenuEnabled)
            {
                e.Handled = true;
            }
        }

        private void CoreWebView2_StatusBarTextChanged(object sender, object e)
        {
            if (StatusTextChanged != null)
                StatusTextChanged(sender, _DummyEventArgs);
        }

        private void CoreWebView2_DocumentTitleChanged(object sender, object e)
        {
            if (DocumentTitleChanged != null)
                DocumentTitleChanged(sender, _DummyEventArgs);
        }

        /// <summary>
        /// Raises Navigated with the WebView2's current Source and clears the busy flag without
        /// checking whether the navigation succeeded.
        /// </summary>
        private void WebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (Navigated != null)
            {
                WebBrowserNavigatedEventArgs wbArgs = new WebBrowserNavigatedEventArgs(webView2.Source);
                Navigated(sender, wbArgs);
            }
            _IsBusy = false;

        }

        /// <summary>
        /// WebView2 reports a single history change, so both CanGoBackChanged and
        /// CanGoForwardChanged are raised for it.
        /// </summary>
        private void CoreWebView2_HistoryChanged(object sender, object e)
        {
            if (CanGoBackChanged != null)
                CanGoBackChanged(sender, _DummyEventArgs);
            if (CanGoForwardChanged != null)
                CanGoForwardChanged(sender, _DummyEventArgs);
        }

        private void WebBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            var webBrowser = (sender as WebBrowser);
            // Navigated is forwarded only when the event's URL equals the browser's current Url;
            // other navigations are dropped.
            if (e.Url != webBrowser.Url)
            {
                return;
            }

            if (Navigated != null)
            {
                Navigated(sender, e);
            }
        }

        private void WebBrowser1_StatusTextChanged(object sender, EventArgs e)
        {
            if (StatusTextChanged != null)
            {
                StatusTextChanged(sender, e);
            }
        }

        private void WebBrowser1_DocumentTitleChanged(object sender, EventArgs e)
        {
            if (DocumentTitleChanged != null)
            {
                DocumentTitleChanged(sender, e);
            }
        }

        private void WebBrowser1_CanGoForwardChanged(object sender, EventArgs e)
        {
            if (CanGoForwardChanged != null)
            {
                CanGoForwardChanged(sender, e);
            }
        }

        private void WebBrowser1_CanGoBackChanged(object sender, EventArgs e)
        {
            if (CanGoBackChanged != null)
            {
                CanGoBackChanged(sender, e);
            }
        }

        private void WebBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (DocumentCompleted != null)
            {
                DocumentCompleted(sender, e);
            }
        }

        private void WebBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (Navigating != null)
            {
                Navigating(sender, e);
            }
        }

        /// <summary>
        /// False when neither engine exists; when both are checked the WebView2 answer is the one
        /// returned. CanGoForward below follows the same pattern.
        /// </summary>
        public bool CanGoBack
        {
            get
            {
                bool bRet = false;
                if (webBrowser1 != null)
                {
                    bRet = webBrowser1.CanGoBack;
                }
                if (webView2 != null)
                {
                    bRet = webView2.CanGoBack;
                }
                return bRet;
            }
        }

        public bool CanGoForward
        {
            get
            {
                bool bRet = false;
                if (webBrowser1 != null)
                {
                    bRet = webBrowser1.CanGoForward;
                }
                if (webView2 != null)
                {
                    bRet = webView2.CanGoForward;
                }
                return bRet;
            }
        }

        public string StatusText
        {
            get
            {
                string sRet = "";
                if (webBrowser1 != null)
                {
                    sRet = webBrowser1.StatusText;
                }
                if (webView2 != null && webView2.CoreWebView2 != null)
                {
                    // CoreWebView2 is null until it has finished initialising.
                    sRet = webView2.CoreWebView2.StatusBarText;
                }
                return sRet;
            }
        }
        /// <summary>
        /// Same pattern as StatusText: empty until an engine exists, and for WebView2 until its
        /// CoreWebView2 exists.
        /// </summary>
        public string DocumentTitle
        {
            get
            {
                string sRet = "";
                if (webBrowser1 != null)
                {
                    sRet = webBrowser1.DocumentTitle;
                }
                if (webView2 != null && webView2.CoreWebView2 != null)
                {
                    sRet = webView2.CoreWebView2.DocumentTitle;
                }
                return sRet;
            }
        }

        #region WebBrowser exposed properties

        /// <summary>
        /// Only the WebBrowser has this setting. The value is kept for a WebBrowser created later
        /// and never reaches a WebView2.
        /// </summary>
        public bool ScriptErrorsSuppressed
        {
            get
            {
                bool bRet = _ScriptErrorsSuppressed;
                if (webBrowser1 != null)
                {
                    bRet = webBrowser1.ScriptErrorsSuppressed;
                }
                return bRet;
            }
            set
            {
                _ScriptErrorsSuppressed = value;
                if (webBrowser1 != null)
                {
                    webBrowser1.ScriptErrorsSuppressed = _ScriptErrorsSuppressed;
                }
            }
        }

        /// <summary>
        /// The setter updates only the field and any WebBrowser. A WebView2 picks up the new value
        /// through CoreWebView2_ContextMenuRequested.
        /// </summary>
        public bool IsWebBrowserContextMenuEnabled
        {
            get
            {
                bool bRet = _IsWebBrowserContextMenuEnabled;
                if (webBrowser1 != null)
                {
                    bRet = webBrowser1.IsWebBrowserContextMenuEnabled;
                }
                return bRet;
            }
            set
            {
                _IsWebBrowserContextMenuEnabled = value;
                if (webBrowser1 != null)
                {
                    webBrowser1.IsWebBrowserContextMenuEnabled = _IsWebBrowserContextMenuEnabled;
                }
            }
        }

        /// <summary>
        /// Applied to both engines. The WebView2 is given the stored value again when its
        /// initialisation succeeds.
        /// </summary>
        public bool AllowWebBrowserDrop
        {
            get
            {
                bool bRet = _AllowWebBrowserDrop;
                if (webBrowser1 != null)
                {
                    bRet = webBrowser1.AllowWebBrowserDrop;
                }
                if (webView2 != null)
                {
                    bRet = webView2.AllowExternalDrop;
                }
                return bRet;
            }
            set
            {
                _AllowWebBrowserDrop = value;
                if (webBrowser1 != null)
                {
                    webBrowser1.AllowWebBrowserDrop = _AllowWebBrowserDrop;
                }
                if (webView2 != null)
                {
                    webView2.AllowExternalDrop = _AllowWebBrowserDrop;
                }
            }
        }

        /// <summary>
        /// The WebView2 setting lives on CoreWebView2. A value set before initialisation is only
        /// stored, and WebView2_CoreWebView2InitializationCompleted applies it.
        /// </summary>
        public bool WebBrowserShortcutsEnabled
        {
            get
            {
                bool bRet = _WebBrowserShortcutsEnabled;
                if (webBrowser1 != null)
                {
                    bRet = webBrowser1.WebBrowserShortcutsEnabled;
                }
                if (webView2 != null && webView2.CoreWebView2 != null)
                {
                    bRet = webView2.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled;
                }
                return bRet;
            }
            set
            {
                _WebBrowserShortcutsEnabled = value;
                if (webBrowser1 != null)
                {
                    webBrowser1.WebBrowserShortcutsEnabled = _WebBrowserShortcutsEnabled;
                }
                if (webView2 != null && webView2.CoreWebView2 != null)
                {
                    webView2.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = _WebBrowserShortcutsEnabled;
                }
            }
        }

        public string DocumentText
        {
            get
            {
                string sRet = "";
                if ((webBrowser1 != null) && (webBrowser1.DocumentText != null))
                {
                    sRet = webBrowser1.DocumentText;
                }
                // For WebView2 the text is the body element's outer HTML, not the whole document.
                // Any failure, such as CoreWebView2 not yet existing, leaves the value read so
                // far, which is empty when no WebBrowser exists.
                if (webView2 != null)
                {
                    try
                    {
                        // This pumps messages until the script result arrives; the returned text is
                        // JSON-encoded, so it is decoded back to the raw HTML.
                        var t = webView2.CoreWebView2.ExecuteScriptAsync("document.body.outerHTML");
                        // Application.DoEvents lets other UI events run, including ones that read
                        // this property again, while the script is pending.
                        while (!t.IsCompleted) { Application.DoEvents(); }
                        sRet = (JsonToObject(t.Result) as string) ?? "";
                    }catch(Exception) { 
                    }
                }
                return sRet;
            }
            set
            {
                if (webBrowser1 != null)
                {
                    webBrowser1.DocumentText = value;
                }
                if (webView2 != null)
                {
                    try
                    {
                        // Failures, such as CoreWebView2 not yet existing, are ignored and nothing
                        // is stored, so text set before initialisation is not shown later.
                        webView2.CoreWebView2.NavigateToString(value);
                    }catch(Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns the queued _Url until an engine exists. The setter prefers the
        /// WebBrowser, then the WebView2, and otherwise queues the value for NavigateToDefaultUrl.
        /// </summary>
        public Uri Url
        {
            get
            {
                Uri uRet = _Url;
                if (webBrowser1 != null)
                {
                    uRet = webBrowser1.Url;
                }
                if (webView2 != null)
                {
                    uRet = webView2.Source;
                }
                return uRet;
            }
            set
            {
                if (webBrowser1 != null)
                {
                    webBrowser1.Url = value;
                }
                else if (webView2 != null)
                {
                    webView2.Source = value;
                }
                else
                {
                    _Url = value;
                }
            }
        }

        /// <summary>
        /// On a WebView2 the object is registered as "external" at once if CoreWebView2 exists, and
        /// again on each DOMContentLoaded. The getter reports the field unless a WebBrowser exists.
        /// </summary>
        public object ObjectForScripting
        {
            get
            {
                object objRet = _ObjectForScripting;
                if (webBrowser1 != null)
                {
                    objRet = webBrowser1.ObjectForScripting;
                }
                return objRet;
            }
            set
            {
                _ObjectForScripting = value;
                if (webBrowser1 != null)
                {
                    webBrowser1.ObjectForScripting = _ObjectForScripting;
                }
                if (webView2 != null && webView2.CoreWebView2 != null && _ObjectForScripting != null)
                {
                    webView2.CoreWebView2.AddHostObjectToScript("external", _ObjectForScripting);
                }
            }
        }

        /// <summary>
        /// Does nothing when neither engine exists; unlike the Url setter, it does not queue the
        /// URI.
        /// </summary>
        public void Navigate(Uri uri)
        {
            if (webBrowser1 != null)
            {
                webBrowser1.Navigate(uri);
            }

            if (webView2 != null)
            {
                bool bRefresh = false;
                if (null != webView2.Source)
                {
                    // AbsoluteUri values are compared ignoring case. Two URIs that differ only in
                    // letter case count as the page already shown, which is reloaded instead of
                    // setting Source again.
                    bRefresh = (0 == string.Compare(webView2.Source.AbsoluteUri, uri.AbsoluteUri, true));
                }

                if (bRefresh)
                {
                    Reload();
                }
                else
                {
                    webView2.Source = uri;
                }
            }
        }

        public void GoBack()
        {
            if (webBrowser1 != null)
            {
                webBrowser1.GoBack();
            }

            if (webView2 != null)
            {
                webView2.GoBack();
            }
        }

        public void GoForward()
        {
            if (webBrowser1 != null)
            {
                webBrowser1.GoForward();
            }

            if (webView2 != null)
            {
                webView2.GoForward();
            }
        }

        /// <summary>
        /// For WebView2 this is the flag kept by the navigation events: true from
        /// NavigationStarting until NavigationCompleted.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                bool bRet = false;
                if (webBrowser1 != null)
                {
                    bRet = webBrowser1.IsBusy;
                }
                if (webView2 != null)
                {
                    bRet = _IsBusy;
                }
                return bRet;
            }
        }

        public void Stop()
        {
            if (webBrowser1 != null)
            {
                webBrowser1.Stop();
            }
            if (webView2 != null)
            {
                webView2.Stop();
            }
        }

        /// <summary>
        /// Maps to WebBrowser.Refresh on the fallback engine. Navigate also calls it when the
        /// target is the current page.
        /// </summary>
        public void Reload()
        {
            if (webBrowser1 != null)
            {
                webBrowser1.Refresh();
            }
            if (webView2 != null)
            {
                webView2.Reload();
            }
        }

        /// <summary>
        /// Returns null when neither engine exists. With a WebBrowser the call runs synchronously
        /// and is wrapped in a completed task. With WebView2 it builds a call expression and runs
        /// it: for Name f and arguments a"b, true and 1.5 it builds f("a\"b",true,1.5). The
        /// WebView2 path needs CoreWebView2 initialised.
        /// </summary>
        public Task<object> InvokeScriptAsync(string Name, params object[] Args)
        {
            Task<object> result = null;
            if (webBrowser1 != null)
            {
                result = Task.FromResult(webBrowser1.Document.InvokeScript(Name, Args));
            }
            if (webView2 != null)
            {
                string sJavaScript = Name + "(";
                for (int ii = 0; ii < Args.Length; ii++)
                {
                    var AA = Args[ii].GetType();
                    string sA = "";
                    if (typeof(String) == AA)
                    {
                        // Backslashes are doubled first so that the backslashes added for quotes,
                        // CR and LF are not doubled again; a value a\b becomes "a\\b".
                        sA = "\"" + Args[ii].ToString().Replace("\\", "\\\\").Replace("\"","\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
                    }
                    else if (typeof(bool) == AA)
                    {
                        sA = ((bool)Args[ii]) ? "true" : "false";
                    }
                    else
                    {
                        // Other values are formatted with the invariant culture, so a double
                        // always uses a dot as its decimal separator.
                        sA = Convert.ToString(Args[ii], System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // Commas go before every argument except the first; with no arguments the
                    // expression is just Name().
                    if(ii > 0)
                    {
                        sJavaScript += ",";
                    }
                    sJavaScript += sA;
                }
                sJavaScript += ")";

                // The continuation turns the script's JSON result into a string, bool, double or
                // null through JsonToObject.
                result = (webView2.CoreWebView2.ExecuteScriptAsync(sJavaScript).ContinueWith(t => JsonToObject(t.Result)));
            }
            return result;
        }

        /// <summary>
        /// A quoted string loses its quotes and is unescaped with Regex.Unescape, so the JSON text
        /// "a\nb" becomes a, newline, b. The words true and false match ignoring case. Numbers
        /// become double. JSON null, and any other text such as an object or array, gives null.
        /// </summary>
        public static object JsonToObject(string Text)
        {
            object objRet = null;

            if (Text.StartsWith("\"") && Text.EndsWith("\"")){
                objRet = System.Text.RegularExpressions.Regex.Unescape(Text.Substring(1, Text.Length-2));
            }else if(0 == string.Compare(Text, "true", true))
            {
                objRet = true;
            }
            else if(0 == string.Compare(Text, "false", true)){
                objRet = false;
            }
            else
            {
                double dValue;
                // JSON numbers are parsed with the invariant culture.
                if (Double.TryParse(Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue))
                {
                    objRet = dValue;
                }else if(0 == string.Compare(Text, "null", true))
                {
                    objRet = null;
                }
            }

            return objRet;
        }
        #endregion

        /// <summary>
        /// Disposes the component container. The engine controls are children in Controls, and the
        /// base Control.Dispose disposes child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up only the component container and font-based auto scaling; the engines are added
        /// later, from HandleCreated.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

    }
}
