using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Utils.Controls
{
    /// <summary>
    /// A control that is used to create a Client-side Window object.
    /// </summary>
    public class BrowserWindow : Control
    {
        /// <summary>
        /// These are plain fields, not ViewState, so each value lasts only for the current request.
        /// Unset sizes stay 0 and unset flags stay false, which render as height=0, width=0 and
        /// 'no'.
        /// </summary>
        private string _url;
        private string _windowName;
        private int _windowHeight;
        private int _windowWidth;
        private bool _statusBar;
        private bool _resizable;
        private bool _scrollBars;
        private bool _toolBar;
        private bool _location = false;
        private bool _menuBar = false;
        private bool _copyHistory;

        /// <summary>
        /// Holds the ID of the target control, which OnPreRender resolves with FindControl.
        /// </summary>
        private string _controlToAttach;

        /// <summary>
        /// The url of the client-side window.
        /// </summary>
        public string URL
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        /// <summary>
        /// The name of the client-side window.
        /// </summary>
        public string WindowName
        {
            get
            {
                return _windowName;
            }
            set
            {
                _windowName = value;
            }
        }

        /// <summary>
        /// Height of the client-side window.
        /// </summary>
        public int WindowHeight
        {
            get
            {
                return _windowHeight;
            }
            set
            {
                _windowHeight = value;
            }
        }

        /// <summary>
        /// Width of the client-side window.
        /// </summary>
        public int WindowWidth
        {
            get
            {
                return _windowWidth;
            }
            set
            {
                _windowWidth = value;
            }
        }

        /// <summary>
        /// StatusBar option for the client-side window.
        /// </summary>
        public bool StatusBar
        {
            get
            {
                return _statusBar;
            }
            set
            {
                _statusBar = value;
            }
        }

        /// <summary>
        /// Resizable option for the client-side window.
        /// </summary>
        public bool Resizable
        {
            get
            {
                return _resizable;
            }
            set
            {
                _resizable = value;
            }
        }

        /// <summary>
        /// ScrollBar option for the client-side window.
        /// </summary>
        public bool ScrollBars
        {
            get
            {
                return _scrollBars;
            }
            set
            {
                _scrollBars = value;
            }
        }

        /// <summary>
        /// ToolBar option for the client-side window.
        /// </summary>
        public bool ToolBar
        {
            get
            {
                return _toolBar;
            }
            set
            {
                _toolBar = value;
            }
        }

        /// <summary>
        /// Location option for the client-side window.
        /// </summary>
        public bool Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }

        /// <summary>
        /// MenuBar option for the client-side window.
        /// </summary>
        public bool MenuBar
        {
            get
            {
                return _menuBar;
            }
            set
            {
                _menuBar = value;
            }
        }

        /// <summary>
        /// CopyHistory option for the client-side window.
        /// </summary>
        public bool CopyHistory
        {
            get
            {
                return _copyHistory;
            }
            set
            {
                _copyHistory = value;
            }
        }

        /// <summary>
        /// Attach the window.open method to a control.
        /// </summary>
        [Description("Attach the window.open method to a control.")]
        public string ControlToAttach
        {
            get
            {
                return _controlToAttach;
            }
            set
            {
                _controlToAttach = value;
            }
        }

        /// <summary>
        /// Same as GetScriptCode(true), the form OnPreRender uses.
        /// </summary>
        public string GetScriptCode()
        {
            return this.GetScriptCode(true);
        }

        /// <summary>
        /// Returns one line of script: window.open with the built options, then moveTo to centre
        /// the window, then focus. The window is kept in the page-global variable wOpen, so each
        /// script from this class overwrites the last one.
        /// </summary>
        public string GetScriptCode(bool useHttp)
        {
            string url = this.URL;

            if (useHttp)
            {
                if (!url.ToLower().StartsWith("http://") && !url.ToLower().StartsWith("https://"))
                {
                    url = "http://" + url;
                }
            }

            // Without a name, the second window.open argument is the script literal null. A name,
            // even an empty one, is wrapped in single quotes.
            string window = "null";

            if (this.WindowName != null)
            {
                window = "'" + this.WindowName + "'";
            }

            // YesNo turns each flag into yes or no. An 800-wide, 600-high window with only
            // Resizable set gives 'height=600, width=800, status=no, resizable=yes, scrollbars=no,
            // ...'.
            string options =
                String.Format("height={0}, width={1}, status={2}, resizable={3}, scrollbars={4}, menubar={5}, toolbar={6}, location={7}, copyhistory={8}",
                    this.WindowHeight, this.WindowWidth, this.YesNo(this.StatusBar), this.YesNo(this.Resizable), this.YesNo(this.ScrollBars), this.YesNo(this.MenuBar),
                    this.YesNo(this.ToolBar), this.YesNo(this.Location), this.YesNo(this.CopyHistory));

            // Placeholder {4} is the width and {3} the height, so left = screen.width/2 - width/2
            // and top = screen.height/2 - height/2. An 800x600 window on a 1920x1080 screen gets
            // moveTo(560, 240).
            return String.Format("wOpen = window.open('{0}', {1}, '{2}'); wOpen.moveTo((((screen.width)/2)-({4}/2)), (((screen.height)/2)-({3}/2))); wOpen.focus();",
                                                            url, window, options, this.WindowHeight, this.WindowWidth);
        }

        /// <summary>
        /// Ignores the size, flag and name properties. It opens an unnamed 0x0 window with fixed
        /// features, focuses it, moves it to the top-left corner and resizes it to
        /// screen.availWidth by screen.availHeight.
        /// </summary>
        public string GetScriptCodeMaximized(bool useHttp)
        {
            string url = this.URL;

            if (useHttp)
            {
                if (!url.ToLower().StartsWith("http://") && !url.ToLower().StartsWith("https://"))
                {
                    url = "http://" + url;
                }
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("wOpen = window.open('" + url + "', '', 'dependent=yes, height=0, width=0, status=yes, resizable=yes, scrollbars=no, menubar=no, toolbar=no, location=no, copyhistory=no, screenX=0, screenY=0, left=0, top=0'); ");
            sb.Append("wOpen.focus(); ");
            sb.Append("wOpen.moveTo( 0, 0 ); ");
            sb.Append("wOpen.resizeTo( screen.availWidth, screen.availHeight );");
            return sb.ToString();

        }
        /// <summary>
        /// Uses WindowWidth and the flag properties but not the name. The window opens 0 high, is
        /// centred horizontally at the top of the screen, and is stretched to screen.availHeight. A
        /// width of 800 on a 1920-wide screen gives moveTo(560, 0), then resizeTo(800,
        /// screen.availHeight).
        /// </summary>
        public string GetScriptCodeMaxHeight(bool useHttp)
        {
            string url = this.URL;

            if (useHttp)
            {
                if (!url.ToLower().StartsWith("http://") && !url.ToLower().StartsWith("https://"))
                {
                    url = "http://" + url;
                }
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("wOpen = window.open('" + url + "', '', 'dependent=yes, height=0, width=" + WindowWidth.ToString() + ", status=" + YesNo(StatusBar) + ", resizable=" + YesNo(Resizable) + ", scrollbars=" + YesNo(ScrollBars) + ", menubar=" + YesNo(MenuBar) + ", toolbar=" + YesNo(ToolBar) + ", location=" + YesNo(Location) + ", copyhistory=" + YesNo(CopyHistory) + "'); ");
            sb.Append("wOpen.focus(); ");
            sb.Append("wOpen.moveTo((((screen.width) / 2)-(" + WindowWidth.ToString() + " / 2)), 0 ); ");
            sb.Append("wOpen.resizeTo( " + WindowWidth.ToString() + ", screen.availHeight );");
            return sb.ToString();

        }
        /// <summary>
        /// Maps a flag to the yes/no words that window.open feature strings use.
        /// </summary>
        private string YesNo(bool val)
        {
            if (val)
                return "yes";
            else
                return "no";
        }
        /// <summary>
        /// The onClick handler is added before any control renders, so a target placed before
        /// this control gets it too. The target is looked up in this control's naming container.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            Control attachToControl = this.FindControl(this.ControlToAttach);

            if (attachToControl == null)
            {
                // An ID that finds nothing stops the request with this exception instead of
                // leaving the target without a script.
                throw new InvalidOperationException("Control not found.");
            }

            // Only WebControl targets get the handler. Any other control that is found is left
            // unchanged, and no error is raised.
            if (attachToControl is WebControl)
            {
                ((WebControl)attachToControl).Attributes.Add("onClick", "javascript:" + this.GetScriptCode());
            }
        }
    }
}
