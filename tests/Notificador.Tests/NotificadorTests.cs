/*
 * A class fixture seeds one notification with its own people, vendors and pending mail and SMS
 * rows. It then runs a copy of the service until none of those rows lacks DATAHORA, and stops it.
 * The tests only read what that single run left behind: the mail sink's log, the copy's SMS outbox
 * and the table state. FalhaTests starts a separate copy whose database connection points at an
 * unused port, and waits for the error mail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Notificador.Tests
{
    // One run of the service over this run's own rows: pending e-mails to a person, an active vendor, the
    // vendor's transfer and two vendors the vendor branches leave out (IDTIPOPESSOA 1; inactive from today),
    // one e-mail already sent, two pending SMS; then the stop.
    public class Envio : IDisposable
    {
        public readonly Servico Servico;
        /// <summary>
        /// Field initializers run before the constructor body, so this notification row exists
        /// before the rows that refer to it.
        /// </summary>
        public readonly decimal Notificacao = Novo("NOTIFICACAO", "IDNOTIFICACAO", "TIPO", 1);
        public readonly Dictionary<decimal, string[]> Pessoas = new Dictionary<decimal, string[]>();
        public readonly decimal[] Pendentes, Sms;
        public readonly decimal Enviado, EnviadoPara;

        static decimal Novo(string tabela, string id, string colunas, params object[] valores)
        {
            // The next ID is computed as MAX + 1 in the same statement, which gives 1 on an empty
            // table. The values are bound as @p0, @p1, … through Servico.Sql.
            return Convert.ToDecimal(Servico.Sql("INSERT INTO " + tabela + " (" + id + ", " + colunas + ") SELECT COALESCE(MAX(" + id + "), 0) + 1, "
                + string.Join(", ", valores.Select((v, i) => "@p" + i)) + " FROM " + tabela + " RETURNING " + id, valores));
        }

        decimal Pessoa(string nome)
        {
            string marca = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The name, mail and mobile share one marker, e.g. "Vendedor 1a2b3c4d", a mail
            // starting "vendedor-1a2b3c4d" and "11991a2b3c4d". The assertions search for the mail
            // and the mobile.
            string[] pessoa = { nome + " " + marca, nome.ToLower() + "-" + marca + "@teste.local", "1199" + marca };
            decimal id = Novo("PESSOA", "IDPESSOA", "NOME, MAIL, CELULAR", pessoa);
            // Pessoas keeps each person's [name, mail, mobile] by ID so the tests can find what
            // was sent to them.
            Pessoas[id] = pessoa;
            return id;
        }

        static string Mensagem(string nome, decimal pessoa)
        {
            // The bracketed detail follows the text, and the mail test expects it right after the
            // bold part.
            return "Aviso " + nome + "[detalhe " + pessoa + "]";
        }

        public Envio()
        {
            decimal vendedor = Pessoa("Vendedor"), transferencia = Pessoa("Transferencia"), tipo1 = Pessoa("Tipo"), inativo = Pessoa("Inativo");
            // vendedor is type 3 and inactivated in 30 days, tipo1 has type 1, and inativo is
            // inactivated today. All three point to transferencia.
            Servico.Sql("INSERT INTO VENDEDOR (IDPESSOA, IDTIPOPESSOA, DATAINATIVACAO, IDTRANSFERENCIA) VALUES (@p0, 3, CURRENT_DATE + 30, @p1), (@p2, 1, CURRENT_DATE + 30, @p1), (@p3, 3, CURRENT_DATE, @p1)",
                vendedor, transferencia, tipo1, inativo);
            Pendentes = new[] { Pessoa("Pessoa"), vendedor, transferencia, tipo1, inativo };
            foreach (decimal p in Pendentes)
                Novo("NOTIFICACAOENVIOMAIL", "IDNOTIFICACAOENVIOMAIL", "IDNOTIFICACAO, IDPESSOA, MENSAGEM", Notificacao, p, Mensagem(Pessoas[p][0], p));
            EnviadoPara = Pessoa("Enviado");
            // This row already has DATAHORA, so the run must neither mail it nor change its time.
            Enviado = Novo("NOTIFICACAOENVIOMAIL", "IDNOTIFICACAOENVIOMAIL", "IDNOTIFICACAO, IDPESSOA, MENSAGEM, DATAHORA", Notificacao, EnviadoPara, "Enviado", new DateTime(2020, 1, 1));
            // Only the first two pending people, the plain person and the vendor, get SMS rows, so
            // Sms[i] pairs with Pendentes[i].
            Sms = Pendentes.Take(2).Select(p => Novo("NOTIFICACAOENVIOSMS", "IDNOTIFICACAOENVIOSMS", "IDNOTIFICACAO, IDPESSOA, MENSAGEM", Notificacao, p, "SMS " + Pessoas[p][0])).ToArray();
            Servico = new Servico();
            try
            {
                // Waits until no mail or SMS row of this notification lacks DATAHORA. The finally
                // block stops the service even when the wait fails.
                Servico.Esperar(() => NaoEnviados("NOTIFICACAOENVIOMAIL") + NaoEnviados("NOTIFICACAOENVIOSMS") == 0, "linhas não marcadas como enviadas");
            }
            finally
            {
                Servico.Parar();
            }
        }

        public long NaoEnviados(string tabela)
        {
            return Convert.ToInt64(Servico.Sql("SELECT COUNT(*) FROM " + tabela + " WHERE IDNOTIFICACAO = @p0 AND DATAHORA IS NULL", Notificacao));
        }

        public void Dispose()
        {
            // Servico.Dispose stops the service again and deletes its folder.
            Servico.Dispose();
        }
    }

    public class NotificadorTests : IClassFixture<Envio>
    {
        readonly Envio envio;

        public NotificadorTests(Envio envio)
        {
            this.envio = envio;
        }

        // Each pending row reaches its person once: the person branch takes every row whose person exists,
        // and UNION drops the vendor branches' repeats of it.
        [Fact]
        public void Emails_PendentesEnviadosUmaVezComOCorpoEMarcados()
        {
            foreach (decimal pessoa in envio.Pendentes)
            {
                string nome = envio.Pessoas[pessoa][0];
                List<string> corpos = Servico.Mails(envio.Pessoas[pessoa][1]);
                // Each pending person gets exactly one mail, never two.
                Assert.Single(corpos);
                Assert.Contains("> " + nome + ", </p>", corpos[0]);
                Assert.Contains("<strong>Aviso " + nome + "</strong></p>[detalhe " + pessoa + "]", corpos[0]);
            }
            Assert.Equal(0, envio.NaoEnviados("NOTIFICACAOENVIOMAIL"));
            // The person of the already-sent row receives nothing.
            Assert.Empty(Servico.Mails(envio.Pessoas[envio.EnviadoPara][1]));
            Assert.Equal(new DateTime(2020, 1, 1), Servico.Sql("SELECT DATAHORA FROM NOTIFICACAOENVIOMAIL WHERE IDNOTIFICACAOENVIOMAIL = @p0", envio.Enviado));
        }

        [Fact]
        public void Sms_PendentesVaoAoGatewayComIdNTFEMarcados()
        {
            string[] saida = envio.Servico.Sms();
            for (int i = 0; i < envio.Sms.Length; i++)
            {
                string[] pessoa = envio.Pessoas[envio.Pendentes[i]];
                // Each outbox line is "NTF" plus the SMS row ID, then "titulo", the mobile and the
                // text, separated by tabs.
                Assert.Single(saida, "NTF" + envio.Sms[i] + "\ttitulo\t" + pessoa[2] + "\tSMS " + pessoa[0]);
            }
            Assert.Equal(0, envio.NaoEnviados("NOTIFICACAOENVIOSMS"));
        }

        [Fact]
        public void Parada_MandaOAvisoAoDestinatarioDeErro()
        {
            // The stop in the fixture's constructor must have sent a notice to this copy's error
            // recipient.
            Assert.Contains(Servico.Mails(envio.Servico.ErroPara), c => c.Contains("<strong>Erro Original: </strong>O serviço Service1 foi parado."));
        }
    }

    public class FalhaTests
    {
        [Fact]
        public void ExecucaoQueFalha_MandaOErroAoDestinatarioDeErro()
        {
            // Binding to port 0 lets the system pick a free port, which is released at once. The
            // service's connection to that port then fails on its timer run.
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            string porta = ((IPEndPoint)livre.LocalEndpoint).Port.ToString();
            livre.Stop();
            using (Servico servico = new Servico(Servico.Oracle(porta)))
                Servico.Esperar(() => Servico.Mails(servico.ErroPara).Any(c => c.Contains("Ocorreu um erro no serviço Service1 no método: OnElapsedTime")), "nenhum e-mail de erro");
        }
    }
}
