/*
 * Typed table for configuration parameters, keyed by IDPARAMETRO and filled by
 * PARAMETRO.GetParametro. Only NOMEPARAMETRO has a typed property, so other columns, such as
 * VALORPARAMETRO, are read by name.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Parametro
{
    /// <summary>
    /// DataSet tipado dos parâmetros.
    /// </summary>
    public partial class DsPARAMETRO : DataSet
    {
        public partial class PARAMETRODataTable : TypedTableBase<PARAMETRORow>
        {
            public PARAMETRODataTable()
            {
                TableName = "PARAMETRO";
                Columns.Add("IDPARAMETRO", typeof(decimal));
                Columns.Add("IDEMPRESA", typeof(decimal));
                Columns.Add("SIGLA", typeof(string));
                Columns.Add("GRUPOPARAMETRO", typeof(string));
                Columns.Add("NOMEPARAMETRO", typeof(string));
                Columns.Add("VALORPARAMETRO", typeof(string));
                Columns.Add("ANO", typeof(decimal));
                // As the key, IDPARAMETRO must be present and unique in every added row; a
                // repeated or null value makes Rows.Add throw.
                PrimaryKey = new[] { Columns["IDPARAMETRO"] };
            }

            public PARAMETRORow this[int index] { get { return (PARAMETRORow)Rows[index]; } }

            public PARAMETRORow NewPARAMETRORow() { return (PARAMETRORow)NewRow(); }

            /// <summary>
            /// Expects a row made by NewPARAMETRORow on this same table, because a row that already
            /// belongs to another table cannot be added.
            /// </summary>
            public void AddPARAMETRORow(PARAMETRORow row) { Rows.Add(row); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PARAMETRORow(builder); }

            protected override Type GetRowType() { return typeof(PARAMETRORow); }
        }

        public partial class PARAMETRORow : DataRow
        {
            internal PARAMETRORow(DataRowBuilder rb) : base(rb) { }

            public string NOMEPARAMETRO { get { return this["NOMEPARAMETRO"] as string; } set { this["NOMEPARAMETRO"] = value; } }
        }
    }
}
