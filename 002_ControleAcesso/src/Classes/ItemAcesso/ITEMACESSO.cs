/*
 * Reads, lists and deletes access items, the entries of the permission tree. GetItemAcesso is the
 * core query: it turns nine optional filters into READ search fields over ITEMACESSO joined with
 * MODULO and fills a DsITEMACESSO table, and the list methods and Excluir build on it. Excluir
 * opens its own connection, stores the audit context on it, and deletes inside a transaction,
 * showing any failure in a page control instead of throwing. GetItemMenuByModulo uses the same
 * columns but fills the menu table and keeps only menu items and pages.
 */
using ControleAcesso.Classes.Auditoria;
using ControleAcesso.Classes.Menu;
using System;
using System.Configuration;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Classes;
using static ControleAcesso.Classes.DominioCA;

namespace ControleAcesso.Classes.ItemAcesso
{
    public class ITEMACESSO
    {
        /// <summary>
        /// Shared by GetItemAcesso and GetItemMenuByModulo, so both result tables need these column
        /// names; the module columns are renamed to SIGLAMODULO and DESCMODULO.
        /// </summary>
        private const string Campos = "IA.IDITEMACESSO, IA.DESCRICAO, IA.SEQUENCIA, IA.SITUACAO, IA.IDPERMISSAOPAI, IA.URL, IA.EXIBEMENU, IA.IDMODULO, " +
                                      "IA.TIPOOBJ, IA.NOMEOBJ, M.SIGLA AS SIGLAMODULO, M.DESCRICAO AS DESCMODULO";
        /// <summary>
        /// With the INNER JOIN, an item whose IDMODULO has no MODULO row is never returned.
        /// </summary>
        private const string Tabelas = "ITEMACESSO IA INNER JOIN MODULO M ON IA.IDMODULO = M.IDMODULO";

        /// <summary>
        /// Os itens de acesso com o seu módulo; um filtro nulo ou vazio não filtra, a descrição e a
        /// URL são o começo do texto.
        /// </summary>
        public DsITEMACESSO.ITEMACESSODataTable GetItemAcesso(string idItemAcesso, string descricao, string situacao, string idPermissaoPai,
            string url, string idModulo, string tipoObj, string nomeObj, string exibeMenu)
        {
            try
            {
                using (DsITEMACESSO.ITEMACESSODataTable retorno = new DsITEMACESSO.ITEMACESSODataTable())
                {
                    // The nine slots are filled by index 0 to 8 below.
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(9);
                    prmPesq.ListaCampos[0] = new READ.Campo("IA.IDITEMACESSO") { NomeParametro = "idItemAcesso", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idItemAcesso };
                    prmPesq.ListaCampos[1] = new READ.Campo("IA.DESCRICAO") { NomeParametro = "descricao", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.like, ValorPesquisa = descricao };
                    prmPesq.ListaCampos[2] = new READ.Campo("IA.SITUACAO") { NomeParametro = "situacao", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = situacao };
                    prmPesq.ListaCampos[3] = new READ.Campo("IA.IDPERMISSAOPAI") { NomeParametro = "idPermissaoPai", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idPermissaoPai };
                    prmPesq.ListaCampos[4] = new READ.Campo("IA.URL") { NomeParametro = "url", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.like, ValorPesquisa = url };
                    prmPesq.ListaCampos[5] = new READ.Campo("IA.IDMODULO") { NomeParametro = "idModulo", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idModulo };
                    prmPesq.ListaCampos[6] = new READ.Campo("IA.TIPOOBJ") { NomeParametro = "tipoObj", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = tipoObj };
                    // NOMEOBJ is matched by equality, whereas DESCRICAO and URL use like.
                    prmPesq.ListaCampos[7] = new READ.Campo("IA.NOMEOBJ") { NomeParametro = "nomeObj", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = nomeObj };
                    prmPesq.ListaCampos[8] = new READ.Campo("IA.EXIBEMENU") { NomeParametro = "exibeMenu", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = exibeMenu };

                    // Rows come grouped by module description, then by parent item, then by
                    // SEQUENCIA within each parent.
                    READ.Pesquisar(retorno, Tabelas, prmPesq, Campos, "M.DESCRICAO, IA.IDPERMISSAOPAI, IA.SEQUENCIA", null,
                        ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Exclui o item de acesso; um erro é mostrado no controle dado.
        /// </summary>
        public void Excluir(string idItemAcesso, string idEmpresaLogada, string idUsuarioLogado, Control controleMensagem, string siglaModulo,
            string userHostName, string url)
        {
            // The using block closes the connection on every path, which also ends the audit
            // settings stored on its session.
            using (OleDbConnection cnx = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
                OleDbTransaction tran = null;
                try
                {
                    // The row is read through a separate query before this connection opens; if no
                    // item has the id, [0] throws, the catch below shows the error, and nothing is
                    // deleted.
                    DsITEMACESSO.ITEMACESSORow item = GetItemAcesso(idItemAcesso, null, null, null, null, null, null, null, null)[0];

                    cnx.Open();
                    AUDITORIA audit = new AUDITORIA();
                    // The audit context is set on this same connection before the delete, so the
                    // deletion is recorded under Cadastrar_Item_Acesso; it is set before the
                    // transaction begins and, being session-wide, still applies inside it.
                    audit.SetarParametrosAuditoria(idEmpresaLogada, idUsuarioLogado, siglaModulo, userHostName, url, "s", cnx, (int)DomFuncionalidadeModuloCA.Cadastrar_Item_Acesso);

                    // Begun only after the lookup and audit settings, so tran stays null when
                    // those fail and the catch then skips the rollback.
                    tran = cnx.BeginTransaction();
                    // The row read above is deleted with AcoesPagina.Excluir inside tran, so the
                    // commit below is what makes the deletion final.
                    Utilitarios.Gravar(null, item, AcoesPagina.Excluir, cnx, tran);
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    if (tran != null)
                        tran.Rollback();
                    // The exception is not rethrown: the caller continues as if the call
                    // succeeded, and the only sign of failure is the alert in controleMensagem.
                    Utilitarios.Alerta(controleMensagem, Utilitarios.MensagemErro(ex));
                }
            }
        }

        /// <summary>
        /// Os itens de menu e as páginas do módulo, para a árvore de permissões.
        /// </summary>
        public DsMENU.CarregaMenuDataTable GetItemMenuByModulo(string idModulo)
        {
            try
            {
                using (DsMENU.CarregaMenuDataTable retorno = new DsMENU.CarregaMenuDataTable())
                {
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(1);
                    prmPesq.ListaCampos[0] = new READ.Campo("IA.IDMODULO") { NomeParametro = "idModulo", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idModulo };

                    // The extra condition keeps only menu items and pages, leaving out buttons and
                    // restricted operations; ordering by parent and then SEQUENCIA lists each
                    // parent's children in sequence.
                    READ.Pesquisar(retorno, Tabelas, prmPesq, Campos, "IA.IDPERMISSAOPAI, IA.SEQUENCIA",
                        "IA.TIPOOBJ IN (" + (int)DomTipoObjItemAcesso.Item_de_Menu + ", " + (int)DomTipoObjItemAcesso.Página + ")",
                        ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// The module's restricted operations as drop-down items; the two methods below do the same
        /// for buttons and menu items.
        /// </summary>
        public ListItem[] GetListaOperacaoRestritaByModulo(decimal idModulo)
        {
            return GetListaByModulo(idModulo, DomTipoObjItemAcesso.Operação_Restrita);
        }

        public ListItem[] GetListaBotoesByModulo(decimal idModulo)
        {
            return GetListaByModulo(idModulo, DomTipoObjItemAcesso.Botão);
        }

        public ListItem[] GetListaItemMenuByModulo(decimal idModulo)
        {
            return GetListaByModulo(idModulo, DomTipoObjItemAcesso.Item_de_Menu);
        }

        private ListItem[] GetListaByModulo(decimal idModulo, DomTipoObjItemAcesso tipoObj)
        {
            try
            {
                // Only the module and object type are filtered, with the enum sent as its integer
                // in text form; IDITEMACESSO and DESCRICAO of the result feed the list.
                return Utilitarios.MontaListaDropDown(GetItemAcesso(null, null, null, null, null, idModulo.ToString(), ((int)tipoObj).ToString(), null, null),
                    "IDITEMACESSO", "DESCRICAO");
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
    }
}
