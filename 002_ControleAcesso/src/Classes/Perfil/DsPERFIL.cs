/*
 * Defines four typed tables for access profiles: the profiles themselves, the companies linked to
 * a profile, the access items granted to a profile with four permission flags, and a flattened
 * tree of modules and profiles. The first three have primary keys, so rows can be found and edited
 * before saving. The tree table has none and is filled straight from a query. PERFIL.cs fills each
 * of them.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Perfil
{
    /// <summary>
    /// DataSet tipado do perfil de acesso: o perfil, suas empresas e seus itens de acesso, e a
    /// árvore de módulos e perfis.
    /// </summary>
    public partial class DsPERFIL : DataSet
    {
        public partial class PERFILDataTable : TypedTableBase<PERFILRow>
        {
            public PERFILDataTable()
            {
                TableName = "PERFIL";
                Columns.Add("IDPERFIL", typeof(decimal));
                Columns.Add("DESCRICAO", typeof(string));
                Columns.Add("IDMODULO", typeof(decimal));
                Columns.Add("SITUACAO", typeof(decimal));
                Columns.Add("DESCMODULO", typeof(string));
                // As the key, IDPERFIL is required and unique in this table, and FindByIDPERFIL
                // returns null when the code is absent.
                PrimaryKey = new[] { Columns["IDPERFIL"] };
            }

            public PERFILRow FindByIDPERFIL(decimal idPerfil) { return (PERFILRow)Rows.Find(idPerfil); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PERFILRow(builder); }

            protected override Type GetRowType() { return typeof(PERFILRow); }
        }

        public partial class PERFILRow : DataRow
        {
            internal PERFILRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Like every decimal getter in this file, this returns 0 when the cell is DBNull,
            /// because the as-cast to decimal? fails. A null and a stored 0 therefore read the
            /// same.
            /// </summary>
            public decimal IDPERFIL { get { return this["IDPERFIL"] as decimal? ?? 0; } set { this["IDPERFIL"] = value; } }
        }

        public partial class PERFILEMPRESADataTable : TypedTableBase<PERFILEMPRESARow>
        {
            public PERFILEMPRESADataTable()
            {
                TableName = "PERFILEMPRESA";
                Columns.Add("IDPERFILEMPRESA", typeof(decimal));
                Columns.Add("IDPERFIL", typeof(decimal));
                Columns.Add("IDEMPRESA", typeof(decimal));
                Columns.Add("APELIDO", typeof(string));
                Columns.Add("CNPJ", typeof(string));
                // Because IDPERFILEMPRESA is the key, a company row added on the page before
                // saving still needs a unique, non-null value here, or AddPERFILEMPRESARow throws.
                PrimaryKey = new[] { Columns["IDPERFILEMPRESA"] };
            }

            public PERFILEMPRESARow NewPERFILEMPRESARow() { return (PERFILEMPRESARow)NewRow(); }

            /// <summary>
            /// A row from NewPERFILEMPRESARow enters the table in the Added state, which is exactly
            /// what SalvarPerfil selects when it fills in the new profile code.
            /// </summary>
            public void AddPERFILEMPRESARow(PERFILEMPRESARow row) { Rows.Add(row); }

            public PERFILEMPRESARow FindByIDPERFILEMPRESA(decimal idPerfilEmpresa) { return (PERFILEMPRESARow)Rows.Find(idPerfilEmpresa); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PERFILEMPRESARow(builder); }

            protected override Type GetRowType() { return typeof(PERFILEMPRESARow); }
        }

        public partial class PERFILEMPRESARow : DataRow
        {
            internal PERFILEMPRESARow(DataRowBuilder rb) : base(rb) { }

            public decimal IDPERFILEMPRESA { get { return this["IDPERFILEMPRESA"] as decimal? ?? 0; } set { this["IDPERFILEMPRESA"] = value; } }
            /// <summary>
            /// SalvarPerfil writes the saved profile code here for added rows whose value is 0 or
            /// less, so new rows can carry 0 until the profile is stored.
            /// </summary>
            public decimal IDPERFIL { get { return this["IDPERFIL"] as decimal? ?? 0; } set { this["IDPERFIL"] = value; } }
            public decimal IDEMPRESA { get { return this["IDEMPRESA"] as decimal? ?? 0; } set { this["IDEMPRESA"] = value; } }
            public string APELIDO { get { return this["APELIDO"] as string; } set { this["APELIDO"] = value; } }
            public string CNPJ { get { return this["CNPJ"] as string; } set { this["CNPJ"] = value; } }
        }

        public partial class PERFILITEMACESSODataTable : TypedTableBase<PERFILITEMACESSORow>
        {
            public PERFILITEMACESSODataTable()
            {
                TableName = "PERFILITEMACESSO";
                Columns.Add("IDPERFIL", typeof(decimal));
                Columns.Add("IDITEMACESSO", typeof(decimal));
                Columns.Add("DESCRICAOITEMACESSO", typeof(string));
                // Holds a text label that the query derives from ITEMACESSO.TIPOOBJ; codes outside
                // 0 to 3 leave it null.
                Columns.Add("TIPOOBJDESC", typeof(string));
                Columns.Add("IDPERMISSAOPAI", typeof(decimal));
                Columns.Add("PERMITEVIS", typeof(decimal));
                Columns.Add("PERMITEINC", typeof(decimal));
                Columns.Add("PERMITEALT", typeof(decimal));
                Columns.Add("PERMITEEXC", typeof(decimal));
                // The key is a string that the query builds by appending IDITEMACESSO's digits to
                // IDPERFIL's, with no separator: profile 4 and item 17 give "417". Rows added in
                // code need the same format for FindByCompositeKey to match them.
                Columns.Add("CompositeKey", typeof(string));
                PrimaryKey = new[] { Columns["CompositeKey"] };
            }

            public PERFILITEMACESSORow NewPERFILITEMACESSORow() { return (PERFILITEMACESSORow)NewRow(); }

            public void AddPERFILITEMACESSORow(PERFILITEMACESSORow row) { Rows.Add(row); }

            public PERFILITEMACESSORow FindByCompositeKey(string compositeKey) { return (PERFILITEMACESSORow)Rows.Find(compositeKey); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PERFILITEMACESSORow(builder); }

            protected override Type GetRowType() { return typeof(PERFILITEMACESSORow); }
        }

        public partial class PERFILITEMACESSORow : DataRow
        {
            internal PERFILITEMACESSORow(DataRowBuilder rb) : base(rb) { }

            public decimal IDPERFIL { get { return this["IDPERFIL"] as decimal? ?? 0; } set { this["IDPERFIL"] = value; } }
            public decimal IDITEMACESSO { get { return this["IDITEMACESSO"] as decimal? ?? 0; } set { this["IDITEMACESSO"] = value; } }
            public string DESCRICAOITEMACESSO { get { return this["DESCRICAOITEMACESSO"] as string; } set { this["DESCRICAOITEMACESSO"] = value; } }
            public string TIPOOBJDESC { get { return this["TIPOOBJDESC"] as string; } set { this["TIPOOBJDESC"] = value; } }
            public decimal IDPERMISSAOPAI { get { return this["IDPERMISSAOPAI"] as decimal? ?? 0; } set { this["IDPERMISSAOPAI"] = value; } }
            /// <summary>
            /// Each permission flag reads as 0 when it is stored as DBNull, so such a flag cannot
            /// be told apart from a stored 0 through these properties.
            /// </summary>
            public decimal PERMITEVIS { get { return this["PERMITEVIS"] as decimal? ?? 0; } set { this["PERMITEVIS"] = value; } }
            public decimal PERMITEINC { get { return this["PERMITEINC"] as decimal? ?? 0; } set { this["PERMITEINC"] = value; } }
            public decimal PERMITEALT { get { return this["PERMITEALT"] as decimal? ?? 0; } set { this["PERMITEALT"] = value; } }
            public decimal PERMITEEXC { get { return this["PERMITEEXC"] as decimal? ?? 0; } set { this["PERMITEEXC"] = value; } }
            public string CompositeKey { get { return this["CompositeKey"] as string; } set { this["CompositeKey"] = value; } }
        }

        /// <summary>
        /// Árvore de perfis ativos: os módulos (IDPERFIL negativo, sem pai) e seus perfis (IDMODULO
        /// negativo, o IDPERFIL do módulo). Não é tabela do banco.
        /// </summary>
        public partial class PERFILACESSODataTable : TypedTableBase<PERFILACESSORow>
        {
            /// <summary>
            /// Has no primary key and no typed properties, so rows are read by column name and
            /// cannot be looked up with Rows.Find. Modules and profiles share the IDPERFIL column
            /// only through the sign convention that the query sets.
            /// </summary>
            public PERFILACESSODataTable()
            {
                TableName = "PERFILACESSO";
                Columns.Add("IDPERFIL", typeof(decimal));
                Columns.Add("IDMODULO", typeof(decimal));
                Columns.Add("DESCRICAO", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PERFILACESSORow(builder); }

            protected override Type GetRowType() { return typeof(PERFILACESSORow); }
        }

        public partial class PERFILACESSORow : DataRow
        {
            internal PERFILACESSORow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
