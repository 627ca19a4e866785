using System;
using System.Linq;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ConsItemAcesso, through the running host.
    public class ItemAcessoTests
    {
        [Fact]
        public void PesquisaPorModuloETipoEExclui()
        {
            string descricao = "Botao " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string id = Convert.ToString(Banco.Executar("INSERT INTO ITEMACESSO (IDITEMACESSO, DESCRICAO, SEQUENCIA, SITUACAO, URL, EXIBEMENU, IDMODULO, TIPOOBJ, NOMEOBJ) " +
                "VALUES (nextval('SEQ_ITEMACESSO'), '" + descricao + "', 1, 1, '/ControleAcesso/WebForms/Teste.aspx', 0, 2, 2, 'btnTeste') RETURNING IDITEMACESSO"));
            Navegador n = new Navegador().Entrar().Abrir("WebForms/ItemAcesso/ConsItemAcesso.aspx");
            n.Preencher("ddlModulo", "2").Preencher("ddlTipoObj", "2").Clicar("btnPesquisar");
            Assert.Contains("<td>" + descricao + "</td>", n.Html);
            Assert.DoesNotContain("<td>/ControleAcesso/WebForms/Empresa/ConsEmpresa.aspx</td>", n.Html);

            n.Preencher("grdConsulta$f", "").Clicar("btnExcluir");
            Assert.Equal(new[] { "Selecione na lista o registro que deseja excluir!" }, n.Alertas);
            n.Preencher("grdConsulta$f", id).Clicar("btnExcluir");
            Assert.Equal(0L, Convert.ToInt64(Banco.Executar("SELECT COUNT(*) FROM ITEMACESSO WHERE IDITEMACESSO = " + id)));
            Assert.DoesNotContain("<td>" + descricao + "</td>", n.Html);
        }
    }
}
