/*
 * Defines the typed table that ITEMACESSO.GetItemAcesso fills, keyed by IDITEMACESSO. Its last two
 * columns, SIGLAMODULO and DESCMODULO, are the module's code and description from the join with
 * MODULO. Column names must keep matching the aliases in ITEMACESSO.Campos.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.ItemAcesso
{
    /// <summary>
    /// DataSet tipado do item de acesso, com a sigla e a descrição do seu módulo.
    /// </summary>
    public partial class DsITEMACESSO : DataSet
    {
        public partial class ITEMACESSODataTable : TypedTableBase<ITEMACESSORow>
        {
            public ITEMACESSODataTable()
            {
                TableName = "ITEMACESSO";
                Columns.Add("IDITEMACESSO", typeof(decimal));
                Columns.Add("DESCRICAO", typeof(string));
                Columns.Add("SEQUENCIA", typeof(decimal));
                Columns.Add("SITUACAO", typeof(decimal));
                Columns.Add("IDPERMISSAOPAI", typeof(decimal));
                Columns.Add("URL", typeof(string));
                Columns.Add("EXIBEMENU", typeof(decimal));
                Columns.Add("IDMODULO", typeof(decimal));
                Columns.Add("TIPOOBJ", typeof(decimal));
                Columns.Add("NOMEOBJ", typeof(string));
                Columns.Add("SIGLAMODULO", typeof(string));
                Columns.Add("DESCMODULO", typeof(string));
                // Backs FindByIDITEMACESSO and rejects duplicate ids.
                PrimaryKey = new[] { Columns["IDITEMACESSO"] };
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder makes every row an ITEMACESSORow;
            /// ITEMACESSO.Excluir uses index 0 to take the first result.
            /// </summary>
            public ITEMACESSORow this[int index] { get { return (ITEMACESSORow)Rows[index]; } }

            public ITEMACESSORow NewITEMACESSORow() { return (ITEMACESSORow)NewRow(); }

            /// <summary>
            /// Returns null when no row has this id.
            /// </summary>
            public ITEMACESSORow FindByIDITEMACESSO(decimal idItemAcesso) { return (ITEMACESSORow)Rows.Find(idItemAcesso); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITEMACESSORow(builder); }

            protected override Type GetRowType() { return typeof(ITEMACESSORow); }
        }

        public partial class ITEMACESSORow : DataRow
        {
            internal ITEMACESSORow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
