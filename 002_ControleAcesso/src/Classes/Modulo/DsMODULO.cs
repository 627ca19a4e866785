/*
 * Typed table for modules, keyed by IDMODULO, with a row type that exposes only IDMODULO.
 * MODULO.GetModulo fills it, and a dropdown list is built from it.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Modulo
{
    /// <summary>
    /// DataSet tipado do módulo.
    /// </summary>
    public partial class DsMODULO : DataSet
    {
        public partial class MODULODataTable : TypedTableBase<MODULORow>
        {
            public MODULODataTable()
            {
                TableName = "MODULO";
                Columns.Add("IDMODULO", typeof(decimal));
                Columns.Add("SIGLA", typeof(string));
                Columns.Add("DESCRICAO", typeof(string));
                Columns.Add("SITUACAO", typeof(decimal));
                // As the key, IDMODULO is required and unique: adding a row with a repeated or
                // null IDMODULO throws. FindByIDMODULO relies on this key.
                PrimaryKey = new[] { Columns["IDMODULO"] };
            }

            public MODULORow this[int index] { get { return (MODULORow)Rows[index]; } }

            public MODULORow NewMODULORow() { return (MODULORow)NewRow(); }

            /// <summary>
            /// Returns null when no row has the given code.
            /// </summary>
            public MODULORow FindByIDMODULO(decimal idModulo) { return (MODULORow)Rows.Find(idModulo); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MODULORow(builder); }

            protected override Type GetRowType() { return typeof(MODULORow); }
        }

        public partial class MODULORow : DataRow
        {
            internal MODULORow(DataRowBuilder rb) : base(rb) { }

            public decimal IDMODULO { get { return this["IDMODULO"] as decimal? ?? 0; } set { this["IDMODULO"] = value; } }
        }
    }
}
