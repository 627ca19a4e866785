using System;
using System.Collections.Generic;
using System.Data;
using Utils.Classes;
using Utils.Struct;
using Xunit;

namespace Utils.Tests
{
    public class SegurancaTests
    {
        static DataTable Direitos(params int[] direitos)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Direito", typeof(int));
            foreach (int d in direitos) dt.Rows.Add(d);
            return dt;
        }

        static DataTable Permissoes()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("TIPOOBJ", typeof(int));
            dt.Columns.Add("NOMEOBJ");
            dt.Columns.Add("URL");
            dt.Columns.Add("SIGLAMODULO");
            dt.Rows.Add(0, "Cadastro", "CadastroCliente.aspx", "PU");
            dt.Rows.Add(3, "Aprovar", null, "PU");
            dt.Rows.Add(3, "Estornar", "CadastroCliente.aspx", "PU");
            return dt;
        }

        [Fact]
        public void GetRightProcuraODireitoNaTabela()
        {
            Assert.True(Seguranca.GetRight(20, Direitos(10, 20)));
            Assert.False(Seguranca.GetRight(30, Direitos(10, 20)));
        }

        [Fact]
        public void LoadRightsGravaOsCincoDireitosDaPagina()
        {
            Base pagina = new Base();
            pagina.LoadRights(10, 20, 30, 40, 50, Direitos(10, 40));
            Assert.True(pagina.PermiteIncluir);
            Assert.False(pagina.PermiteAlterar);
            Assert.False(pagina.PermiteExcluir);
            Assert.True(pagina.PermiteVisualizar);
            Assert.False(pagina.PermiteLog);
        }

        [Fact]
        public void SemDireitosFicaNaPaginaQuandoNaoMandaSair()
        {
            Base pagina = new Base();
            pagina.LoadRights(10, 20, 30, 40, 50, Direitos(99), false);
            Assert.False(pagina.PermiteIncluir || pagina.PermiteAlterar || pagina.PermiteExcluir || pagina.PermiteVisualizar || pagina.PermiteLog);
        }

        [Fact]
        public void DireitoNaoCarregadoNaoPodeSerLido()
        {
            Base pagina = new Base();
            Assert.Throws<NullReferenceException>(() => pagina.PermiteExcluir);
            pagina.PermiteExcluir = true;
            Assert.True(pagina.PermiteExcluir);
        }

        [Fact]
        public void AcessoPorUrlEModulo()
        {
            Assert.True(Seguranca.ValidaAcessoUrl("/Cadastro/CadastroCliente.aspx", Permissoes()));
            Assert.False(Seguranca.ValidaAcessoUrl("/Cadastro/cadastrocliente.aspx", Permissoes()));
            Assert.False(Seguranca.ValidaAcessoUrl(null, Permissoes()));
            Assert.True(Seguranca.ValidaAcessoModulo("PU", Permissoes()));
            Assert.False(Seguranca.ValidaAcessoModulo("P'U", Permissoes()));
            Assert.False(Seguranca.ValidaAcessoModulo("PU", null));
        }

        [Fact]
        public void OperacaoRestritaSemUrlSoValeSemPagina()
        {
            Assert.True(Seguranca.ControlaOperacaoRestrita(null, "Aprovar", "", Permissoes()));
            Assert.False(Seguranca.ControlaOperacaoRestrita(null, "Estornar", null, Permissoes()));
            Assert.False(Seguranca.ControlaOperacaoRestrita(null, "Cadastro", "", Permissoes()));
        }

        [Fact]
        public void BotaoDeAcaoEspecifica()
        {
            var botoes = new List<BotaoAcao> { new BotaoAcao { nomeBotao = "btnAprovar" } };
            Assert.True(Seguranca.HabilitaBotaoAcaoEspecifica(botoes, "btnAprovar"));
            Assert.False(Seguranca.HabilitaBotaoAcaoEspecifica(botoes, "btnEstornar"));
            Assert.False(Seguranca.HabilitaBotaoAcaoEspecifica(null, "btnAprovar"));
        }
    }
}
