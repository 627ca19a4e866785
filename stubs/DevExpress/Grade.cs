// Stand-in for DevExpress.Web.ASPxGridView (with its columns and row selection) and
// DevExpress.Web.Data.ASPxDataUpdatingEventArgs / ASPxDataUpdatingEventHandler.
// Binds a DataTable/DataView with KeyFieldName and the columns declared in markup. All rows are rendered and
// paged in the browser; the focused row, the page, the row in edit and the ticked rows post back in form
// fields and are keyed by the KeyFieldName value, so they survive the rebind pages do in Page_Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.Data;

namespace DevExpress.Web.Data
{
    public delegate void ASPxDataUpdatingEventHandler(object sender, ASPxDataUpdatingEventArgs e);

    public class ASPxDataUpdatingEventArgs : CancelEventArgs
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }
}

namespace DevExpress.Web
{
    public class GridViewColumn
    {
        public string Caption { get; set; }
    }

    /// <summary>Shows FieldName; editable in the edit row unless ReadOnly.</summary>
    public class GridViewDataColumn : GridViewColumn
    {
        public string FieldName { get; set; }
        public bool ReadOnly { get; set; }
    }

    /// <summary>A tick box per row (ShowSelectCheckbox) and/or Edit, then Update/Cancel (ShowEditButton).</summary>
    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowSelectCheckbox { get; set; }
        public bool ShowEditButton { get; set; }
    }

    public enum GridViewPagerMode
    {
        ShowPager,
        ShowAllRecords
    }

    public class ASPxGridViewPagerSettings
    {
        public GridViewPagerMode Mode { get; set; }
        public int PageSize { get; set; } = 10;
    }

    public class ASPxGridViewBehaviorSettings
    {
        public bool AllowFocusedRow { get; set; }
    }

    public class GridViewSelection
    {
        private readonly ASPxGridView grade;

        internal GridViewSelection(ASPxGridView grade)
        {
            this.grade = grade;
        }

        internal HashSet<string> Chaves = new HashSet<string>();

        public bool IsRowSelected(int visibleIndex)
        {
            return visibleIndex >= 0 && visibleIndex < grade.VisibleRowCount && Chaves.Contains(grade.Chave(visibleIndex));
        }

        public void UnselectAll()
        {
            Chaves.Clear();
        }
    }

    public class ASPxGridView : WebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        private List<DataRowView> linhas = new List<DataRowView>();
        private string chaveFocada;
        private int? indiceFocado;
        private string chaveEdicao;
        private NameValueCollection postados = new NameValueCollection();

        public ASPxGridView() : base(HtmlTextWriterTag.Div)
        {
            Selection = new GridViewSelection(this);
        }

        public event ASPxDataUpdatingEventHandler RowUpdating;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<GridViewColumn> Columns { get; } = new List<GridViewColumn>();

        public object DataSource { get; set; }
        public string KeyFieldName { get; set; }
        public ASPxGridViewBehaviorSettings SettingsBehavior { get; } = new ASPxGridViewBehaviorSettings();
        public ASPxGridViewPagerSettings SettingsPager { get; } = new ASPxGridViewPagerSettings();
        public int PageIndex { get; set; }
        public GridViewSelection Selection { get; private set; }

        public int VisibleRowCount
        {
            get { return linhas.Count; }
        }

        /// <summary>Visible index of the focused row, -1 for none.</summary>
        public int FocusedRowIndex
        {
            get
            {
                int i = indiceFocado ?? Indice(chaveFocada);
                return i < linhas.Count ? i : -1;
            }
            set { indiceFocado = value; }
        }

        internal string Chave(int visibleIndex)
        {
            return string.IsNullOrEmpty(KeyFieldName) ? visibleIndex.ToString() : Apoio.Chave(linhas[visibleIndex][KeyFieldName]);
        }

        private int Indice(string chave)
        {
            for (int i = 0; i < linhas.Count; i++)
                if (Chave(i) == chave)
                    return i;
            return -1;
        }

        public override void DataBind()
        {
            DataView visao = Apoio.Visao(DataSource);
            linhas = visao == null ? new List<DataRowView>() : visao.Cast<DataRowView>().ToList();
        }

        public DataRow GetDataRow(int visibleIndex)
        {
            return visibleIndex >= 0 && visibleIndex < linhas.Count ? linhas[visibleIndex].Row : null;
        }

        public object GetRowValues(int visibleIndex, string fieldName)
        {
            return visibleIndex >= 0 && visibleIndex < linhas.Count ? linhas[visibleIndex][fieldName] : null;
        }

        public void CancelEdit()
        {
            chaveEdicao = null;
        }

        /// <summary>The stand-in does not group rows, so there is no group to expand.</summary>
        public void ExpandAll()
        {
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int pagina;
            if (int.TryParse(postCollection[UniqueID], out pagina))
                PageIndex = pagina;
            chaveFocada = postCollection[UniqueID + "$f"];
            chaveEdicao = string.IsNullOrEmpty(postCollection[UniqueID + "$e"]) ? null : postCollection[UniqueID + "$e"];
            Selection.Chaves = new HashSet<string>(postCollection.GetValues(UniqueID + "$s") ?? new string[0]);
            postados = postCollection;
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument.StartsWith("Edit:"))
                chaveEdicao = eventArgument.Substring(5);
            else if (eventArgument == "Cancel")
                CancelEdit();
            else if (eventArgument == "Update" && chaveEdicao != null)
            {
                int i = Indice(chaveEdicao);
                ASPxDataUpdatingEventArgs e = new ASPxDataUpdatingEventArgs();
                e.Keys[KeyFieldName] = i >= 0 ? linhas[i][KeyFieldName] : chaveEdicao;
                foreach (GridViewDataColumn c in Editaveis())
                {
                    string valor = postados[UniqueID + "$v$" + c.FieldName];
                    e.NewValues[c.FieldName] = string.IsNullOrEmpty(valor) ? null : valor;
                }
                if (RowUpdating != null)
                    RowUpdating(this, e);
                // An update that no handler cancels is written here straight into the bound
                // DataRow, and edit mode ends. The DevExpress grid does not write into a DataTable
                // given as DataSource on its own; it reports an error unless the RowUpdating
                // handler sets Cancel.
                if (!e.Cancel && i >= 0)
                {
                    foreach (DictionaryEntry v in e.NewValues)
                        linhas[i].Row[(string)v.Key] = v.Value ?? DBNull.Value;
                    CancelEdit();
                }
            }
        }

        private IEnumerable<GridViewDataColumn> Editaveis()
        {
            return Columns.OfType<GridViewDataColumn>().Where(c => !c.ReadOnly && c.FieldName != KeyFieldName);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.GetPostBackEventReference(this, "");
        }

        private string Comando(string argumento, string texto)
        {
            return "<a href=\"#\" onclick=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackEventReference(this, argumento)) + ";return false;\">" + texto + "</a> ";
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            string id = ClientID;
            int tamanho = SettingsPager.Mode == GridViewPagerMode.ShowPager ? SettingsPager.PageSize : Math.Max(linhas.Count, 1);
            int paginas = (linhas.Count + tamanho - 1) / tamanho;
            int pagina = Math.Max(0, Math.Min(PageIndex, paginas - 1));
            int focada = SettingsBehavior.AllowFocusedRow ? FocusedRowIndex : -1;
            if (chaveEdicao != null && Indice(chaveEdicao) < 0)
                chaveEdicao = null;

            Apoio.Oculto(w, UniqueID, id + "_p", pagina.ToString());
            Apoio.Oculto(w, UniqueID + "$f", id + "_f", focada >= 0 ? Chave(focada) : "");
            Apoio.Oculto(w, UniqueID + "$e", null, chaveEdicao);
            w.Write("<style>#" + id + " tr.dxgvF td{background:#cfe0f5}</style><table class=\"dxgv\" border=\"1\" cellspacing=\"0\" cellpadding=\"3\"");
            if (SettingsBehavior.AllowFocusedRow)
                w.Write(" onclick=\"var r=event.target.closest('tr[data-k]');if(r){var o=this.querySelector('tr.dxgvF');if(o)o.className='';" +
                    "r.className='dxgvF';document.getElementById('" + id + "_f').value=r.getAttribute('data-k')}\"");
            w.Write("><tr>");
            foreach (GridViewColumn c in Columns)
                w.Write("<th>" + HttpUtility.HtmlEncode(c.Caption ?? (c is GridViewDataColumn ? ((GridViewDataColumn)c).FieldName : "")) + "</th>");
            w.Write("</tr>");
            for (int i = 0; i < linhas.Count; i++)
            {
                string chave = Chave(i);
                bool edicao = chave == chaveEdicao;
                w.Write("<tr data-k=\"" + HttpUtility.HtmlAttributeEncode(chave) + "\" data-g=\"" + id + "\" data-i=\"" + (i / tamanho) + "\"" +
                    (i == focada ? " class=\"dxgvF\"" : "") + (i / tamanho == pagina ? "" : " style=\"display:none\"") + ">");
                foreach (GridViewColumn c in Columns)
                {
                    w.Write("<td>");
                    GridViewCommandColumn comando = c as GridViewCommandColumn;
                    GridViewDataColumn dado = c as GridViewDataColumn;
                    if (comando != null)
                    {
                        if (comando.ShowSelectCheckbox)
                            w.Write("<input type=\"checkbox\" name=\"" + UniqueID + "$s\" value=\"" + HttpUtility.HtmlAttributeEncode(chave) + "\"" +
                                (Selection.Chaves.Contains(chave) ? " checked=\"checked\"" : "") + " /> ");
                        if (comando.ShowEditButton)
                            w.Write(edicao ? Comando("Update", "Atualizar") + Comando("Cancel", "Cancelar") : Comando("Edit:" + chave, "Editar"));
                    }
                    else if (dado != null)
                    {
                        string texto = Convert.ToString(linhas[i][dado.FieldName]);
                        if (edicao && Editaveis().Contains(dado))
                            w.Write("<input type=\"text\" name=\"" + UniqueID + "$v$" + dado.FieldName + "\" value=\"" + HttpUtility.HtmlAttributeEncode(texto) + "\" />");
                        else
                            w.Write(HttpUtility.HtmlEncode(texto));
                    }
                    w.Write("</td>");
                }
                w.Write("</tr>");
            }
            if (linhas.Count == 0)
                w.Write("<tr><td colspan=\"" + Math.Max(Columns.Count, 1) + "\">Nenhum registro.</td></tr>");
            w.Write("</table>");
            if (paginas > 1)
            {
                w.Write("<div class=\"dxgv-pager\" onclick=\"" + Apoio.Alternar(id + "_p", id) + "\">");
                for (int p = 0; p < paginas; p++)
                    w.Write("<a href=\"#\" data-i=\"" + p + "\" style=\"margin-right:6px" + (p == pagina ? ";font-weight:bold" : "") + "\">" + (p + 1) + "</a>");
                w.Write("</div>");
            }
        }
    }
}
