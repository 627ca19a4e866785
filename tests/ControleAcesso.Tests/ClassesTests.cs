/*
 * Runs the data classes against the seeded database. Each test writes its own rows under names
 * made unique by Unico, so reruns and earlier data do not collide. It then reads them back through
 * the classes' queries and, where writes are audited, through AUDITORIA. Writes go through Gravar
 * or the classes' own save methods on OleDb connections, or on an Oracle-provider connection for
 * bookings, always inside a transaction that is committed before the reads. The static constructor
 * has to run before any class reads ConfigurationManager, and each instance sets the pt-BR culture
 * that the date strings rely on.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using ControleAcesso.Classes.Agendamento;
using ControleAcesso.Classes.Auditoria;
using ControleAcesso.Classes.Departamento;
using ControleAcesso.Classes.Empresa;
using ControleAcesso.Classes.Feriado;
using ControleAcesso.Classes.ItemAcesso;
using ControleAcesso.Classes.LogErro;
using ControleAcesso.Classes.Modulo;
using ControleAcesso.Classes.Parametro;
using ControleAcesso.Classes.Perfil;
using ControleAcesso.Classes.Usuario;
using Utils.Classes;
using Xunit;

namespace ControleAcesso.Tests
{
    // The data classes of src/Classes against the database (the seed: user admin 1, company 1,
    // department 1, module CA 1 with profile 1 holding its access items, unit 1, the 25/12 holiday).
    public class ClassesTests
    {
        const string Url = "http://localhost/ControleAcesso/Testes";

        // Outside a web host, Mono's System.Web, when it starts (HttpRuntime, HttpRequest), puts in
        // ConfigurationManager a configuration system that reads only the web configuration, not this
        // assembly's App.config: the classes would find no connection strings. Once it has started,
        // the test domain's configuration system is put back.
        static ClassesTests()
        {
            // Touching HttpRequest and HttpUtility is what starts System.Web here. The replacement
            // below has to come after it; otherwise System.Web would install its own configuration
            // system later and hide App.config again.
            HttpUtility.UrlEncode(new HttpRequest("", Url, "").Path);
            // ClientConfigurationSystem is internal, so it is created by reflection through its
            // non-public constructor and handed to ConfigurationManager's non-public
            // ChangeConfigurationSystem.
            Type cliente = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new[] { Activator.CreateInstance(cliente, true) });
        }

        public ClassesTests()
        {
            // This is set in the constructor because xUnit builds one instance per test. With
            // pt-BR, ToShortDateString gives dd/MM/yyyy, e.g. 04/03/2029, the form handed to
            // GetAgendamento below.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        }

        /// <summary>
        /// The prefix plus the first 8 hex digits of a new Guid in upper case, e.g. "usu" +
        /// "3F2A9C01", so each run writes names that no earlier run left in the database.
        /// </summary>
        static string Unico(string prefixo)
        {
            return prefixo + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }

        // Writes the row (Incluir) on a connection audited as user 1 of company 1, as the pages do.
        static string Gravar(DataRow linha, int funcionalidade)
        {
            using (OleDbConnection cnx = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
                cnx.Open();
                // The audit parameters go onto the connection before the transaction starts.
                // funcionalidade is the code the entry is audited under, the same code the tests
                // later pass to GetAuditoria.
                new AUDITORIA().SetarParametrosAuditoria("1", "1", "CA", "testes", Url, "s", cnx, funcionalidade);
                OleDbTransaction tran = cnx.BeginTransaction();
                // A null first argument with Incluir makes this an insert. The returned string is
                // the new row's key, which callers parse as a decimal id.
                string chave = Utilitarios.Gravar(null, linha, AcoesPagina.Incluir, cnx, tran);
                tran.Commit();
                return chave;
            }
        }

        [Fact]
        public void AutenticarUsuario_SenhaCerta_SenhaErrada_UsuarioInativo()
        {
            USUARIO usuario = new USUARIO();
            string inativo = Unico("inativo");
            // Written with plain SQL, past the classes. SITUACAO 0 marks the user inactive, and
            // SENHA holds the upper-case MD5 hex of the password text, which AutenticarUsuario has
            // to match.
            Banco.Executar("INSERT INTO USUARIO (IDUSUARIO, LOGIN, NOMECOMPLETO, SENHA, SITUACAO, ALTSENHAPRXLOGIN, TIPOACESSO) " +
                           "VALUES (nextval('SEQ_USUARIO'), '" + inativo + "', 'INATIVO', UPPER(MD5('senha1')), 0, 0, 1)");

            DsUSUARIO.USUARIODataTable certo = usuario.AutenticarUsuario("admin", "admin123");

            Assert.Equal(1m, certo[0].IDUSUARIO);
            Assert.Equal(1m, certo[0].SITUACAO);
            Assert.Empty(usuario.AutenticarUsuario("admin", "admin124").Rows);
            // An inactive user with the right password still comes back as a row, with SITUACAO 0,
            // while a wrong password gives no rows at all.
            Assert.Equal(0m, usuario.AutenticarUsuario(inativo, "senha1")[0].SITUACAO);
        }

        [Fact]
        public void EmpresasEItensDeAcessoDoUsuario()
        {
            USUARIO usuario = new USUARIO();

            var empresas = usuario.GetListaEmpresaByUsuario(1);
            var itens = usuario.GetItemAcessoByUsuario(1, "1");

            // The list opens with an empty-valued entry ahead of the companies.
            Assert.Equal("", empresas[0].Value);
            Assert.Contains(empresas, e => e.Value == "1" && e.Text == "EXEMPLO");
            Assert.Contains(itens, i => i.IDITEMACESSO == 7 && i.URL.EndsWith("ConsUsuario.aspx") && i["PERMITEINC"].ToString() == "1" && (string)i["SIGLAMODULO"] == "CA");
            // Access item 1 comes back for user 1 with a null IDPERMISSAOPAI.
            Assert.True(itens.Single(i => i.IDITEMACESSO == 1).IsIDPERMISSAOPAINull());
            // With "2" in place of "1", no access items come back.
            Assert.Empty(usuario.GetItemAcessoByUsuario(1, "2").Rows);
        }

        [Fact]
        public void SalvarUsuario_ComDepartamentoEPerfil_Auditado_DepoisAlteraASenha()
        {
            USUARIO usuario = new USUARIO();
            string login = Unico("usu");
            // Only the columns a new user needs are filled. SENHA gets a value that
            // AlteraSenhaUsuario replaces further down.
            DataRow linha = new DsUSUARIO.USUARIODataTable().NewRow();
            linha["LOGIN"] = login;
            linha["NOMECOMPLETO"] = "USUARIO DE TESTE";
            linha["SENHA"] = "X";
            linha["SITUACAO"] = 1;
            linha["ALTSENHAPRXLOGIN"] = 1;
            linha["TIPOACESSO"] = 1;
            DsUSUARIO.USUARIODEPARTAMENTODataTable departamentos = new DsUSUARIO.USUARIODEPARTAMENTODataTable();
            departamentos.AddUSUARIODEPARTAMENTORow(0, 1, 1, "Administração", "EXEMPLO", "01");
            DsUSUARIO.USUARIOPERFILDataTable perfis = new DsUSUARIO.USUARIOPERFILDataTable();
            perfis.AddUSUARIOPERFILRow(0, 1, "Administrador", "CONTROLE DE ACESSO", "01");
            // CadUsuario is opened with the action in its URL, which SalvarUsuario reads.
            HttpContext.Current = new HttpContext(new HttpRequest("", Url, "Acao=" + (int)AcoesPagina.Incluir), new HttpResponse(TextWriter.Null));
            decimal id;
            try
            {
                id = usuario.SalvarUsuario(linha, login, "1", "1", "CA", "testes", Url, null, departamentos, perfis, AcoesPagina.Incluir);
            }
            finally
            {
                // Cleared in finally so that no later test sees this request in
                // HttpContext.Current, even when the save throws.
                HttpContext.Current = null;
            }

            Assert.Equal(id, usuario.GetUsuario(null, login, null, null, null, null, null)[0].IDUSUARIO);
            Assert.Equal(1m, usuario.GetDepartamentoByUsuario(id)[0].IDDEPARTAMENTO);
            Assert.Equal("1", usuario.GetPerfilByUsuario(id).Rows[0]["IDPERFIL"].ToString());
            // Lists this user's audit entries for one functionality code as
            // TABELA:OPERACAO:NOMEUSUARIO, e.g. "USUARIO:I:Administrador" for the insert made as
            // user 1.
            Func<int, string> historico = funcionalidade => string.Join(",", new AUDITORIA().GetAuditoria(null, null, null, "CA", funcionalidade, null, null, null, null,
                id.ToString(), "", "", "", "", "", null).Select(a => a["TABELA"] + ":" + a["OPERACAO"] + ":" + a["NOMEUSUARIO"]));
            // Each table of the save is audited under its own code, with one insert each: 6 for
            // USUARIO, 9 for its departments and 8 for its profiles.
            Assert.Equal("USUARIO:I:Administrador", historico(6));
            Assert.Equal("USUARIODEPARTAMENTO:I:Administrador", historico(9));
            Assert.Equal("USUARIOPERFIL:I:Administrador", historico(8));

            // Sets the new user's password to 0A1B and ALTSENHAPRXLOGIN to 0, as the reads below
            // check.
            usuario.AlteraSenhaUsuario(id.ToString(), "0A1B", 0, "1", "1", "CA", "testes", Url);

            DsUSUARIO.USUARIORow alterado = usuario.GetUsuario(null, login, null, null, null, null, null)[0];
            Assert.Equal("0A1B", alterado.SENHA);
            Assert.Equal(0m, alterado.ALTSENHAPRXLOGIN);
            // StartsWith, not Equal: after the change the user has two USUARIO entries, and the
            // alteration's comes first in the joined list.
            Assert.StartsWith("USUARIO:A:", historico(6));
        }

        [Fact]
        public void PesquisaUsuariosEEmpresas_Feriados_HorariosDoDia_LogDeErro()
        {
            Assert.Contains(new USUARIO().GetUsuario("Admin", "adm", null, "1", "1", "1", "1"), u => u.IDUSUARIO == 1);
            // With the last filter at "0", admin is left out.
            Assert.Empty(new USUARIO().GetUsuario(null, "admin", null, null, null, null, "0").Rows);
            DsEMPRESA.EMPRESADataTable empresas = new EMPRESA().GetEmpresa("Empresa Ex", "11.222", 1, null);
            Assert.Equal("São Paulo", empresas.FindByIDEMPRESA(1)["NOMEMUNICIPIO"]);
            Assert.Empty(new EMPRESA().GetEmpresa(null, null, 0, 1).Rows);
            Assert.Equal("Natal", new FERIADO().GetFeriado(new DateTime(2026, 12, 25)).Rows[0]["DESCRICAO"]);

            // A Wednesday of March years ahead: its slots, one more place taken after a booking; Christmas has none.
            DateTime dia = new DateTime(DateTime.Today.Year + 3, 3, 1);
            // Moves forward to the first Wednesday of March. If March 1 is a Sunday, (3 - 0 + 7) %
            // 7 = 3 gives March 4; if it is a Thursday, (3 - 4 + 7) % 7 = 6 gives March 7.
            dia = dia.AddDays(((int)DayOfWeek.Wednesday - (int)dia.DayOfWeek + 7) % 7);
            AGENDAMENTO agendamento = new AGENDAMENTO();
            // The places taken in the 10:00 slot are read before and after the booking, so
            // bookings left by earlier runs cancel out of the comparison.
            Func<decimal> ocupados = () => agendamento.GetHorariosByUnidadeAndData(1, dia, false).Single(h => h.HORAMIN == "10:00").QTDEOCP;
            decimal antes = ocupados();
            // Only the columns a booking needs are filled. It is saved through AGENDAMENTO.Gravar
            // on an Oracle-provider connection, while the other writes here go through OleDb.
            DsAGENDAMENTO.AGDAGENDAMENTORow reserva = (DsAGENDAMENTO.AGDAGENDAMENTORow)new DsAGENDAMENTO.AGDAGENDAMENTODataTable().NewRow();
            reserva["IDUNIDADEATD"] = 1;
            reserva["DATAHORA"] = dia.AddHours(10);
            reserva["NOME"] = "TESTE";
            reserva["SITUACAO"] = 1;
            using (OracleConnection cnx = new OracleConnection(ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString))
            {
                cnx.Open();
                OracleTransaction tran = cnx.BeginTransaction();
                agendamento.Gravar(reserva, AcoesPagina.Incluir, cnx, tran);
                tran.Commit();
            }
            // Unit 1 offers 8 slots on that day. The booking adds a place taken, not a slot.
            Assert.Equal(8, agendamento.GetHorariosByUnidadeAndData(1, dia, false).Count());
            Assert.Equal(antes + 1, ocupados());
            // Searched with the same day as start and end, both in pt-BR short form, e.g.
            // 04/03/2029.
            Assert.Contains(agendamento.GetAgendamento("1", dia.ToShortDateString(), dia.ToShortDateString()),
                a => a["NOME"].Equals("TESTE") && a["UNIDADEATDDESC"].Equals("Unidade Centro") && a["SITUACAODESC"].Equals("AGENDADO"));
            DateTime natal = new DateTime(2031, 12, 25);
            // Guards the date: 25/12/2031 has to fall on a weekday for the empty result below to
            // point to the holiday.
            Assert.Equal(DayOfWeek.Thursday, natal.DayOfWeek);
            Assert.Empty(agendamento.GetHorariosByUnidadeAndData(1, natal, false).Rows);

            // The unique text is the key for finding the row just written. METODO and DETALHE come
            // back joined by '|' as one scalar.
            string erro = Unico("erro ");
            new LOGERRO().Inserir(DateTime.Now, 1, 1, "CA", 6, "testes", Url, "Teste", erro, "detalhe");
            Assert.Equal("Teste|detalhe", Banco.Executar("SELECT METODO || '|' || DETALHE FROM LOGERRO WHERE LOGERRO = '" + erro + "'"));
        }

        [Fact]
        public void SalvarPerfil_ComEmpresaEItensDeAcesso()
        {
            PERFIL perfil = new PERFIL();
            string descricao = Unico("Perfil ");
            DataRow linha = new DsPERFIL.PERFILDataTable().NewRow();
            linha["DESCRICAO"] = descricao;
            linha["IDMODULO"] = 1;
            linha["SITUACAO"] = 1;
            DsPERFIL.PERFILEMPRESADataTable empresas = new DsPERFIL.PERFILEMPRESADataTable();
            DsPERFIL.PERFILEMPRESARow empresa = empresas.NewPERFILEMPRESARow();
            empresa.IDPERFILEMPRESA = -1;
            empresa.IDPERFIL = -1;
            empresa.IDEMPRESA = 1;
            empresas.AddPERFILEMPRESARow(empresa);

            Assert.True(perfil.SalvarPerfil(linha, "1", "1", "CA", "testes", Url, null, empresas, AcoesPagina.Incluir));

            // Single also checks that the unique description matched exactly one profile.
            decimal id = perfil.GetPerfil("1", null, descricao, "1", "1").Single().IDPERFIL;
            Assert.Equal("EXEMPLO", perfil.GetEmpresasByPerfil(id.ToString()).Rows[0]["APELIDO"]);
            // Equals needs boxed decimals on both sides, hence -1m. An int -1 would never match a
            // decimal column value.
            Assert.Contains(perfil.GetTodosPerfisAtivos("1"), p => p["IDPERFIL"].Equals(id) && p["IDMODULO"].Equals(-1m));
            Assert.Contains(new ITEMACESSO().GetItemMenuByModulo("1"), i => i.IDITEMACESSO == 7);

            // CadPerfilItemAcesso: the items ticked in the tree, written as the table's changes.
            DsPERFIL.PERFILITEMACESSODataTable itens = new DsPERFIL.PERFILITEMACESSODataTable();
            DsPERFIL.PERFILITEMACESSORow item = itens.NewPERFILITEMACESSORow();
            item.IDPERFIL = id;
            item.IDITEMACESSO = 7;
            item.PERMITEVIS = item.PERMITEINC = item.PERMITEALT = 1;
            item.PERMITEEXC = 0;
            // The key is the profile id followed by the item id as text, e.g. profile 42 gives
            // "427". The read below finds the row by the same string.
            item.CompositeKey = id + "7";
            itens.AddPERFILITEMACESSORow(item);
            using (OleDbConnection cnx = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
                cnx.Open();
                OleDbTransaction tran = cnx.BeginTransaction();
                Utilitarios.Gravar(itens, cnx, tran);
                tran.Commit();
            }

            DsPERFIL.PERFILITEMACESSORow lido = perfil.GetItemAcessoByPerfilModulo(id, 1).FindByCompositeKey(id + "7");
            // TIPOOBJDESC is not set above. It comes from the read and describes item 7's object
            // type.
            Assert.Equal("PÁGINA", lido.TIPOOBJDESC);
            Assert.Equal(0m, lido.PERMITEEXC);
        }

        [Fact]
        public void GravarELerModuloDepartamentoEParametro()
        {
            DsMODULO.MODULORow modulo = new DsMODULO.MODULODataTable().NewMODULORow();
            string sigla = Unico("T");
            modulo["SIGLA"] = sigla;
            modulo["DESCRICAO"] = "Módulo " + sigla;
            modulo["SITUACAO"] = 1;
            // The module is audited under code 3. Its key comes back as text and is parsed so it
            // can be compared with IDMODULO.
            string idModulo = Gravar(modulo, 3);
            Assert.Equal(decimal.Parse(idModulo), new MODULO().GetModulo(null, sigla, null, 1)[0].IDMODULO);
            Assert.Contains(new MODULO().GetListaModulo(null, null), m => m.Value == idModulo && m.Text == "Módulo " + sigla);

            DsDEPARTAMENTO.DEPARTAMENTORow departamento = new DsDEPARTAMENTO.DEPARTAMENTODataTable().NewDEPARTAMENTORow();
            string descricao = Unico("Depto ");
            departamento["DESCRICAO"] = descricao;
            departamento["IDEMPRESA"] = 1;
            departamento["SITUACAO"] = 1;
            // Department writes are audited under code 2.
            string idDepartamento = Gravar(departamento, 2);
            DsDEPARTAMENTO.DEPARTAMENTODataTable departamentos = new DEPARTAMENTO().GetDepartamento(null, 1, descricao, 1);
            Assert.Equal("EXEMPLO", departamentos.FindByIDDEPARTAMENTO(decimal.Parse(idDepartamento))["NOMEEMPRESA"]);
            Assert.Equal(2, new DEPARTAMENTO().GetListaDepartamento(decimal.Parse(idDepartamento), null, null, null).Length);

            DsPARAMETRO.PARAMETRORow parametro = new DsPARAMETRO.PARAMETRODataTable().NewPARAMETRORow();
            string nome = Unico("PARAMETRO");
            parametro["IDPARAMETRO"] = -100;
            parametro["IDEMPRESA"] = 1;
            parametro["SIGLA"] = "CA";
            parametro["GRUPOPARAMETRO"] = "VTMANAGER";
            parametro["NOMEPARAMETRO"] = nome;
            parametro["VALORPARAMETRO"] = "valor";
            parametro["ANO"] = 2026;
            // The parameter also goes under code 3, which the audit query below filters by,
            // together with table PARAMETRO and operation I.
            Gravar(parametro, 3);
            Assert.Equal("valor", new PARAMETRO().GetValorParametro("1", "CA", null, null, nome, null));
            // An unknown name gives an empty string, not null.
            Assert.Equal("", new PARAMETRO().GetValorParametro("1", "CA", null, null, nome + "X", null));
            // Matched by the unique name inside DADOS, because earlier runs leave other PARAMETRO
            // inserts under the same code.
            Assert.Contains(new AUDITORIA().GetAuditoria(null, null, null, "CA", 3, "PARAMETRO", "I", null, null, null, null, null, null, null, null, null),
                a => ((string)a["DADOS"]).Contains(nome));
        }

        // Each domain lists its own functionalities, one item a code.
        [Fact]
        public void DominioDeFuncionalidadesDoModulo()
        {
            System.Web.UI.WebControls.ListItem[] itens = ControleAcesso.Classes.DominioCA.GetDominio(ControleAcesso.Classes.DominioCA.Dominios.DomFuncionalidadeModuloPOS);
            Assert.Equal("Cadastrar Regioes", itens[0].Text);
            Assert.Equal(itens.Length, itens.Select(i => i.Value).Distinct().Count());
            Assert.Contains(itens, i => i.Text == "Configurar Acao Movimento");
        }
    }
}
