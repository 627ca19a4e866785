/*
 * Test-side database access: the DB_* settings, the Oracle-style and OleDb connection strings
 * built from them, a one-off scalar query and a sorted id list.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;

// The database started by scripts/db.sh, for the test projects that compile this file in; settings
// come from the environment or scripts/settings.env.
static class Banco
{
    /// <summary>
    /// The environment wins; otherwise scripts/settings.env is sought in the base directory and
    /// then each parent, and the first line starting with the key and '=' gives the trimmed rest,
    /// e.g. DB_NAME=ca gives "ca". Null if the key is found nowhere.
    /// </summary>
    public static string Valor(string chave)
    {
        string valor = Environment.GetEnvironmentVariable(chave);
        for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); valor == null && d != null; d = d.Parent)
        {
            string arquivo = Path.Combine(d.FullName, "scripts", "settings.env");
            if (File.Exists(arquivo))
                valor = File.ReadAllLines(arquivo).Where(l => l.StartsWith(chave + "=")).Select(l => l.Substring(chave.Length + 1).Trim()).FirstOrDefault();
        }
        return valor;
    }

    public static string Oracle
    {
        get { return "Data Source=" + Valor("DB_HOST") + ":" + Valor("DB_PORT") + "/" + Valor("DB_NAME") + ";User Id=" + Valor("DB_USER") + ";Password=" + Valor("DB_PASSWORD") + ";"; }
    }

    public static string OleDb { get { return "Provider=OraOLEDB.Oracle.1;" + Oracle; } }

    public static object Executar(string sql)
    {
        using (OracleConnection cn = new OracleConnection(Oracle))
        {
            cn.Open();
            return new OracleCommand(sql, cn).ExecuteScalar();
        }
    }

    /// <summary>
    /// Sorted, so tables can be compared whatever their row order.
    /// </summary>
    public static decimal[] Ids(DataTable dt, string coluna)
    {
        return dt.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r[coluna])).OrderBy(i => i).ToArray();
    }
}
