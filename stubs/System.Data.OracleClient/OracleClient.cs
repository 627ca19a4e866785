// Stand-in for System.Data.OracleClient (Oracle's ADO.NET client): the members the project calls,
// handing the SQL to PostgreSQL through Npgsql (see OracleCompat.cs).
using System.Collections.Generic;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.OracleClient
{
    /// <summary>
    /// Four of System.Data.OracleClient's many OracleType values.
    /// </summary>
    public enum OracleType { VarChar, DateTime, Number, Float }

    public sealed class OracleConnection : IDisposable
    {
        internal readonly NpgsqlConnection Conexao;

        public OracleConnection(string connectionString)
        {
            Conexao = new NpgsqlConnection(OracleCompat.ConnectionString(connectionString));
        }

        public ConnectionState State { get { return Conexao.State; } }
        public void Open() { Conexao.Open(); }
        public void Close() { Conexao.Close(); }
        public void Dispose() { Conexao.Dispose(); }
        public OracleTransaction BeginTransaction() { return new OracleTransaction(Conexao.BeginTransaction()); }
    }

    public sealed class OracleTransaction
    {
        internal readonly NpgsqlTransaction Transacao;
        internal OracleTransaction(NpgsqlTransaction transacao) { Transacao = transacao; }
        public void Commit() { Transacao.Commit(); }
        public void Rollback() { Transacao.Rollback(); }
    }

    public sealed class OracleParameter
    {
        internal OracleType? Tipo;
        internal string ParameterName;
        public object Value { get; set; }
        public string SourceColumn { get; set; }
    }

    public sealed class OracleParameterCollection
    {
        internal readonly List<OracleParameter> Lista = new List<OracleParameter>();

        public OracleParameter Add(string parameterName, OracleType oracleType)
        {
            OracleParameter p = new OracleParameter { ParameterName = parameterName, Tipo = oracleType };
            Lista.Add(p);
            return p;
        }

        public OracleParameter AddWithValue(string parameterName, object value)
        {
            OracleParameter p = new OracleParameter { ParameterName = parameterName, Value = value };
            Lista.Add(p);
            return p;
        }

        public OracleParameter this[string parameterName]
        {
            get
            {
                return Lista.Find(p => string.Equals(p.ParameterName.TrimStart(':'), parameterName.TrimStart(':'), StringComparison.OrdinalIgnoreCase))
                    ?? throw new IndexOutOfRangeException(parameterName);
            }
        }
    }

    public sealed class OracleCommand
    {
        public OracleCommand() { }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public int CommandTimeout { get; set; } = 30;
        public OracleConnection Connection { get; set; }
        public OracleTransaction Transaction { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        public int ExecuteNonQuery() { using (NpgsqlCommand c = Npgsql()) return c.ExecuteNonQuery(); }
        public object ExecuteScalar() { using (NpgsqlCommand c = Npgsql()) return c.ExecuteScalar(); }

        internal NpgsqlCommand Npgsql()
        {
            int marcadores;
            NpgsqlCommand c = new NpgsqlCommand(OracleCompat.Sql(CommandText, false, out marcadores), Connection.Conexao, Transaction?.Transacao);
            c.CommandType = CommandType;
            c.CommandTimeout = CommandTimeout;
            foreach (OracleParameter p in Parameters.Lista)
                c.Parameters.Add(OracleCompat.Parametro(p.ParameterName, Tipo(p.Tipo), p.Value));
            return c;
        }

        private static NpgsqlDbType? Tipo(OracleType? tipo)
        {
            switch (tipo)
            {
                case OracleType.VarChar: return NpgsqlDbType.Varchar;
                case OracleType.DateTime: return NpgsqlDbType.Timestamp;
                case OracleType.Number:
                case OracleType.Float: return NpgsqlDbType.Numeric;
                default: return null;
            }
        }
    }

    public sealed class OracleDataAdapter : IDisposable
    {
        public OracleDataAdapter() { }
        public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }

        public OracleCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            using (NpgsqlCommand c = SelectCommand.Npgsql())
            using (NpgsqlDataAdapter a = new NpgsqlDataAdapter(c))
                return a.Fill(dataTable);
        }

        public void Dispose() { }
    }
}
