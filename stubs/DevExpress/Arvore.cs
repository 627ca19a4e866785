// Stand-in for DevExpress.Web.ASPxTreeList: ASPxTreeList, TreeListNode and TreeListDataColumn.
// Builds the tree from a flat DataTable/DataView (KeyFieldName, ParentFieldName; a row whose parent value
// matches no key is a root), renders nested lists with a tick box per node, and keeps the ticks by key
// value across postbacks and rebinds.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTreeList
{
    public class TreeListDataColumn
    {
        public string FieldName { get; set; }
    }

    public class TreeListNode
    {
        private readonly DataRowView linha;

        internal TreeListNode(DataRowView linha, string chave)
        {
            this.linha = linha;
            Key = chave;
        }

        public string Key { get; private set; }
        public TreeListNode ParentNode { get; internal set; }
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();

        /// <summary>The field's value in the node's row, as stored (DBNull.Value for null).</summary>
        public object this[string fieldName]
        {
            get { return linha[fieldName]; }
        }
    }

    public class ASPxTreeList : WebControl, IPostBackDataHandler
    {
        private HashSet<string> selecionados = new HashSet<string>();

        public ASPxTreeList() : base(HtmlTextWriterTag.Div)
        {
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<TreeListDataColumn> Columns { get; } = new List<TreeListDataColumn>();

        public object DataSource { get; set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }

        /// <summary>The root nodes.</summary>
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();

        public override void DataBind()
        {
            Nodes.Clear();
            DataView visao = Apoio.Visao(DataSource);
            if (visao == null)
                return;
            List<TreeListNode> todos = visao.Cast<DataRowView>().Select(l => new TreeListNode(l, Apoio.Chave(l[KeyFieldName]))).ToList();
            Dictionary<string, TreeListNode> porChave = new Dictionary<string, TreeListNode>();
            foreach (TreeListNode n in todos)
                porChave[n.Key] = n;
            foreach (TreeListNode n in todos)
            {
                TreeListNode pai;
                object valorPai = n[ParentFieldName];
                if (valorPai != DBNull.Value && porChave.TryGetValue(Apoio.Chave(valorPai), out pai) && pai != n)
                {
                    n.ParentNode = pai;
                    pai.Nodes.Add(n);
                }
                else
                    Nodes.Add(n);
            }
        }

        private IEnumerable<TreeListNode> Todos(IEnumerable<TreeListNode> nos)
        {
            return nos.SelectMany(n => new[] { n }.Concat(Todos(n.Nodes)));
        }

        public List<TreeListNode> GetSelectedNodes()
        {
            return Todos(Nodes).Where(n => selecionados.Contains(n.Key)).ToList();
        }

        public int SelectionCount
        {
            get { return GetSelectedNodes().Count; }
        }

        public void UnselectAll(bool todos = true)
        {
            selecionados.Clear();
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            selecionados = new HashSet<string>(postCollection.GetValues(UniqueID) ?? new string[0]);
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            Apoio.Oculto(w, UniqueID, null, "");
            Renderizar(w, Nodes);
        }

        private void Renderizar(HtmlTextWriter w, List<TreeListNode> nos)
        {
            if (nos.Count == 0)
                return;
            w.Write("<ul style=\"list-style:none;padding-left:18px;margin:0\">");
            foreach (TreeListNode n in nos)
            {
                // Every node gets a tick box here, with no setting to turn it off. The DevExpress
                // tree list shows selection boxes only when its selection settings enable them.
                w.Write("<li><label><input type=\"checkbox\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(n.Key) + "\"" +
                    (selecionados.Contains(n.Key) ? " checked=\"checked\"" : "") + " /> ");
                w.Write(HttpUtility.HtmlEncode(Columns.Count == 0 ? n.Key : string.Join(" - ", Columns.Select(c => Convert.ToString(n[c.FieldName])))));
                w.Write("</label>");
                Renderizar(w, n.Nodes);
                w.Write("</li>");
            }
            w.Write("</ul>");
        }
    }
}
