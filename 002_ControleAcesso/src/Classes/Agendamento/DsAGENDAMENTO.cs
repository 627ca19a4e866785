/*
 * Holds the scheduling area's data as typed DataTables nested in one DataSet: service units, a
 * unit's weekly time slots, and appointments in a plain form and a query form. Each table builds
 * its columns in its constructor. Each table also overrides NewRowFromBuilder and GetRowType so
 * every row it creates is its own typed row class, which is what lets the indexer and Add casts
 * succeed. Row properties read a cell through "as", so a DBNull cell comes back as 0 or
 * default(DateTime) instead of throwing. The two appointment tables share one column-building
 * method, so their common columns keep the same names and types.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Agendamento
{
    /// <summary>
    /// DataSet tipado do agendamento: unidades de atendimento, seus horários e os agendamentos.
    /// </summary>
    public partial class DsAGENDAMENTO : DataSet
    {
        public partial class AGDUNIDADEATDDataTable : TypedTableBase<AGDUNIDADEATDRow>
        {
            /// <summary>
            /// No primary key is set, so rows may repeat and there is no lookup by IDUNIDADEATD.
            /// </summary>
            public AGDUNIDADEATDDataTable()
            {
                TableName = "AGDUNIDADEATD";
                Columns.Add("IDUNIDADEATD", typeof(decimal));
                Columns.Add("DESCRICAO", typeof(string));
                Columns.Add("IDMUNICIPIO", typeof(decimal));
                Columns.Add("ORDEM", typeof(decimal));
                Columns.Add("SITUACAO", typeof(decimal));
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder below makes every row of this table an
            /// AGDUNIDADEATDRow.
            /// </summary>
            public AGDUNIDADEATDRow this[int index] { get { return (AGDUNIDADEATDRow)Rows[index]; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AGDUNIDADEATDRow(builder); }

            protected override Type GetRowType() { return typeof(AGDUNIDADEATDRow); }
        }

        public partial class AGDUNIDADEATDRow : DataRow
        {
            internal AGDUNIDADEATDRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// A DBNull IDMUNICIPIO reads as 0, so 0 can mean either a missing municipality or a
            /// stored zero; this is the only column of the row with a typed property.
            /// </summary>
            public decimal IDMUNICIPIO { get { return this["IDMUNICIPIO"] as decimal? ?? 0; } set { this["IDMUNICIPIO"] = value; } }
        }

        /// <summary>
        /// Os horários de um dia da semana da unidade, com a hora em texto (HORAMIN) e os lugares
        /// ocupados (QTDEOCP).
        /// </summary>
        public partial class AGDAGENDADataTable : TypedTableBase<AGDAGENDARow>
        {
            /// <summary>
            /// IDUNIDADEATD and DIASEM tie a slot to its unit and weekday; HORARIO holds the slot
            /// time as a DateTime while HORAMIN holds it as text.
            /// </summary>
            public AGDAGENDADataTable()
            {
                TableName = "AGDAGENDA";
                Columns.Add("IDUNIDADEATD", typeof(decimal));
                Columns.Add("DIASEM", typeof(decimal));
                Columns.Add("HORARIO", typeof(DateTime));
                Columns.Add("HORAMIN", typeof(string));
                Columns.Add("QTDEATD", typeof(decimal));
                Columns.Add("QTDEOCP", typeof(decimal));
            }

            /// <summary>
            /// Values go to Rows.Add by position, so their order must follow the constructor's
            /// column order; changing one order without the other puts values in the wrong columns
            /// or fails the type conversion.
            /// </summary>
            public AGDAGENDARow AddAGDAGENDARow(decimal IDUNIDADEATD, decimal DIASEM, DateTime HORARIO, string HORAMIN, decimal QTDEATD, decimal QTDEOCP)
            {
                return (AGDAGENDARow)Rows.Add(IDUNIDADEATD, DIASEM, HORARIO, HORAMIN, QTDEATD, QTDEOCP);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AGDAGENDARow(builder); }

            protected override Type GetRowType() { return typeof(AGDAGENDARow); }
        }

        public partial class AGDAGENDARow : DataRow
        {
            internal AGDAGENDARow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Each getter maps DBNull to a fallback instead of throwing: 0 for the decimals,
            /// DateTime.MinValue for HORARIO and null for HORAMIN.
            /// </summary>
            public decimal IDUNIDADEATD { get { return this["IDUNIDADEATD"] as decimal? ?? 0; } set { this["IDUNIDADEATD"] = value; } }
            public decimal DIASEM { get { return this["DIASEM"] as decimal? ?? 0; } set { this["DIASEM"] = value; } }
            public DateTime HORARIO { get { return this["HORARIO"] as DateTime? ?? default(DateTime); } set { this["HORARIO"] = value; } }
            public string HORAMIN { get { return this["HORAMIN"] as string; } set { this["HORAMIN"] = value; } }
            public decimal QTDEATD { get { return this["QTDEATD"] as decimal? ?? 0; } set { this["QTDEATD"] = value; } }
            public decimal QTDEOCP { get { return this["QTDEOCP"] as decimal? ?? 0; } set { this["QTDEOCP"] = value; } }
        }

        public partial class AGDAGENDAMENTODataTable : TypedTableBase<AGDAGENDAMENTORow>
        {
            public AGDAGENDAMENTODataTable()
            {
                TableName = "AGDAGENDAMENTO";
                // The column list lives in Colunas so the query table below can reuse it with the
                // description columns added.
                Colunas(this, false);
            }

            /// <summary>
            /// As colunas do agendamento; com descricoes, também as descrições da unidade e da situação.
            /// </summary>
            internal static void Colunas(DataTable tabela, bool descricoes)
            {
                // The description columns are inserted right after the fields they describe, so
                // with descricoes the order differs from the plain table: UNIDADEATDDESC sits
                // third and SITUACAODESC follows SITUACAO.
                tabela.Columns.Add("IDAGENDAMENTO", typeof(decimal));
                tabela.Columns.Add("IDUNIDADEATD", typeof(decimal));
                if (descricoes)
                    tabela.Columns.Add("UNIDADEATDDESC", typeof(string));
                tabela.Columns.Add("DATAHORA", typeof(DateTime));
                // NOME, CPF, both phone numbers, EMAIL and IP are all kept as text.
                foreach (string coluna in new[] { "NOME", "CPF", "FONECEL", "FONEFIXO", "EMAIL", "IP" })
                    tabela.Columns.Add(coluna, typeof(string));
                tabela.Columns.Add("DATACAD", typeof(DateTime));
                tabela.Columns.Add("SITUACAO", typeof(decimal));
                if (descricoes)
                    tabela.Columns.Add("SITUACAODESC", typeof(string));
                tabela.Columns.Add("DATAINIATD", typeof(DateTime));
                tabela.Columns.Add("DATAFIMATD", typeof(DateTime));
                tabela.Columns.Add("IDUSUARIOATD", typeof(decimal));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AGDAGENDAMENTORow(builder); }

            protected override Type GetRowType() { return typeof(AGDAGENDAMENTORow); }
        }

        public partial class AGDAGENDAMENTORow : DataRow
        {
            internal AGDAGENDAMENTORow(DataRowBuilder rb) : base(rb) { }
        }

        /// <summary>
        /// Os agendamentos de uma consulta, com as descrições da unidade e da situação.
        /// </summary>
        public partial class AGDAGENDAMENTO_CONSULTADataTable : TypedTableBase<AGDAGENDAMENTO_CONSULTARow>
        {
            /// <summary>
            /// The table name differs from the plain appointment table, so both can live in one
            /// DataSet.
            /// </summary>
            public AGDAGENDAMENTO_CONSULTADataTable()
            {
                TableName = "AGDAGENDAMENTO_CONSULTA";
                // Passing true adds UNIDADEATDDESC and SITUACAODESC; every other column matches
                // AGDAGENDAMENTODataTable by name and type.
                AGDAGENDAMENTODataTable.Colunas(this, true);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AGDAGENDAMENTO_CONSULTARow(builder); }

            protected override Type GetRowType() { return typeof(AGDAGENDAMENTO_CONSULTARow); }
        }

        public partial class AGDAGENDAMENTO_CONSULTARow : DataRow
        {
            internal AGDAGENDAMENTO_CONSULTARow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
