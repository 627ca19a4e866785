// Stand-in for System.Data.OleDb with the OraOLEDB provider: the members the project calls, in the
// global namespace so that they take precedence over System.Data's in files importing
// System.Data.OleDb; the SQL goes to PostgreSQL through Npgsql (see OracleCompat.cs).
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using NpgsqlTypes;

/// <summary>
/// Five of System.Data.OleDb's many OleDbType values.
/// </summary>
public enum OleDbType { VarChar, Date, Integer, Currency, Decimal }

public sealed class OleDbConnection : IDisposable
{
    internal readonly NpgsqlConnection Conexao;

    public OleDbConnection(string connectionString)
    {
        Provider = OracleCompat.Valor(connectionString, "Provider");
        Conexao = new NpgsqlConnection(OracleCompat.ConnectionString(connectionString));
    }

    public string Provider { get; private set; }
    public ConnectionState State { get { return Conexao.State; } }
    public void Open() { Conexao.Open(); }
    public void Close() { Conexao.Close(); }
    public void Dispose() { Conexao.Dispose(); }
    public OleDbTransaction BeginTransaction() { return new OleDbTransaction(Conexao.BeginTransaction()); }
}

public sealed class OleDbTransaction
{
    internal readonly NpgsqlTransaction Transacao;
    internal OleDbTransaction(NpgsqlTransaction transacao) { Transacao = transacao; }
    public void Commit() { Transacao.Commit(); }
    public void Rollback() { Transacao.Rollback(); }
}

public sealed class OleDbParameter
{
    internal OleDbType? Tipo;
    internal string ParameterName;
    public object Value { get; set; }
    public string SourceColumn { get; set; }
}

public sealed class OleDbParameterCollection
{
    internal readonly List<OleDbParameter> Lista = new List<OleDbParameter>();

    public OleDbParameter Add(string parameterName, OleDbType oleDbType)
    {
        OleDbParameter p = new OleDbParameter { ParameterName = parameterName, Tipo = oleDbType };
        Lista.Add(p);
        return p;
    }

    /// <summary>
    /// size is ignored here, unlike System.Data.OleDb, which stores it as the parameter's Size.
    /// </summary>
    public OleDbParameter Add(string parameterName, OleDbType oleDbType, int size)
    {
        return Add(parameterName, oleDbType);
    }

    public OleDbParameter AddWithValue(string parameterName, object value)
    {
        OleDbParameter p = new OleDbParameter { ParameterName = parameterName, Value = value };
        Lista.Add(p);
        return p;
    }

    public OleDbParameter this[string parameterName]
    {
        get
        {
            return Lista.Find(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase))
                ?? throw new IndexOutOfRangeException(parameterName);
        }
    }
}

public sealed class OleDbCommand
{
    public string CommandText { get; set; }
    public CommandType CommandType { get; set; } = CommandType.Text;
    public int CommandTimeout { get; set; } = 30;
    public OleDbConnection Connection { get; set; }
    public OleDbTransaction Transaction { get; set; }
    public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

    public int ExecuteNonQuery() { using (NpgsqlCommand c = Npgsql()) return c.ExecuteNonQuery(); }
    public object ExecuteScalar() { using (NpgsqlCommand c = Npgsql()) return c.ExecuteScalar(); }

    // OLE DB binds ? markers by position: the n-th parameter goes to the n-th marker.
    internal NpgsqlCommand Npgsql()
    {
        int marcadores;
        NpgsqlCommand c = new NpgsqlCommand(OracleCompat.Sql(CommandText, true, out marcadores), Connection.Conexao, Transaction?.Transacao);
        c.CommandType = CommandType;
        c.CommandTimeout = CommandTimeout;
        for (int i = 0; i < Parameters.Lista.Count && (marcadores == 0 || i < marcadores); i++)
        {
            OleDbParameter p = Parameters.Lista[i];
            c.Parameters.Add(OracleCompat.Parametro(marcadores == 0 ? p.ParameterName : "p" + (i + 1), Tipo(p.Tipo), p.Value));
        }
        return c;
    }

    private static NpgsqlDbType? Tipo(OleDbType? tipo)
    {
        switch (tipo)
        {
            case OleDbType.VarChar: return NpgsqlDbType.Varchar;
            case OleDbType.Date: return NpgsqlDbType.Timestamp;
            case OleDbType.Integer: return NpgsqlDbType.Integer;
            case OleDbType.Currency:
            case OleDbType.Decimal: return NpgsqlDbType.Numeric;
            default: return null;
        }
    }
}

public sealed class OleDbDataAdapter : IDisposable
{
    public OleDbCommand SelectCommand { get; set; }

    public int Fill(DataTable dataTable)
    {
        using (NpgsqlCommand c = SelectCommand.Npgsql())
        using (NpgsqlDataAdapter a = new NpgsqlDataAdapter(c))
            return a.Fill(dataTable);
    }

    public void Dispose() { }
}
