// Stand-in for the Oracle server side of the client providers (OracleClient, OraOLEDB): maps an
// Oracle connection string to Npgsql's and rewrites only the Oracle SQL that PostgreSQL rejects.
// Compiled into both client stand-ins.
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

internal static class OracleCompat
{
    internal static string Valor(string connectionString, string chave)
    {
        DbConnectionStringBuilder cs = new DbConnectionStringBuilder { ConnectionString = connectionString };
        return cs.ContainsKey(chave) ? Convert.ToString(cs[chave]) : null;
    }

    // "Data Source=host:port/banco;User Id=u;Password=s" -> Npgsql's keywords.
    internal static string ConnectionString(string connectionString)
    {
        Match fonte = Regex.Match(Valor(connectionString, "Data Source") ?? "", @"^/*([^:/]+)(?::(\d+))?/(.+)$");
        if (!fonte.Success)
            throw new ArgumentException("Data Source deve ter a forma host:porta/banco");
        NpgsqlConnectionStringBuilder pg = new NpgsqlConnectionStringBuilder
        {
            Host = fonte.Groups[1].Value,
            Database = fonte.Groups[3].Value,
            Username = Valor(connectionString, "User Id"),
            Password = Valor(connectionString, "Password")
        };
        if (fonte.Groups[2].Success)
            pg.Port = int.Parse(fonte.Groups[2].Value);
        return pg.ConnectionString;
    }

    // SYSDATE, VARCHAR2(n) and "(subquery) WHERE ROWNUM <= n"; with posicional, each ? outside
    // quotes becomes @p1, @p2, ... (the parameters are then bound in order).
    internal static string Sql(string sql, bool posicional, out int marcadores)
    {
        marcadores = 0;
        if (posicional)
        {
            StringBuilder sb = new StringBuilder();
            char aspas = '\0';
            foreach (char c in sql)
            {
                if (aspas != '\0') { if (c == aspas) aspas = '\0'; }
                else if (c == '\'' || c == '"') aspas = c;
                else if (c == '?') { sb.Append("@p").Append(++marcadores); continue; }
                sb.Append(c);
            }
            sql = sb.ToString();
        }
        sql = Regex.Replace(sql, @"\bSYSDATE\b", "LOCALTIMESTAMP(0)", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\bVARCHAR2\s*\(", "VARCHAR(", RegexOptions.IgnoreCase);
        return Regex.Replace(sql, @"\)\s*WHERE\s+ROWNUM\s*<=\s*(\d+)", ") AS rownum_q LIMIT $1", RegexOptions.IgnoreCase);
    }

    // A parameter left without a value binds as a NULL of its declared type.
    internal static NpgsqlParameter Parametro(string nome, NpgsqlDbType? tipo, object valor)
    {
        NpgsqlParameter p = new NpgsqlParameter(nome.TrimStart(':', '@'), valor ?? DBNull.Value);
        if (tipo.HasValue)
            p.NpgsqlDbType = tipo.Value;
        return p;
    }
}
