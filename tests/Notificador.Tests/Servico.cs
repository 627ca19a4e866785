/*
 * Starts a private copy of the built Notificador under mono-service and stops it. The copy gets
 * its own temporary folder for the lock, event log and SMS outbox, a 1 s interval, and its own
 * error address. The constructor copies the binaries, rewrites the config, starts the daemon and
 * waits until the lock file holds a pid. Parar sends SIGTERM to that pid and waits for the lock to
 * go. The static helpers read settings, the mail sink's log and the database shared with the
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Npgsql;
using Xunit;

namespace Notificador.Tests
{
    // A copy of the built service run by mono-service as scripts/notificador.sh runs it, in its own folder
    // (lock, event log, SMS outbox), with a 1 s interval and its own error recipient; the database of
    // scripts/db.sh and the mail sink of scripts/mail.sh (.run/mail.log).
    public class Servico : IDisposable
    {
        /// <summary>
        /// The first folder, walking up from the test binaries, that holds scripts/settings.env.
        /// First throws when none does.
        /// </summary>
        public static readonly string Raiz = Raizes().First(d => File.Exists(Path.Combine(d, "scripts", "settings.env")));
        /// <summary>
        /// Each instance gets its own folder and error address, so two copies never share a lock,
        /// an event log or mail.
        /// </summary>
        public readonly string Pasta = Path.Combine(Path.GetTempPath(), "notificador-" + Guid.NewGuid().ToString("N"));
        public readonly string ErroPara = "erro-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@teste.local";
        string Trava { get { return Path.Combine(Pasta, "notificador.lock"); } }

        static IEnumerable<string> Raizes()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                yield return d.FullName;
        }

        public static string Valor(string chave)
        {
            // An environment variable takes precedence. Otherwise the first "KEY=" line of
            // settings.env is used, trimmed. First throws when the key is missing.
            return Environment.GetEnvironmentVariable(chave) ?? File.ReadAllLines(Path.Combine(Raiz, "scripts", "settings.env"))
                .Where(l => l.StartsWith(chave + "=")).Select(l => l.Substring(chave.Length + 1).Trim()).First();
        }

        public static string Oracle(string porta)
        {
            // Builds the service's connection string from the same settings, with the port passed
            // in.
            return "Data Source=" + Valor("DB_HOST") + ":" + porta + "/" + Valor("DB_NAME") + ";User Id=" + Valor("DB_USER") + ";Password=" + Valor("DB_PASSWORD") + ";";
        }

        public Servico(string conexao = null)
        {
            // bin/<Configuration>/net48 of this project -> the same of the service.
            DirectoryInfo bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
            // For example, the test's bin/Debug/net48 maps to the service's bin/Debug/net48.
            string origem = Path.Combine(Raiz, "003_Notificador", "src", "bin", bin.Parent.Name, bin.Name);
            Directory.CreateDirectory(Pasta);
            // An outbox left in the build folder is not copied, so Sms() sees only this copy's
            // lines.
            foreach (string arquivo in Directory.GetFiles(origem).Where(a => Path.GetFileName(a) != "sms-outbox.txt"))
                File.Copy(arquivo, Path.Combine(Pasta, Path.GetFileName(arquivo)));

            string config = Path.Combine(Pasta, "Notificador.exe.config");
            XDocument xml = XDocument.Load(config);
            Dictionary<string, string> valores = new Dictionary<string, string> {
                { "intervaloExecucao", "1000" }, { "emailDestinatarioErro", ErroPara }, { "emailSMTP", Valor("MAIL_HOST") }, { "emailPort", Valor("MAIL_PORT") } };
            // Only the four keys listed here are rewritten. All other settings keep their built
            // values, and the interval is 1000 ms.
            foreach (XElement add in xml.Root.Element("appSettings").Elements("add").Where(a => valores.ContainsKey((string)a.Attribute("key"))))
                add.SetAttributeValue("value", valores[(string)add.Attribute("key")]);
            // A null conexao uses the usual DB_PORT. FalhaTests passes an unused port instead.
            xml.Root.Element("connectionStrings").Element("add").SetAttributeValue("connectionString", conexao ?? Oracle(Valor("DB_PORT")));
            xml.Save(config);

            // The -l option puts the lock file, which will hold the daemon's pid, in this copy's
            // folder.
            ProcessStartInfo psi = new ProcessStartInfo("mono-service", "-l:" + Trava + " Notificador.exe") { UseShellExecute = false, WorkingDirectory = Pasta };
            psi.EnvironmentVariables["LANG"] = "pt_BR.UTF-8";
            psi.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(Pasta, "eventlog");
            // mono-service returns once the daemon has started, so readiness is polled on the lock
            // file's content.
            Process.Start(psi).WaitForExit();
            Esperar(() => File.Exists(Trava) && File.ReadAllText(Trava).Trim().Length > 0, "o serviço não iniciou");
        }

        // As scripts/notificador.sh stop: SIGTERM to the pid in the lock; mono-service runs OnStop and removes the lock.
        public void Parar()
        {
            // When the lock is already gone, the call returns at once, so Dispose can follow an
            // earlier Parar.
            if (!File.Exists(Trava))
                return;
            Process.Start("kill", File.ReadAllText(Trava).Trim()).WaitForExit();
            Esperar(() => !File.Exists(Trava), "o serviço não parou");
        }

        public void Dispose()
        {
            Parar();
            Directory.Delete(Pasta, true);
        }

        public string[] Sms()
        {
            string arquivo = Path.Combine(Pasta, "sms-outbox.txt");
            // Empty when the service has written no SMS.
            return File.Exists(arquivo) ? File.ReadAllLines(arquivo) : new string[0];
        }

        // The decoded bodies of the mails the sink received for this address.
        public static List<string> Mails(string para)
        {
            string log = File.ReadAllText(Path.Combine(Raiz, ".run", "mail.log"));
            List<string> corpos = new List<string>();
            // Skip(1) drops the text before the first message marker.
            foreach (string mensagem in log.Split(new[] { "---------- MESSAGE FOLLOWS ----------" }, StringSplitOptions.None).Skip(1))
            {
                string[] partes = mensagem.Split(new[] { "------------ END MESSAGE ------------" }, StringSplitOptions.None)[0]
                    .Split(new[] { "\n\n" }, 2, StringSplitOptions.None);
                // Header lines are compared whole, so a longer address that contains this one does
                // not match.
                if (!partes[0].Split('\n').Contains("To: " + para))
                    continue;
                // Bodies sent with base64 transfer encoding are decoded as UTF-8. Other bodies are
                // returned as they are.
                corpos.Add(partes[0].Contains("Content-Transfer-Encoding: base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(partes[1])) : partes[1]);
            }
            return corpos;
        }

        public static void Esperar(Func<bool> condicao, string mensagem)
        {
            // Polls at most 150 times at 200 ms, about 30 s. The final check runs the condition
            // again so the assertion reports its last state.
            for (int i = 0; i < 150 && !condicao(); i++)
                Thread.Sleep(200);
            Assert.True(condicao(), mensagem);
        }

        // Parameterized SQL (@p0, @p1, ...) on the database of scripts/settings.env.
        public static object Sql(string sql, params object[] valores)
        {
            // Opens a new connection on every call from the same settings the service uses.
            string conexao = "Host=" + Valor("DB_HOST") + ";Port=" + Valor("DB_PORT") + ";Database=" + Valor("DB_NAME") + ";Username=" + Valor("DB_USER") + ";Password=" + Valor("DB_PASSWORD");
            using (NpgsqlConnection cn = new NpgsqlConnection(conexao))
            {
                cn.Open();
                NpgsqlCommand cmd = new NpgsqlCommand(sql, cn);
                for (int i = 0; i < valores.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, valores[i]);
                // Returns the first column of the first row, such as a RETURNING ID or a COUNT.
                return cmd.ExecuteScalar();
            }
        }
    }
}
