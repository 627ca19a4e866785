/*
 * Defines the typed department table that GetDepartamento fills, with NOMEEMPRESA holding the
 * company's short name from the join. A primary key on IDDEPARTAMENTO lets callers look a row up
 * by id.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Departamento
{
    /// <summary>
    /// DataSet tipado do departamento, com o apelido da sua empresa.
    /// </summary>
    public partial class DsDEPARTAMENTO : DataSet
    {
        public partial class DEPARTAMENTODataTable : TypedTableBase<DEPARTAMENTORow>
        {
            public DEPARTAMENTODataTable()
            {
                TableName = "DEPARTAMENTO";
                Columns.Add("IDDEPARTAMENTO", typeof(decimal));
                Columns.Add("DESCRICAO", typeof(string));
                Columns.Add("IDEMPRESA", typeof(decimal));
                Columns.Add("SITUACAO", typeof(decimal));
                Columns.Add("NOMEEMPRESA", typeof(string));
                // With this key a second row with the same IDDEPARTAMENTO is rejected, and
                // Rows.Find can be used.
                PrimaryKey = new[] { Columns["IDDEPARTAMENTO"] };
            }

            public DEPARTAMENTORow NewDEPARTAMENTORow() { return (DEPARTAMENTORow)NewRow(); }

            /// <summary>
            /// Returns null when no row has this id.
            /// </summary>
            public DEPARTAMENTORow FindByIDDEPARTAMENTO(decimal idDepartamento) { return (DEPARTAMENTORow)Rows.Find(idDepartamento); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DEPARTAMENTORow(builder); }

            protected override Type GetRowType() { return typeof(DEPARTAMENTORow); }
        }

        public partial class DEPARTAMENTORow : DataRow
        {
            internal DEPARTAMENTORow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// A DBNull id reads as 0.
            /// </summary>
            public decimal IDDEPARTAMENTO { get { return this["IDDEPARTAMENTO"] as decimal? ?? 0; } set { this["IDDEPARTAMENTO"] = value; } }
        }
    }
}
