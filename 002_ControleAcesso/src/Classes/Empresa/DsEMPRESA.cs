/*
 * Defines the typed company table, keyed by IDEMPRESA. Its last two columns, NOMEMUNICIPIO and UF,
 * describe the company's municipality rather than the company itself. Typed accessors exist only
 * for IDEMPRESA and CNPJ; other columns are read by name.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Empresa
{
    /// <summary>
    /// DataSet tipado da empresa, com o nome e a UF do seu município.
    /// </summary>
    public partial class DsEMPRESA : DataSet
    {
        public partial class EMPRESADataTable : TypedTableBase<EMPRESARow>
        {
            public EMPRESADataTable()
            {
                TableName = "EMPRESA";
                Columns.Add("IDEMPRESA", typeof(decimal));
                Columns.Add("CNPJ", typeof(string));
                Columns.Add("RSOCIAL", typeof(string));
                Columns.Add("APELIDO", typeof(string));
                Columns.Add("SITUACAO", typeof(decimal));
                Columns.Add("ENDERECO", typeof(string));
                Columns.Add("IDMUNICIPIO", typeof(decimal));
                Columns.Add("FONE1", typeof(string));
                Columns.Add("FONE2", typeof(string));
                Columns.Add("CEP", typeof(string));
                Columns.Add("NOMEMUNICIPIO", typeof(string));
                Columns.Add("UF", typeof(string));
                // The key keeps IDEMPRESA unique in the table and backs FindByIDEMPRESA.
                PrimaryKey = new[] { Columns["IDEMPRESA"] };
            }

            /// <summary>
            /// Throws when index is outside 0 to Count - 1, as Rows[index] does.
            /// </summary>
            public EMPRESARow this[int index] { get { return (EMPRESARow)Rows[index]; } }

            public EMPRESARow NewEMPRESARow() { return (EMPRESARow)NewRow(); }

            /// <summary>
            /// Returns null when no row has this id.
            /// </summary>
            public EMPRESARow FindByIDEMPRESA(decimal idEmpresa) { return (EMPRESARow)Rows.Find(idEmpresa); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EMPRESARow(builder); }

            protected override Type GetRowType() { return typeof(EMPRESARow); }
        }

        public partial class EMPRESARow : DataRow
        {
            internal EMPRESARow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// A DBNull id reads as 0, so a row without an id looks like company 0.
            /// </summary>
            public decimal IDEMPRESA { get { return this["IDEMPRESA"] as decimal? ?? 0; } set { this["IDEMPRESA"] = value; } }
            /// <summary>
            /// A DBNull CNPJ reads as null.
            /// </summary>
            public string CNPJ { get { return this["CNPJ"] as string; } set { this["CNPJ"] = value; } }
        }
    }
}
