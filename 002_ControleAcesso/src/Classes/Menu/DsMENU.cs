/*
 * Holds the result of the menu query in one typed table of sixteen columns with no primary key.
 * Its row type exposes only a few columns as properties, so the rest are read by column name.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Menu
{
    /// <summary>
    /// DataSet tipado do menu: os itens de acesso que o usuário pode ver, com as permissões.
    /// </summary>
    public partial class DsMENU : DataSet
    {
        public partial class CarregaMenuDataTable : TypedTableBase<CarregaMenuRow>
        {
            public CarregaMenuDataTable()
            {
                TableName = "CarregaMenu";
                // No primary key is set, so rows with the same IDITEMACESSO may coexist and
                // Rows.Find cannot be used.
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
                Columns.Add("PERMITEVIS", typeof(decimal));
                Columns.Add("PERMITEINC", typeof(decimal));
                Columns.Add("PERMITEALT", typeof(decimal));
                Columns.Add("PERMITEEXC", typeof(decimal));
                Columns.Add("SIGLAMODULO", typeof(string));
                Columns.Add("DESCMODULO", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CarregaMenuRow(builder); }

            protected override Type GetRowType() { return typeof(CarregaMenuRow); }
        }

        public partial class CarregaMenuRow : DataRow
        {
            internal CarregaMenuRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Decimal getters return 0 when the cell holds DBNull, because the as-cast to decimal?
            /// fails and ?? supplies 0. String getters return null in that case. A stored 0 and a
            /// null in the database therefore read the same.
            /// </summary>
            public decimal IDITEMACESSO { get { return this["IDITEMACESSO"] as decimal? ?? 0; } set { this["IDITEMACESSO"] = value; } }
            public string DESCRICAO { get { return this["DESCRICAO"] as string; } set { this["DESCRICAO"] = value; } }
            public decimal IDPERMISSAOPAI { get { return this["IDPERMISSAOPAI"] as decimal? ?? 0; } set { this["IDPERMISSAOPAI"] = value; } }
            public string URL { get { return this["URL"] as string; } set { this["URL"] = value; } }
            public decimal EXIBEMENU { get { return this["EXIBEMENU"] as decimal? ?? 0; } set { this["EXIBEMENU"] = value; } }
            public decimal TIPOOBJ { get { return this["TIPOOBJ"] as decimal? ?? 0; } set { this["TIPOOBJ"] = value; } }

            /// <summary>
            /// Reads DBNull directly, which is the only way to tell a null IDPERMISSAOPAI from one
            /// equal to 0, since the property above returns 0 for both.
            /// </summary>
            public bool IsIDPERMISSAOPAINull() { return IsNull("IDPERMISSAOPAI"); }
        }
    }
}
