/*
 * Defines the in-memory shape of an error-log record: a typed table whose eleven columns are
 * declared in a fixed order, and a row type that the table creates for every new row, so the
 * indexer and the add helper can cast to it.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.LogErro
{
    /// <summary>
    /// DataSet tipado do registro de erros.
    /// </summary>
    public partial class DsLOGERRO : DataSet
    {
        public partial class LOGERRODataTable : TypedTableBase<LOGERRORow>
        {
            public LOGERRODataTable()
            {
                TableName = "LOGERRO";
                // Column order matters: AddLOGERRORow hands its arguments to Rows.Add by position,
                // so reordering these lines silently shifts values into other columns. No primary
                // key is set, so repeated IDLOGERRO values are accepted and Rows.Find cannot be
                // used on this table.
                Columns.Add("IDLOGERRO", typeof(decimal));
                Columns.Add("DATAHORA", typeof(DateTime));
                Columns.Add("IDEMPRESA", typeof(decimal));
                Columns.Add("IDUSUARIO", typeof(decimal));
                Columns.Add("SIGLAMODULO", typeof(string));
                Columns.Add("IDFUNCIONALIDADE", typeof(decimal));
                Columns.Add("ESTACAOTRABALHO", typeof(string));
                Columns.Add("URL", typeof(string));
                Columns.Add("METODO", typeof(string));
                Columns.Add("LOGERRO", typeof(string));
                Columns.Add("DETALHE", typeof(string));
            }

            public LOGERRORow this[int index] { get { return (LOGERRORow)Rows[index]; } }

            public LOGERRORow AddLOGERRORow(decimal IDLOGERRO, DateTime DATAHORA, decimal IDEMPRESA, decimal IDUSUARIO, string SIGLAMODULO, decimal IDFUNCIONALIDADE,
                string ESTACAOTRABALHO, string URL, string METODO, string LOGERRO, string DETALHE)
            {
                return (LOGERRORow)Rows.Add(IDLOGERRO, DATAHORA, IDEMPRESA, IDUSUARIO, SIGLAMODULO, IDFUNCIONALIDADE, ESTACAOTRABALHO, URL, METODO, LOGERRO, DETALHE);
            }

            /// <summary>
            /// Both overrides make the table build LOGERRORow objects, which the casts in the
            /// indexer and in AddLOGERRORow depend on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LOGERRORow(builder); }

            protected override Type GetRowType() { return typeof(LOGERRORow); }
        }

        public partial class LOGERRORow : DataRow
        {
            internal LOGERRORow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
