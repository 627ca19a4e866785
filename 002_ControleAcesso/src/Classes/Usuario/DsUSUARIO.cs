/*
 * Defines typed tables for a user and the things linked to it: departments, profiles, companies
 * and locations. The user, department and profile tables have primary keys, the last two on a
 * string CompositeKey, so rows can be found and changed before saving. The company and location
 * tables have no key. Each table overrides row creation so that its rows can be cast to the
 * matching row type.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Usuario
{
    /// <summary>
    /// DataSet tipado do usuário: o usuário, seus departamentos, perfis, empresas e locais.
    /// </summary>
    public partial class DsUSUARIO : DataSet
    {
        public partial class USUARIODataTable : TypedTableBase<USUARIORow>
        {
            public USUARIODataTable()
            {
                TableName = "USUARIO";
                Columns.Add("IDUSUARIO", typeof(decimal));
                Columns.Add("LOGIN", typeof(string));
                Columns.Add("NOMECOMPLETO", typeof(string));
                Columns.Add("SENHA", typeof(string));
                Columns.Add("SITUACAO", typeof(decimal));
                Columns.Add("ALTSENHAPRXLOGIN", typeof(decimal));
                // TIPOACESSO, CPF and TIPOACESSODESC have no typed properties below and are read
                // by column name.
                Columns.Add("TIPOACESSO", typeof(decimal));
                Columns.Add("CPF", typeof(string));
                Columns.Add("EMAIL", typeof(string));
                Columns.Add("TIPOACESSODESC", typeof(string));
                // As the key, IDUSUARIO is required and unique, and FindByIDUSUARIO returns null
                // when the code is absent.
                PrimaryKey = new[] { Columns["IDUSUARIO"] };
            }

            public USUARIORow this[int index] { get { return (USUARIORow)Rows[index]; } }

            public USUARIORow FindByIDUSUARIO(decimal idUsuario) { return (USUARIORow)Rows.Find(idUsuario); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new USUARIORow(builder); }

            protected override Type GetRowType() { return typeof(USUARIORow); }
        }

        public partial class USUARIORow : DataRow
        {
            internal USUARIORow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Decimal getters such as this one return 0 for DBNull, because the as-cast to
            /// decimal? fails. SITUACAO and ALTSENHAPRXLOGIN therefore read 0 both when stored as 0
            /// and when null. String getters return null for DBNull.
            /// </summary>
            public decimal IDUSUARIO { get { return this["IDUSUARIO"] as decimal? ?? 0; } set { this["IDUSUARIO"] = value; } }
            public string LOGIN { get { return this["LOGIN"] as string; } set { this["LOGIN"] = value; } }
            public string NOMECOMPLETO { get { return this["NOMECOMPLETO"] as string; } set { this["NOMECOMPLETO"] = value; } }
            public string SENHA { get { return this["SENHA"] as string; } set { this["SENHA"] = value; } }
            public decimal SITUACAO { get { return this["SITUACAO"] as decimal? ?? 0; } set { this["SITUACAO"] = value; } }
            public decimal ALTSENHAPRXLOGIN { get { return this["ALTSENHAPRXLOGIN"] as decimal? ?? 0; } set { this["ALTSENHAPRXLOGIN"] = value; } }
            public string EMAIL { get { return this["EMAIL"] as string; } set { this["EMAIL"] = value; } }

            /// <summary>
            /// Tests for DBNull directly instead of going through EMAIL, which maps DBNull to null.
            /// </summary>
            public bool IsEMAILNull() { return IsNull("EMAIL"); }
        }

        public partial class USUARIODEPARTAMENTODataTable : TypedTableBase<USUARIODEPARTAMENTORow>
        {
            public USUARIODEPARTAMENTODataTable()
            {
                TableName = "USUARIODEPARTAMENTO";
                Columns.Add("IDUSUARIO", typeof(decimal));
                Columns.Add("IDDEPARTAMENTO", typeof(decimal));
                Columns.Add("SITUACAO", typeof(decimal));
                Columns.Add("DESCDEPARTAMENTO", typeof(string));
                // Only the company name is kept, in NOMEEMPRESA; this table has no company code
                // column.
                Columns.Add("NOMEEMPRESA", typeof(string));
                Columns.Add("CompositeKey", typeof(string));
                // With CompositeKey as the key, each added department row needs a non-null string
                // not already used in this table, or Rows.Add throws. FindByCompositeKey matches
                // only that exact string.
                PrimaryKey = new[] { Columns["CompositeKey"] };
            }

            public USUARIODEPARTAMENTORow this[int index] { get { return (USUARIODEPARTAMENTORow)Rows[index]; } }

            /// <summary>
            /// A row from here stays detached until AddUSUARIODEPARTAMENTORow adds it, and the key
            /// is checked at that moment, so CompositeKey must be set first.
            /// </summary>
            public USUARIODEPARTAMENTORow NewUSUARIODEPARTAMENTORow() { return (USUARIODEPARTAMENTORow)NewRow(); }

            public void AddUSUARIODEPARTAMENTORow(USUARIODEPARTAMENTORow row) { Rows.Add(row); }

            /// <summary>
            /// Values reach Rows.Add by position, so the argument order has to follow the column
            /// order above, with CompositeKey last.
            /// </summary>
            public USUARIODEPARTAMENTORow AddUSUARIODEPARTAMENTORow(decimal IDUSUARIO, decimal IDDEPARTAMENTO, decimal SITUACAO, string DESCDEPARTAMENTO, string NOMEEMPRESA, string CompositeKey)
            {
                // Rows.Add with values also creates the row through NewRowFromBuilder, which is
                // why this cast holds.
                return (USUARIODEPARTAMENTORow)Rows.Add(IDUSUARIO, IDDEPARTAMENTO, SITUACAO, DESCDEPARTAMENTO, NOMEEMPRESA, CompositeKey);
            }

            public USUARIODEPARTAMENTORow FindByCompositeKey(string compositeKey) { return (USUARIODEPARTAMENTORow)Rows.Find(compositeKey); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new USUARIODEPARTAMENTORow(builder); }

            protected override Type GetRowType() { return typeof(USUARIODEPARTAMENTORow); }
        }

        public partial class USUARIODEPARTAMENTORow : DataRow
        {
            internal USUARIODEPARTAMENTORow(DataRowBuilder rb) : base(rb) { }

            public decimal IDUSUARIO { get { return this["IDUSUARIO"] as decimal? ?? 0; } set { this["IDUSUARIO"] = value; } }
            public decimal IDDEPARTAMENTO { get { return this["IDDEPARTAMENTO"] as decimal? ?? 0; } set { this["IDDEPARTAMENTO"] = value; } }
            public decimal SITUACAO { get { return this["SITUACAO"] as decimal? ?? 0; } set { this["SITUACAO"] = value; } }
            public string DESCDEPARTAMENTO { get { return this["DESCDEPARTAMENTO"] as string; } set { this["DESCDEPARTAMENTO"] = value; } }
            public string NOMEEMPRESA { get { return this["NOMEEMPRESA"] as string; } set { this["NOMEEMPRESA"] = value; } }
            public string CompositeKey { get { return this["CompositeKey"] as string; } set { this["CompositeKey"] = value; } }
        }

        public partial class USUARIOPERFILDataTable : TypedTableBase<USUARIOPERFILRow>
        {
            public USUARIOPERFILDataTable()
            {
                TableName = "USUARIOPERFIL";
                Columns.Add("IDUSUARIO", typeof(decimal));
                Columns.Add("IDPERFIL", typeof(decimal));
                Columns.Add("DESCRICAOPERFIL", typeof(string));
                Columns.Add("DESCRICAOMODULO", typeof(string));
                Columns.Add("CompositeKey", typeof(string));
                // The same rule as for departments applies: CompositeKey must be present and
                // unique per row. The two Add overloads differ only in taking a prepared row or
                // the five values in column order.
                PrimaryKey = new[] { Columns["CompositeKey"] };
            }

            public USUARIOPERFILRow NewUSUARIOPERFILRow() { return (USUARIOPERFILRow)NewRow(); }

            public void AddUSUARIOPERFILRow(USUARIOPERFILRow row) { Rows.Add(row); }

            public USUARIOPERFILRow AddUSUARIOPERFILRow(decimal IDUSUARIO, decimal IDPERFIL, string DESCRICAOPERFIL, string DESCRICAOMODULO, string CompositeKey)
            {
                return (USUARIOPERFILRow)Rows.Add(IDUSUARIO, IDPERFIL, DESCRICAOPERFIL, DESCRICAOMODULO, CompositeKey);
            }

            public USUARIOPERFILRow FindByCompositeKey(string compositeKey) { return (USUARIOPERFILRow)Rows.Find(compositeKey); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new USUARIOPERFILRow(builder); }

            protected override Type GetRowType() { return typeof(USUARIOPERFILRow); }
        }

        public partial class USUARIOPERFILRow : DataRow
        {
            internal USUARIOPERFILRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// IDUSUARIO and IDPERFIL read 0 when DBNull, so a row built without them cannot be
            /// told apart from one holding code 0.
            /// </summary>
            public decimal IDUSUARIO { get { return this["IDUSUARIO"] as decimal? ?? 0; } set { this["IDUSUARIO"] = value; } }
            public decimal IDPERFIL { get { return this["IDPERFIL"] as decimal? ?? 0; } set { this["IDPERFIL"] = value; } }
            public string DESCRICAOPERFIL { get { return this["DESCRICAOPERFIL"] as string; } set { this["DESCRICAOPERFIL"] = value; } }
            public string DESCRICAOMODULO { get { return this["DESCRICAOMODULO"] as string; } set { this["DESCRICAOMODULO"] = value; } }
            public string CompositeKey { get { return this["CompositeKey"] as string; } set { this["CompositeKey"] = value; } }
        }

        /// <summary>
        /// As empresas do usuário, pelos seus departamentos (não é tabela do banco).
        /// </summary>
        public partial class USUARIOEMPRESADataTable : TypedTableBase<USUARIOEMPRESARow>
        {
            public USUARIOEMPRESADataTable()
            {
                TableName = "USUARIOEMPRESA";
                // No primary key is set, so the same company may appear more than once and rows
                // cannot be located with Rows.Find. There are no typed properties either, so
                // columns are read by name.
                Columns.Add("IDEMPRESA", typeof(decimal));
                Columns.Add("IDUSUARIO", typeof(decimal));
                Columns.Add("APELIDO", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new USUARIOEMPRESARow(builder); }

            protected override Type GetRowType() { return typeof(USUARIOEMPRESARow); }
        }

        public partial class USUARIOEMPRESARow : DataRow
        {
            internal USUARIOEMPRESARow(DataRowBuilder rb) : base(rb) { }
        }

        public partial class ESCLOCALUSUARIODataTable : TypedTableBase<ESCLOCALUSUARIORow>
        {
            public ESCLOCALUSUARIODataTable()
            {
                TableName = "ESCLOCALUSUARIO";
                Columns.Add("IDLOCAL", typeof(decimal));
                Columns.Add("IDUSUARIO", typeof(decimal));
                // There is no key here either, so AddESCLOCALUSUARIORow accepts repeated pairs of
                // IDLOCAL and IDUSUARIO.
                Columns.Add("SITUACAO", typeof(decimal));
            }

            public ESCLOCALUSUARIORow AddESCLOCALUSUARIORow(decimal IDLOCAL, decimal IDUSUARIO, decimal SITUACAO)
            {
                // The arguments map to IDLOCAL, IDUSUARIO and SITUACAO by position, following the
                // column order above.
                return (ESCLOCALUSUARIORow)Rows.Add(IDLOCAL, IDUSUARIO, SITUACAO);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ESCLOCALUSUARIORow(builder); }

            protected override Type GetRowType() { return typeof(ESCLOCALUSUARIORow); }
        }

        public partial class ESCLOCALUSUARIORow : DataRow
        {
            internal ESCLOCALUSUARIORow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
