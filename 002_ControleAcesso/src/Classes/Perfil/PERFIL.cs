/*
 * Reads and saves access profiles and builds the data behind profile screens. Lookups build READ
 * search fields and call READ.Pesquisar with joins, column lists and orderings.
 * GetTodosPerfisAtivos runs its own OleDb query instead, because it merges modules and profiles
 * into one result. SalvarPerfil writes a profile and its company links on one connection inside
 * one transaction, after setting up auditing. Every method rethrows a failure as a plain Exception
 * that carries only the message.
 */
using ControleAcesso.Classes.Auditoria;
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Classes;
using static ControleAcesso.Classes.DominioCA;

namespace ControleAcesso.Classes.Perfil
{
    public class PERFIL
    {
        /// <summary>
        /// Os perfis, pela descrição; um filtro nulo ou vazio não filtra, a descrição é o começo do texto.
        /// </summary>
        public DsPERFIL.PERFILDataTable GetPerfil(string idEmpresa, string idPerfil, string descricao, string idModulo, string situacao)
        {
            try
            {
                using (DsPERFIL.PERFILDataTable retorno = new DsPERFIL.PERFILDataTable())
                {
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(5);
                    prmPesq.ListaCampos[0] = new READ.Campo("PE.IDEMPRESA") { NomeParametro = "idEmpresa", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idEmpresa };
                    prmPesq.ListaCampos[1] = new READ.Campo("P.IDPERFIL") { NomeParametro = "idPerfil", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idPerfil };
                    prmPesq.ListaCampos[2] = new READ.Campo("P.DESCRICAO") { NomeParametro = "descricao", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.like, ValorPesquisa = descricao };
                    prmPesq.ListaCampos[3] = new READ.Campo("P.IDMODULO") { NomeParametro = "idModulo", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idModulo };
                    prmPesq.ListaCampos[4] = new READ.Campo("P.SITUACAO") { NomeParametro = "situacao", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = situacao };

                    // DISTINCT over PERFIL and MODULO columns only yields one row per profile,
                    // even when the profile is linked to several companies through the left join.
                    // The inner join to MODULO drops profiles whose module row is absent. The
                    // module description comes back as DESCMODULO, the column name the table
                    // declares.
                    READ.Pesquisar(retorno, "PERFIL P INNER JOIN MODULO M ON P.IDMODULO = M.IDMODULO LEFT JOIN PERFILEMPRESA PE ON P.IDPERFIL = PE.IDPERFIL", prmPesq,
                        "DISTINCT P.IDPERFIL, P.DESCRICAO, P.IDMODULO, P.SITUACAO, M.DESCRICAO AS DESCMODULO",
                        "P.DESCRICAO", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        public ListItem[] GetListaPerfil(string idEmpresa, string idPerfil, string descricao, string idModulo, string situacao)
        {
            try
            {
                return Utilitarios.MontaListaDropDown(GetPerfil(idEmpresa, idPerfil, descricao, idModulo, situacao), "IDPERFIL", "DESCRICAO");
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        public DsPERFIL.PERFILEMPRESADataTable GetEmpresasByPerfil(string idPerfil)
        {
            try
            {
                using (DsPERFIL.PERFILEMPRESADataTable retorno = new DsPERFIL.PERFILEMPRESADataTable())
                {
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(1);
                    prmPesq.ListaCampos[0] = new READ.Campo("PE.IDPERFIL") { NomeParametro = "idPerfil", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idPerfil };

                    // The inner join to EMPRESA supplies APELIDO and CNPJ and leaves out links
                    // whose company row is absent. Results come ordered by APELIDO.
                    READ.Pesquisar(retorno, "PERFILEMPRESA PE INNER JOIN EMPRESA E ON PE.IDEMPRESA = E.IDEMPRESA", prmPesq,
                        "PE.IDPERFILEMPRESA, PE.IDPERFIL, PE.IDEMPRESA, E.APELIDO, E.CNPJ",
                        "E.APELIDO", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Grava o perfil e suas empresas numa transação; as empresas incluídas antes de o perfil ter
        /// código (IDPERFIL menor ou igual a zero) recebem o código gravado.
        /// </summary>
        public bool SalvarPerfil(DataRow dr, string idEmpresaLogada, string idUsuarioLogado, string siglaModulo, string userHostName, string url,
            Control pagina, DsPERFIL.PERFILEMPRESADataTable perfilEmpresa, AcoesPagina acao)
        {
            // The connection is opened before the audit call, and the transaction begins only
            // after it. The profile and the company rows are then written with the same connection
            // and transaction, so both commit or neither does.
            using (OleDbConnection cnx = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
                OleDbTransaction tran = null;
                try
                {
                    cnx.Open();
                    AUDITORIA audit = new AUDITORIA();
                    audit.SetarParametrosAuditoria(idEmpresaLogada, idUsuarioLogado, siglaModulo, userHostName, url, "s", cnx, (int)DomFuncionalidadeModuloCA.Cadastrar_Perfil);

                    tran = cnx.BeginTransaction();

                    // Utilitarios.Gravar returns the profile code as a string. It is the only
                    // source of the code given to new company rows below.
                    string idPerfil = Utilitarios.Gravar(pagina, dr, acao, cnx, tran);

                    if (perfilEmpresa != null)
                    {
                        // Only Added rows whose IDPERFIL is 0 or less are picked; a null IDPERFIL
                        // fails the comparison and stays null. Select returns an array, so
                        // changing IDPERFIL inside the loop does not disturb the iteration.
                        // Example: a profile saved as 57 turns company rows added with IDPERFIL 0
                        // into 57, while existing links keep their value.
                        foreach (DataRow empresa in perfilEmpresa.Select("IDPERFIL <= 0", "", DataViewRowState.Added))
                            empresa["IDPERFIL"] = idPerfil;
                        Utilitarios.Gravar(perfilEmpresa, cnx, tran);
                    }

                    // The method returns true only here; every failure leaves through the throw
                    // below instead of returning false.
                    tran.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // tran is still null if opening the connection or the audit setup fails, so in
                    // that case there is nothing to roll back.
                    if (tran != null)
                        tran.Rollback();
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Árvore dos perfis ativos sob seus módulos ativos: cada módulo com IDPERFIL igual a menos o
        /// seu código e sem pai, cada perfil com o IDMODULO igual a menos o código do módulo. Com a
        /// empresa, só os perfis dela.
        /// </summary>
        public DsPERFIL.PERFILACESSODataTable GetTodosPerfisAtivos(string idEmpresa)
        {
            try
            {
                using (DsPERFIL.PERFILACESSODataTable retorno = new DsPERFIL.PERFILACESSODataTable())
                using (OleDbConnection cnx = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbCommand cmd = new OleDbCommand();
                    cmd.Connection = cnx;
                    // The CAST gives the module branch a typed null IDMODULO. ORDER BY DESCRICAO
                    // mixes modules and profiles in one sorted list, so callers must link rows
                    // through the negative codes, not through row order. Module 3 becomes IDPERFIL
                    // -3 with a null IDMODULO and an upper-cased description, and its profile 10
                    // becomes IDPERFIL 10 with IDMODULO -3. SITUACAO = 1 is tested per row, so an
                    // active profile under an inactive module is returned while its module row is
                    // not.
                    cmd.CommandText = "SELECT PA.IDPERFIL, PA.IDMODULO, PA.DESCRICAO FROM " +
                        "(SELECT -M.IDMODULO AS IDPERFIL, CAST(NULL AS NUMERIC(10)) AS IDMODULO, UPPER(M.DESCRICAO) AS DESCRICAO, M.SITUACAO FROM MODULO M " +
                        "UNION ALL SELECT P.IDPERFIL, -P.IDMODULO, P.DESCRICAO, P.SITUACAO FROM PERFIL P " +
                        "WHERE ? IS NULL OR P.IDPERFIL IN (SELECT PE.IDPERFIL FROM PERFILEMPRESA PE WHERE PE.IDEMPRESA = ?)) PA " +
                        "WHERE PA.SITUACAO = 1 ORDER BY PA.DESCRICAO";
                    // decimal.Parse throws on non-numeric text, and that failure is rethrown like
                    // the others. The ? marks are bound by position, not by name, so these two
                    // parameters must stay in this order with the same value: the first feeds "?
                    // IS NULL" and the second feeds the PERFILEMPRESA subquery.
                    decimal? empresa = string.IsNullOrEmpty(idEmpresa) ? (decimal?)null : decimal.Parse(idEmpresa);
                    cmd.Parameters.Add("idEmpresa", OleDbType.Decimal).Value = empresa;
                    cmd.Parameters.Add("idEmpresa2", OleDbType.Decimal).Value = empresa;
                    cnx.Open();
                    using (OleDbDataAdapter adapter = new OleDbDataAdapter())
                    {
                        adapter.SelectCommand = cmd;
                        adapter.Fill(retorno);
                    }
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Os itens de acesso do módulo dados ao perfil, com suas permissões.
        /// </summary>
        public DsPERFIL.PERFILITEMACESSODataTable GetItemAcessoByPerfilModulo(decimal idPerfil, decimal idModulo)
        {
            try
            {
                using (DsPERFIL.PERFILITEMACESSODataTable retorno = new DsPERFIL.PERFILITEMACESSODataTable())
                {
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(2);
                    // Both codes are turned to text for the search fields, which limit the result
                    // to items of this module that are linked to this profile.
                    prmPesq.ListaCampos[0] = new READ.Campo("PIA.IDPERFIL") { NomeParametro = "idPerfil", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idPerfil.ToString() };
                    prmPesq.ListaCampos[1] = new READ.Campo("IA.IDMODULO") { NomeParametro = "idModulo", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idModulo.ToString() };

                    // The CASE turns ITEMACESSO.TIPOOBJ codes 0 to 3 into text labels, and any
                    // other code yields null. CompositeKey joins the two codes' digits, so profile
                    // 2 and item 35 give "235". Ordering by IDPERMISSAOPAI and then SEQUENCIA puts
                    // the children of one parent together, in sequence order.
                    READ.Pesquisar(retorno, "PERFILITEMACESSO PIA INNER JOIN ITEMACESSO IA ON PIA.IDITEMACESSO = IA.IDITEMACESSO", prmPesq,
                        "PIA.IDPERFIL, PIA.IDITEMACESSO, IA.DESCRICAO AS DESCRICAOITEMACESSO, " +
                        "CASE IA.TIPOOBJ WHEN 0 THEN 'ITEM DE MENU' WHEN 1 THEN 'PÁGINA' WHEN 2 THEN 'BOTÃO' WHEN 3 THEN 'OPERAÇÃO RESTRITA' END AS TIPOOBJDESC, " +
                        "IA.IDPERMISSAOPAI, PIA.PERMITEVIS, PIA.PERMITEINC, PIA.PERMITEALT, PIA.PERMITEEXC, " +
                        "(CAST(PIA.IDPERFIL AS VARCHAR(10)) || CAST(PIA.IDITEMACESSO AS VARCHAR(10))) AS CompositeKey",
                        "IA.IDPERMISSAOPAI, IA.SEQUENCIA", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
    }
}
