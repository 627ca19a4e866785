/*
 * Defines the typed table that GetAuditoria fills with the audit history, one row per recorded
 * insertion, change or deletion. Its column names match the aliases in that query's select list,
 * including NOMEUSUARIO from the joined user and OPERACAODESC from the CASE expression. A column
 * renamed on one side must therefore be renamed on the other.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Auditoria
{
    /// <summary>
    /// DataSet tipado do histórico de auditoria.
    /// </summary>
    public partial class DsAUDITORIA : DataSet
    {
        public partial class AUDITORIADataTable : TypedTableBase<AUDITORIARow>
        {
            /// <summary>
            /// No primary key is set, so rows are reached only by position or by scanning; ID1 to
            /// ID6 are text whatever the key type of the audited table, and DADOS is text as well.
            /// </summary>
            public AUDITORIADataTable()
            {
                TableName = "AUDITORIA";
                Columns.Add("IDAUDITORIA", typeof(decimal));
                Columns.Add("DATAHORA", typeof(DateTime));
                Columns.Add("IDEMPRESA", typeof(decimal));
                Columns.Add("IDUSUARIO", typeof(decimal));
                Columns.Add("NOMEUSUARIO", typeof(string));
                Columns.Add("SIGLAMODULO", typeof(string));
                Columns.Add("IDFUNCIONALIDADE", typeof(decimal));
                Columns.Add("ESTACAOTRABALHO", typeof(string));
                Columns.Add("URL", typeof(string));
                Columns.Add("TABELA", typeof(string));
                Columns.Add("OPERACAO", typeof(string));
                Columns.Add("OPERACAODESC", typeof(string));
                Columns.Add("ID1", typeof(string));
                Columns.Add("ID2", typeof(string));
                Columns.Add("ID3", typeof(string));
                Columns.Add("ID4", typeof(string));
                Columns.Add("ID5", typeof(string));
                Columns.Add("ID6", typeof(string));
                Columns.Add("DADOS", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AUDITORIARow(builder); }

            protected override Type GetRowType() { return typeof(AUDITORIARow); }
        }

        public partial class AUDITORIARow : DataRow
        {
            internal AUDITORIARow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
