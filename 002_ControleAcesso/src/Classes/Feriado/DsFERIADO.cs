/*
 * Defines the typed holiday table, one row per date with its description, sphere, municipality,
 * fixed flag and situation. It has no primary key and no typed column properties, so rows are read
 * by column name and the same date may appear more than once.
 */
using System;
using System.Data;

namespace ControleAcesso.Classes.Feriado
{
    /// <summary>
    /// DataSet tipado dos feriados.
    /// </summary>
    public partial class DsFERIADO : DataSet
    {
        public partial class FERIADODataTable : TypedTableBase<FERIADORow>
        {
            /// <summary>
            /// ESFERA, FIXO and SITUACAO are stored as decimals, IDMUNICIPIO as a decimal id.
            /// </summary>
            public FERIADODataTable()
            {
                TableName = "FERIADO";
                Columns.Add("DATA", typeof(DateTime));
                Columns.Add("DESCRICAO", typeof(string));
                Columns.Add("ESFERA", typeof(decimal));
                Columns.Add("IDMUNICIPIO", typeof(decimal));
                Columns.Add("FIXO", typeof(decimal));
                Columns.Add("SITUACAO", typeof(decimal));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FERIADORow(builder); }

            protected override Type GetRowType() { return typeof(FERIADORow); }
        }

        public partial class FERIADORow : DataRow
        {
            internal FERIADORow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
