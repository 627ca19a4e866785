/*
 * Reads, saves and authenticates user records and their links to departments, profiles, companies
 * and locals, and builds the menu items a user may reach. Each read fills a typed DsUSUARIO table
 * through Utils.Classes.READ.Pesquisar, passing the filter fields, a column list, a table or join
 * list, an ORDER BY column and an optional extra condition, with the "ConnectionString" connection
 * string. Each write opens or receives an OleDbConnection, sets AUDITORIA parameters for the
 * affected table, and writes through Utilitarios.Gravar. The child save methods reuse the caller's
 * connection and transaction, so SalvarUsuario commits or rolls back the user and all its links
 * together. Every method rethrows failures as a plain System.Exception that carries only the
 * original message.
 */
using ControleAcesso.Classes.Auditoria;
using System;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using System.Web.Configuration;
using System.Configuration;
using Utils.Classes;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ControleAcesso.Classes.Usuario
{
    /// <summary>
    /// USUARIO has no fields, so an instance carries nothing between calls. Each method either
    /// opens its own connection or works on the connection and transaction it is given.
    /// </summary>
    public class USUARIO
    {
        #region Métodos de Leitura dos dados ############################################################

        /// <summary>
        /// Searches users with up to seven filters: name and login use LIKE, and the id,
        /// department, company, access type and situation use equality. Callers in this class pass
        /// null for the filters they do not need. For example,
        /// GetListaUsuarioColaboradorByIdEmpresa passes only idEmpresa, "1" and situacao.
        /// </summary>
        public DsUSUARIO.USUARIODataTable GetUsuario(string nome, string login, string idusuario, string idDepartamento, string idEmpresa, string tipoAcesso, string situacao)
        {
            try
            {
                using (DsUSUARIO.USUARIODataTable retorno = new DsUSUARIO.USUARIODataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq2 prmPesq = new Utils.Classes.READ.CamposPesq2(7);
                    //Nome Completo 
                    prmPesq.ListaCampos[0].NomeCampo = "U.NOMECOMPLETO";
                    // Each filter has its own parameter name, so no two entries in ListaCampos may
                    // share a NomeParametro.
                    prmPesq.ListaCampos[0].NomeParametro = "nomeCompleto";
                    prmPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpSTRING;
                    prmPesq.ListaCampos[0].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.like; //LIKE  
                    prmPesq.ListaCampos[0].ValorPesquisa = nome;
                    //Login
                    prmPesq.ListaCampos[1].NomeCampo = "U.LOGIN";
                    prmPesq.ListaCampos[1].NomeParametro = "login";
                    prmPesq.ListaCampos[1].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpSTRING;
                    prmPesq.ListaCampos[1].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.like; //LIKE
                    prmPesq.ListaCampos[1].ValorPesquisa = login;
                    //IdUsuario
                    prmPesq.ListaCampos[2].NomeCampo = "U.IDUSUARIO";
                    prmPesq.ListaCampos[2].NomeParametro = "idUsuario";
                    // The id filters are typed tpDECIMAL, so their string values must hold
                    // numbers.
                    prmPesq.ListaCampos[2].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[2].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL 
                    prmPesq.ListaCampos[2].ValorPesquisa = idusuario;
                    //IdDepartamento
                    prmPesq.ListaCampos[3].NomeCampo = "D.IDDEPARTAMENTO";
                    prmPesq.ListaCampos[3].NomeParametro = "idDepartamento";
                    prmPesq.ListaCampos[3].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[3].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL 
                    prmPesq.ListaCampos[3].ValorPesquisa = idDepartamento;
                    //idEmpresa
                    prmPesq.ListaCampos[4].NomeCampo = "D.IDEMPRESA";
                    prmPesq.ListaCampos[4].NomeParametro = "idEmpresa";
                    prmPesq.ListaCampos[4].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[4].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL 
                    prmPesq.ListaCampos[4].ValorPesquisa = idEmpresa;
                    //Tipo de Acesso 
                    prmPesq.ListaCampos[5].NomeCampo = "U.TIPOACESSO";
                    prmPesq.ListaCampos[5].NomeParametro = "tipoAcesso";
                    prmPesq.ListaCampos[5].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[5].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[5].ValorPesquisa = tipoAcesso;
                    //Situação
                    prmPesq.ListaCampos[6].NomeCampo = "U.SITUACAO";
                    prmPesq.ListaCampos[6].NomeParametro = "situacao";
                    prmPesq.ListaCampos[6].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[6].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[6].ValorPesquisa = situacao;
                    //Lista de Campos 
                    StringBuilder listaCampos = new StringBuilder();
                    // The department LEFT JOINs give one joined row per department link. No
                    // department column is selected, so DISTINCT, which applies to the whole row
                    // despite the parentheses, folds those rows back to one per user. For example,
                    // a user in three departments yields three identical rows, and DISTINCT keeps
                    // one.
                    listaCampos.Append("DISTINCT(U.IDUSUARIO), U.LOGIN, U.NOMECOMPLETO, U.SENHA, U.SITUACAO, " +
                                        "U.ALTSENHAPRXLOGIN, U.TIPOACESSO, U.CPF, U.EMAIL, " +
                                        "CASE WHEN U.TIPOACESSO = 1 THEN \'COLABORADOR\' ELSE \'EXTERNO\' END AS TIPOACESSODESC ");
                    //Lista de Tabelas 
                    StringBuilder listaTabelas = new StringBuilder();

                    listaTabelas.Append("USUARIO U ");
                    // LEFT JOIN keeps users with no department link, as long as the
                    // D.IDDEPARTAMENTO and D.IDEMPRESA filters are left empty. A value in either
                    // filter compares against D columns, which are NULL for such users, so those
                    // users drop out.
                    listaTabelas.Append("LEFT JOIN USUARIODEPARTAMENTO UDP ON U.IDUSUARIO = UDP.IDUSUARIO ");
                    listaTabelas.Append("LEFT JOIN DEPARTAMENTO D ON UDP.IDDEPARTAMENTO = D.IDDEPARTAMENTO ");

                    // Results are ordered by U.NOMECOMPLETO. The null argument adds no extra
                    // condition.
                    Utils.Classes.READ.Pesquisar(retorno, listaTabelas.ToString(), prmPesq, listaCampos.ToString(),
                        "U.NOMECOMPLETO", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                // The new exception keeps only the message, so callers always receive
                // System.Exception whatever type was thrown inside.
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Searches users that have at least one ESCLOCALUSUARIO row, optionally filtered by that
        /// row's IDLOCAL. Unlike GetUsuario, it has no department or access-type filter.
        /// </summary>
        public DsUSUARIO.USUARIODataTable GetUsuarioExterno(string nome, string login, string idusuario, string idLocal, string idEmpresa, string situacao)
        {
            try
            {
                using (DsUSUARIO.USUARIODataTable retorno = new DsUSUARIO.USUARIODataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq2 prmPesq = new Utils.Classes.READ.CamposPesq2(7);
                    //Nome Completo 
                    prmPesq.ListaCampos[0].NomeCampo = "U.NOMECOMPLETO";
                    prmPesq.ListaCampos[0].NomeParametro = "nomeCompleto";
                    prmPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpSTRING;
                    prmPesq.ListaCampos[0].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.like; //LIKE  
                    prmPesq.ListaCampos[0].ValorPesquisa = nome;
                    //Login
                    prmPesq.ListaCampos[1].NomeCampo = "U.LOGIN";
                    prmPesq.ListaCampos[1].NomeParametro = "login";
                    prmPesq.ListaCampos[1].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpSTRING;
                    prmPesq.ListaCampos[1].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.like; //LIKE
                    prmPesq.ListaCampos[1].ValorPesquisa = login;
                    //IdUsuario
                    prmPesq.ListaCampos[2].NomeCampo = "U.IDUSUARIO";
                    prmPesq.ListaCampos[2].NomeParametro = "idUsuario";
                    prmPesq.ListaCampos[2].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[2].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL 
                    prmPesq.ListaCampos[2].ValorPesquisa = idusuario;
                    //idEmpresa
                    prmPesq.ListaCampos[3].NomeCampo = "D.IDEMPRESA";
                    prmPesq.ListaCampos[3].NomeParametro = "idEmpresa";
                    prmPesq.ListaCampos[3].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[3].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL 
                    prmPesq.ListaCampos[3].ValorPesquisa = idEmpresa;
                    //Situação
                    prmPesq.ListaCampos[4].NomeCampo = "U.SITUACAO";
                    // The single situacao argument is checked against both the user and the local
                    // link. It needs two parameter names, situacao1 and situacao2, because the
                    // same value is bound twice.
                    prmPesq.ListaCampos[4].NomeParametro = "situacao1";
                    prmPesq.ListaCampos[4].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[4].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[4].ValorPesquisa = situacao;

                    prmPesq.ListaCampos[5].NomeCampo = "ELU.SITUACAO";
                    prmPesq.ListaCampos[5].NomeParametro = "situacao2";
                    prmPesq.ListaCampos[5].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[5].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[5].ValorPesquisa = situacao;

                    // Filters on the local link's IDLOCAL. Since the join is INNER, a user linked
                    // to several locals matches if any one of them equals idLocal.
                    prmPesq.ListaCampos[6].NomeCampo = "ELU.IDLOCAL";
                    prmPesq.ListaCampos[6].NomeParametro = "idlocal";
                    prmPesq.ListaCampos[6].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[6].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[6].ValorPesquisa = idLocal;

                    //Lista de Campos 
                    StringBuilder listaCampos = new StringBuilder();
                    listaCampos.Append("DISTINCT(U.IDUSUARIO), U.LOGIN, U.NOMECOMPLETO, U.SENHA, U.SITUACAO, " +
                                        "U.ALTSENHAPRXLOGIN, U.TIPOACESSO, U.CPF, U.EMAIL, " +
                                        "CASE WHEN U.TIPOACESSO = 1 THEN \'COLABORADOR\' ELSE \'EXTERNO\' END AS TIPOACESSODESC ");
                    //Lista de Tabelas 
                    StringBuilder listaTabelas = new StringBuilder();

                    listaTabelas.Append("USUARIO U ");
                    // The INNER JOIN drops users with no local link before the optional department
                    // joins are applied.
                    listaTabelas.Append("INNER JOIN ESCLOCALUSUARIO ELU ON U.IDUSUARIO = ELU.IDUSUARIO ");
                    listaTabelas.Append("LEFT JOIN USUARIODEPARTAMENTO UDP ON U.IDUSUARIO = UDP.IDUSUARIO ");
                    listaTabelas.Append("LEFT JOIN DEPARTAMENTO D ON UDP.IDDEPARTAMENTO = D.IDDEPARTAMENTO ");

                    // This passes no extra condition, so every restriction comes from the seven
                    // filter fields above.
                    Utils.Classes.READ.Pesquisar(retorno, listaTabelas.ToString(), prmPesq, listaCampos.ToString(),
                        "U.NOMECOMPLETO", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Lists users whose SITUACAO is 1 and TIPOACESSO is 2, which the CASE labels EXTERNO, and
        /// who have no row at all in ESCLOCALUSUARIO. The result can be narrowed to one company
        /// through the user's departments.
        /// </summary>
        public DsUSUARIO.USUARIODataTable GetUsuarioExternoNaoRelacionado(string idEmpresa)
        {
            try
            {
                using (DsUSUARIO.USUARIODataTable retorno = new DsUSUARIO.USUARIODataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq2 prmPesq = new Utils.Classes.READ.CamposPesq2(1);

                    // A value here compares against D.IDEMPRESA from a LEFT JOIN, so users with no
                    // department link are excluded whenever idEmpresa is given.
                    prmPesq.ListaCampos[0].NomeCampo = "D.IDEMPRESA";
                    prmPesq.ListaCampos[0].NomeParametro = "idempresa";
                    prmPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[0].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[0].ValorPesquisa = idEmpresa;

                    //Lista de Campos 
                    StringBuilder listaCampos = new StringBuilder();
                    listaCampos.Append("DISTINCT(U.IDUSUARIO), U.LOGIN, U.NOMECOMPLETO, U.SENHA, U.SITUACAO, " +
                                        "U.ALTSENHAPRXLOGIN, U.TIPOACESSO, U.CPF, U.EMAIL, " +
                                        "CASE WHEN U.TIPOACESSO = 1 THEN \'COLABORADOR\' ELSE \'EXTERNO\' END AS TIPOACESSODESC ");
                    //Lista de Tabelas 
                    StringBuilder listaTabelas = new StringBuilder();

                    listaTabelas.Append("USUARIO U ");
                    listaTabelas.Append("LEFT JOIN USUARIODEPARTAMENTO UDP ON U.IDUSUARIO = UDP.IDUSUARIO ");
                    listaTabelas.Append("LEFT JOIN DEPARTAMENTO D ON UDP.IDDEPARTAMENTO = D.IDDEPARTAMENTO ");

                    // The fixed conditions are passed as literal SQL. The NOT IN subquery checks
                    // every local, not just locals of the requested company.
                    Utils.Classes.READ.Pesquisar(retorno, listaTabelas.ToString(), prmPesq, listaCampos.ToString(),
                        "U.NOMECOMPLETO", "U.SITUACAO = '1' AND U.TIPOACESSO = '2' " +
                        "AND U.IDUSUARIO NOT IN (SELECT ELU.IDUSUARIO FROM ESCLOCALUSUARIO ELU)",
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
        /// Returns only users linked to the given department and company. Both joins are INNER, so
        /// a user with no department row never appears here.
        /// </summary>
        public DsUSUARIO.USUARIODataTable GetUsuarioByIdEmpresaIdDepartamento(string idEmpresa, string idDepartamento)
        {
            try
            {
                using (DsUSUARIO.USUARIODataTable retorno = new DsUSUARIO.USUARIODataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq2 prmPesq = new Utils.Classes.READ.CamposPesq2(2);

                    prmPesq.ListaCampos[0].NomeCampo = "D.IDEMPRESA";
                    prmPesq.ListaCampos[0].NomeParametro = "idEmpresa";
                    prmPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[0].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[0].ValorPesquisa = idEmpresa;

                    // This filters on the link table's department id rather than D's. Through the
                    // INNER JOIN, both hold the same value.
                    prmPesq.ListaCampos[1].NomeCampo = "UDP.IDDEPARTAMENTO";
                    prmPesq.ListaCampos[1].NomeParametro = "idDepartamento";
                    prmPesq.ListaCampos[1].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[1].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[1].ValorPesquisa = idDepartamento;
                    
                    //Lista de Campos 
                    StringBuilder listaCampos = new StringBuilder();
                    listaCampos.Append("DISTINCT(U.IDUSUARIO), U.LOGIN, U.NOMECOMPLETO, U.SENHA, U.SITUACAO, " +
                                        "U.ALTSENHAPRXLOGIN, U.TIPOACESSO, U.CPF, U.EMAIL, " +
                                        "CASE WHEN U.TIPOACESSO = 1 THEN \'COLABORADOR\' ELSE \'EXTERNO\' END AS TIPOACESSODESC ");
                    //Lista de Tabelas 
                    StringBuilder listaTabelas = new StringBuilder();

                    listaTabelas.Append("USUARIO U ");
                    listaTabelas.Append("INNER JOIN USUARIODEPARTAMENTO UDP ON U.IDUSUARIO = UDP.IDUSUARIO ");
                    listaTabelas.Append("INNER JOIN DEPARTAMENTO D ON UDP.IDDEPARTAMENTO = D.IDDEPARTAMENTO ");

                    // Results are ordered by full name, and no extra condition is added.
                    Utils.Classes.READ.Pesquisar(retorno, listaTabelas.ToString(), prmPesq, listaCampos.ToString(),
                        "U.NOMECOMPLETO", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Builds dropdown items whose value is IDUSUARIO and whose text is NOMECOMPLETO, taken
        /// from GetUsuarioByIdEmpresaIdDepartamento.
        /// </summary>
        public ListItem[] GetListaUsuarioByIdEmpresaIdDepartamento(string idEmpresa, string idDepartamento)
        {
            try
            {
                return Utilitarios.MontaListaDropDown(GetUsuarioByIdEmpresaIdDepartamento(idEmpresa, idDepartamento), "IDUSUARIO", "NOMECOMPLETO");
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        public ListItem[] GetListaUsuarioColaboradorByIdEmpresa(string idEmpresa, string situacao)
        {
            try
            {
                // Passes tipoAcesso "1", the value the CASE labels COLABORADOR. Every other filter
                // is null except company and situation.
                return Utilitarios.MontaListaDropDown(GetUsuario(null, null, null, null, idEmpresa, "1", situacao), "IDUSUARIO", "NOMECOMPLETO");
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Saves a user row and its department, profile and optional local links in one
        /// transaction, and returns the user's id. A null child table skips that child. idLocalEsc
        /// is used only when Acao is Incluir.
        /// </summary>
        public decimal SalvarUsuario(DataRow dr, string LoginUsuario, string idEmpresaLogada, string idUsuarioLogado,
                                        string SiglaModulo, string UserHostName, string Url, Control Pagina, DsUSUARIO.USUARIODEPARTAMENTODataTable UsuarioDepartamento, DsUSUARIO.USUARIOPERFILDataTable UsuarioPerfil, Utils.Classes.AcoesPagina Acao, decimal? idLocalEsc = null)
        {
            // The using block disposes the connection when the method leaves, whether it returns
            // or throws.
            using (OleDbConnection cnx = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
                // tran stays null until BeginTransaction succeeds. The catch block relies on this
                // to know whether there is anything to roll back.
                OleDbTransaction tran = null;
                try
                {
                    cnx.Open();
                    int idFuncionalidade = (int)EnumTabelaAuditoria.USUARIO;
                    //Setar Parâmetros para a Auditoria
                    AUDITORIA audit = new AUDITORIA();
                    // The USUARIO audit parameters are set before BeginTransaction and without a
                    // transaction argument. The child saves below pass tran to their own audit
                    // calls.
                    audit.SetarParametrosAuditoria(idEmpresaLogada, idUsuarioLogado, SiglaModulo, UserHostName, Url, "s", cnx, idFuncionalidade);

                    tran = cnx.BeginTransaction();

                    //Geração do ID
                    string idUsuarioGerado = Utilitarios.Gravar(Pagina, dr, Utilitarios.GetAcao(), cnx, tran);

                    // The user row is written first, through Utilitarios.GetAcao() rather than the
                    // Acao parameter. Its returned id string is then handed to each child save,
                    // which stamps it on new link rows.
                    if (UsuarioDepartamento != null)
                        SalvarUsuarioDepartamento(idUsuarioGerado, UsuarioDepartamento, Acao, cnx, tran, idEmpresaLogada, idUsuarioLogado, SiglaModulo, UserHostName, Url);
                    if (UsuarioPerfil != null)
                        SalvarUsuarioPerfil(idUsuarioGerado, UsuarioPerfil, cnx, tran, idEmpresaLogada, idUsuarioLogado, SiglaModulo, UserHostName, Url);

                    // A local link is created only when a user is being included and a local was
                    // given. On Alterar, idLocalEsc is ignored.
                    if(Acao == AcoesPagina.Incluir && idLocalEsc.HasValue)
                    {
                        DsUSUARIO.ESCLOCALUSUARIODataTable escLocalUsuario = new DsUSUARIO.ESCLOCALUSUARIODataTable();
                        // The new row is in the Added state, so SalvarEscLocalUsuario sees pending
                        // changes and writes it. Its third column is always set to 1.
                        escLocalUsuario.AddESCLOCALUSUARIORow(idLocalEsc.Value, decimal.Parse(idUsuarioGerado), decimal.One);
                        this.SalvarEscLocalUsuario(escLocalUsuario, cnx, tran, idEmpresaLogada, idUsuarioLogado, SiglaModulo, UserHostName, Url);
                    }

                    // The commit comes only after the user and all its children are written. A
                    // failure in any child leaves the whole save rolled back.
                    tran.Commit();

                    // The id comes back from Gravar as text and is parsed here. For example, "42"
                    // returns 42m.
                    return decimal.Parse(idUsuarioGerado);
                }
                catch (Exception ex)
                {
                    // If the failure happened while opening the connection or setting audit
                    // parameters, tran is null and there is nothing to roll back.
                    if (tran != null)
                        tran.Rollback();
                    throw new Exception(ex.Message);
                }
            }
        }
        /// <summary>
        /// Returns the user's profiles together with each profile's description and its module's
        /// description in upper case. The rows are ordered by profile description.
        /// </summary>
        public DsUSUARIO.USUARIOPERFILDataTable GetPerfilByUsuario(decimal idUsuario)
        {
            try
            {
                using (DsUSUARIO.USUARIOPERFILDataTable retorno = new DsUSUARIO.USUARIOPERFILDataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq prmPesq = new Utils.Classes.READ.CamposPesq();
                    //IdUsuario
                    prmPesq.FieldName[0] = "IDUSUARIO";
                    // The decimal id is turned into text because CamposPesq holds string values.
                    prmPesq.FieldValue[0] = Convert.ToString(idUsuario);
                    //Lista de Campos 
                    StringBuilder listaCampos = new StringBuilder();
                    // CompositeKey joins the two ids as text with no separator. For example, user
                    // 5 with profile 7 gives "57".
                    listaCampos.Append(@"U.IDUSUARIO, U.IDPERFIL, P.DESCRICAO AS DESCRICAOPERFIL, 
                    UPPER(M.DESCRICAO) AS DESCRICAOMODULO,
                    (CAST(U.IDUSUARIO AS VARCHAR2(10)) || CAST(U.IDPERFIL AS VARCHAR2(10))) as CompositeKey");
                    // The three tables are listed comma-separated and joined by the extra
                    // condition rather than by JOIN clauses.
                    Utils.Classes.READ.Pesquisar(retorno, "USUARIOPERFIL U, PERFIL P, MODULO M", prmPesq, listaCampos.ToString(),
                        "P.DESCRICAO", "U.IDPerfil = P.IDPerfil AND P.IDMODULO = M.IDMODULO", ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// Writes pending profile-link changes on the caller's connection and transaction. It never
        /// commits, so the caller owns the outcome.
        /// </summary>
        public void SalvarUsuarioPerfil(string idUsuarioGerado, Usuario.DsUSUARIO.USUARIOPERFILDataTable usuarioPerfil,
            OleDbConnection cnx, OleDbTransaction tran, string idEmpresaLogada, string idUsuarioLogado,
             string SiglaModulo, string UserHostName, string Url)
        {
            // With no pending changes, nothing is audited or written.
            if (usuarioPerfil.GetChanges() != null)
            {
                try
                {
                    //Auditoria
                    int idFuncionalidade = (int)EnumTabelaAuditoria.USUARIOPERFIL;
                    //Setar Parâmetros para a Auditoria
                    AUDITORIA audit = new AUDITORIA();
                    // The audit parameters are passed with tran, so they belong to the caller's
                    // transaction.
                    audit.SetarParametrosAuditoria(idEmpresaLogada.ToString(), idUsuarioLogado.ToString(), SiglaModulo, UserHostName, Url, "s", cnx, idFuncionalidade, tran);

                    //Seta Usuário gerado no Insertnas tabelas filhas
                    foreach (DataRow dr in usuarioPerfil.Select("IDUSUARIO <= 0", "", DataViewRowState.Added))
                    {
                        // Only Added rows whose IDUSUARIO is 0 or less get the new id. For
                        // example, a row added as -1 while its user is created becomes "42". Rows
                        // that already carry a positive id keep it.
                        dr["IDUSUARIO"] = idUsuarioGerado;
                    }
                    // Gravar receives the whole table, so modified and deleted rows are written
                    // along with the new ones.
                    Utilitarios.Gravar(usuarioPerfil, cnx, tran);
                }
                catch(Exception e)
                {
                    throw new System.Exception(e.Message);
                }
            }
        }
        /// <summary>
        /// Returns every department link of the user, whatever its SITUACAO, with the department
        /// description and the company APELIDO. Rows are ordered by department description.
        /// </summary>
        public DsUSUARIO.USUARIODEPARTAMENTODataTable GetDepartamentoByUsuario(decimal idUsuario)
        {
            try
            {
                using (DsUSUARIO.USUARIODEPARTAMENTODataTable retorno = new DsUSUARIO.USUARIODEPARTAMENTODataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq prmPesq = new Utils.Classes.READ.CamposPesq();
                    //IdUsuario
                    prmPesq.FieldName[0] = "IDUSUARIO";
                    prmPesq.FieldValue[0] = Convert.ToString(idUsuario);
                    // The join between link, department and company is given as the extra
                    // condition on comma-listed tables.
                    Utils.Classes.READ.Pesquisar(retorno, "USUARIODEPARTAMENTO UD, DEPARTAMENTO D, EMPRESA E", prmPesq, 
                        @"UD.IDUSUARIO, UD.IDDEPARTAMENTO, UD.SITUACAO, D.DESCRICAO AS DESCDEPARTAMENTO, E.APELIDO AS NOMEEMPRESA, (CAST(UD.IDUSUARIO AS VARCHAR2(10)) || CAST(UD.IDDEPARTAMENTO AS VARCHAR2(10))) as CompositeKey",
                        "D.DESCRICAO", "UD.IDDepartamento = D.IDDepartamento AND D.IDEmpresa = E.IDEmpresa", ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// Returns the department of the user's link with SITUACAO 1 in the given company. It
        /// throws when there is none.
        /// </summary>
        public decimal GetIdDepartamentoAtivoByUsuario(decimal idUsuario, decimal idEmpresa)
        {
            try
            {
                using (DsUSUARIO.USUARIODEPARTAMENTODataTable retorno = new DsUSUARIO.USUARIODEPARTAMENTODataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq prmPesq = new Utils.Classes.READ.CamposPesq();
                    //IdUsuario
                    prmPesq.FieldName[0] = "UD.IDUSUARIO";
                    prmPesq.FieldValue[0] = Convert.ToString(idUsuario);

                    prmPesq.FieldName[1] = "E.IDEMPRESA";
                    prmPesq.FieldValue[1] = Convert.ToString(idEmpresa);

                    // The situation is fixed at 1 and is not a parameter.
                    prmPesq.FieldName[2] = "UD.SITUACAO";
                    prmPesq.FieldValue[2] = Convert.ToString(1);

                    Utils.Classes.READ.Pesquisar(retorno, "USUARIODEPARTAMENTO UD, DEPARTAMENTO D, EMPRESA E", prmPesq,
                        @"UD.IDUSUARIO, UD.IDDEPARTAMENTO, UD.SITUACAO, D.DESCRICAO AS DESCDEPARTAMENTO, E.APELIDO AS NOMEEMPRESA, (CAST(UD.IDUSUARIO AS VARCHAR2(10)) || CAST(UD.IDDEPARTAMENTO AS VARCHAR2(10))) as CompositeKey",
                        "D.DESCRICAO", "UD.IDDepartamento = D.IDDepartamento AND D.IDEmpresa = E.IDEmpresa", ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

                    // When several links match, the first row in D.DESCRICAO order wins. For
                    // example, with "Compras" and "Vendas" both at SITUACAO 1, the id of "Compras"
                    // is returned.
                    if (retorno != null && retorno.Rows.Count > 0)
                        return retorno[0].IDDEPARTAMENTO;
                    else
                        throw new Exception("Nenhum Departamento está Relacionado ao Usuário ! A Operação não pode ser Realizada! ");
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Writes department-link changes. It either runs inside the caller's connection and
        /// transaction, or, when cnx is null, opens its own connection and transaction and commits
        /// them itself.
        /// </summary>
        public bool SalvarUsuarioDepartamento(string idUsuarioGerado, DsUSUARIO.USUARIODEPARTAMENTODataTable UsuarioDepartamento, 
                         Utils.Classes.AcoesPagina Acao, 
                         OleDbConnection cnx, OleDbTransaction tran, string idEmpresaLogada, string idUsuarioLogado, 
                         string SiglaModulo, string UserHostName, string Url)
        {
            // Whether the connection is its own must be captured before cnx is replaced below.
            // Commit, rollback and dispose all depend on this flag.
            bool conexaoPropria = cnx == null;

            // With no pending changes, it returns true without opening a connection.
            if (UsuarioDepartamento.GetChanges() != null)
            {
                try
                {
                    if (cnx == null)
                    {
                        cnx = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    }
                    // A connection passed in closed is opened here, so callers may pass either
                    // state.
                    if (cnx.State != ConnectionState.Open)
                    {
                        cnx.Open();
                    }
                    if (tran == null)
                    {
                        tran = cnx.BeginTransaction();
                    }

                    //Auditoria
                    int idFuncionalidade = (int)EnumTabelaAuditoria.USUARIODEPARTAMENTO;
                    //Setar Parâmetros para a Auditoria
                    AUDITORIA audit = new AUDITORIA();
                    // The USUARIODEPARTAMENTO audit parameters join the same transaction as the
                    // writes.
                    audit.SetarParametrosAuditoria(idEmpresaLogada, idUsuarioLogado, SiglaModulo, UserHostName, Url, "s", cnx, idFuncionalidade, tran);

                    // When a user is being included and has a generated id, only the Added rows
                    // are written. Each is stamped with the new id and inserted one by one.
                    // Modified or deleted rows are not written in this branch.
                    if (Acao == AcoesPagina.Incluir && idUsuarioGerado != null && idUsuarioGerado != string.Empty)
                    {
                        DataRow[] rowsNew = UsuarioDepartamento.Select("", "", DataViewRowState.Added);
                        for (int i = 0; i < rowsNew.Length; i++)
                        {
                            rowsNew[i]["IDUSUARIO"] = idUsuarioGerado;
                            Utilitarios.Gravar(null, rowsNew[i], AcoesPagina.Incluir, cnx, tran);
                        }
                    }
                    else
                    {
                        // In every other case, the whole table goes to Gravar with its extra flag
                        // set to true.
                        Utilitarios.Gravar(UsuarioDepartamento, cnx, tran, true);
                    }

                    // A caller-supplied connection is left for the caller to commit.
                    if (conexaoPropria)
                    {
                        tran.Commit();
                    }
                    // AcceptChanges clears the row states, so a later GetChanges returns null and
                    // calling this again writes nothing.
                    UsuarioDepartamento.AcceptChanges();

                    return true;
                }
                catch (Exception e)
                {
                    // The rollback has its own empty catch, so a failing rollback cannot replace
                    // the original error message thrown next.
                    try
                    {
                        if (conexaoPropria)
                        {
                            tran.Rollback();
                        }
                    }
                    catch { }
                    throw new System.Exception(e.Message);
                }
                finally
                {
                    // A connection opened here is closed here.
                    if (conexaoPropria && cnx != null)
                        cnx.Dispose();
                }
            }
            // It also returns true when there was nothing to save. Failures always surface as
            // exceptions, never as false.
            return true;
        }

        /// <summary>
        /// Lists the companies a user reaches through department links of any SITUACAO, ordered by
        /// APELIDO.
        /// </summary>
        public DsUSUARIO.USUARIOEMPRESADataTable GetEmpresaByUsuario(decimal idUsuario)
        {
            try
            {
                using (DsUSUARIO.USUARIOEMPRESADataTable retorno = new DsUSUARIO.USUARIOEMPRESADataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq2 prmPesq = new Utils.Classes.READ.CamposPesq2(1);
                    prmPesq.ListaCampos[0].NomeCampo = "UD.IDUSUARIO";
                    prmPesq.ListaCampos[0].NomeParametro = "IDUSUARIO";
                    prmPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[0].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[0].ValorPesquisa = idUsuario.ToString();
                    // Every selected column is the same for one company and user, so DISTINCT
                    // leaves one row per company even when the user has several departments in it.
                    Utils.Classes.READ.Pesquisar(retorno, "USUARIODEPARTAMENTO UD, DEPARTAMENTO D, EMPRESA E", prmPesq, "DISTINCT(E.IDEMPRESA) AS IDEMPRESA, UD.IDUSUARIO, E.APELIDO", "E.APELIDO",
                                                 "UD.IDDEPARTAMENTO = D.IDDEPARTAMENTO AND D.IDEMPRESA = E.IDEMPRESA", ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        public ListItem[] GetListaEmpresaByUsuario(decimal idUsuario)
        {
            try
            {
                // Builds dropdown items whose value is IDEMPRESA and whose text is APELIDO.
                return Utilitarios.MontaListaDropDown(GetEmpresaByUsuario(idUsuario), "IDEMPRESA", "APELIDO");
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Writes pending local-link rows on the caller's connection and transaction. It does not
        /// commit.
        /// </summary>
        public void SalvarEscLocalUsuario(DsUSUARIO.ESCLOCALUSUARIODataTable escLocalUsuario, OleDbConnection cnx, OleDbTransaction tran,
            string idEmpresaLogada, string idUsuarioLogado, string SiglaModulo, string UserHostName, string Url)
        {
            // With no pending changes, nothing is audited or written.
            if (escLocalUsuario.GetChanges() != null)
            {
                try
                {
                    //Auditoria
                    int idFuncionalidade = (int)EnumTabelaAuditoria.ESCLOCALUSUARIO;
                    //Setar Parâmetros para a Auditoria
                    AUDITORIA audit = new AUDITORIA();
                    audit.SetarParametrosAuditoria(idEmpresaLogada.ToString(), idUsuarioLogado.ToString(), SiglaModulo, UserHostName, Url, "s", cnx, idFuncionalidade, tran);
                    Utilitarios.Gravar(escLocalUsuario, cnx, tran);
                }
                catch (Exception e)
                {
                    throw new System.Exception(e.Message);
                }
            }
        }

        public Usuario.DsUSUARIO.USUARIODataTable AutenticarUsuario(string login, string senha)
        {
            try
            {
                // The password is hashed with FormsAuthentication's MD5 option, which returns a
                // hex digest. SENHA must hold a hash produced the same way for the match below to
                // succeed.
                string senhaCriptografada = FormsAuthentication.HashPasswordForStoringInConfigFile(senha, FormsAuthPasswordFormat.MD5.ToString());
                using (DsUSUARIO.USUARIODataTable retorno = new DsUSUARIO.USUARIODataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq prmPesq = new Utils.Classes.READ.CamposPesq();
                    // Both login and hashed password must match. A wrong password returns an empty
                    // table rather than throwing.
                    prmPesq.FieldName[0] = "LOGIN";
                    prmPesq.FieldValue[0] = login;
                    prmPesq.FieldName[1] = "SENHA";
                    prmPesq.FieldValue[1] = senhaCriptografada;
                    // SITUACAO is returned but not filtered, so callers must check the user's
                    // situation themselves.
                    Utils.Classes.READ.Pesquisar(retorno, "USUARIO", prmPesq,
                        "IDUSUARIO, LOGIN, NOMECOMPLETO, SENHA, SITUACAO, " +
                        "ALTSENHAPRXLOGIN, TIPOACESSO, CPF, EMAIL, CASE WHEN TIPOACESSO = 1 THEN \'COLABORADOR\' ELSE \'EXTERNO\' END AS TIPOACESSODESC",
                        "NOMECOMPLETO", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// Builds the user's menu for a company and, optionally, one module. It keeps only profiles
        /// of the item's module that are also linked to the company in PERFILEMPRESA.
        /// </summary>
        public ControleAcesso.Classes.Menu.DsMENU.CarregaMenuDataTable GetItemAcessoByUsuario(decimal idUsuario, string idEmpresa, string siglaModulo = null)
        {
            try
            {
                using (ControleAcesso.Classes.Menu.DsMENU.CarregaMenuDataTable retorno = new Menu.DsMENU.CarregaMenuDataTable())
                {
                    //Campos para Pesquisa e Valores de comparação 
                    Utils.Classes.READ.CamposPesq2 prmPesq = new Utils.Classes.READ.CamposPesq2(2);
                    prmPesq.ListaCampos[0].NomeCampo = "UP.IDUSUARIO";
                    prmPesq.ListaCampos[0].NomeParametro = "IDUSUARIO";
                    prmPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpDECIMAL;
                    prmPesq.ListaCampos[0].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    prmPesq.ListaCampos[0].ValorPesquisa = idUsuario.ToString();
                    prmPesq.ListaCampos[1].NomeCampo = "MD.SIGLA";
                    prmPesq.ListaCampos[1].NomeParametro = "SIGLA";
                    prmPesq.ListaCampos[1].TipoCampo = Utils.Classes.READ.DomTipoCampo.tpSTRING;
                    prmPesq.ListaCampos[1].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.igual; //IGUAL
                    // The module filter takes siglaModulo as given, including null.
                    prmPesq.ListaCampos[1].ValorPesquisa = siglaModulo;
                    //Lista de Tabelas 
                    StringBuilder listaTabelas = new StringBuilder();
                    listaTabelas.Append("MODULO MD, ITEMACESSO IA, PERFILITEMACESSO PIA, USUARIOPERFIL UP, PERFIL PF");
                    //Lista de Campos 
                    StringBuilder listaCampos = new StringBuilder();
                    // Each item appears once per profile that grants it. Taking MAX over the
                    // permission columns merges those rows into one per item. For example,
                    // PERMITEALT 0 in one profile and 1 in another yields 1.
                    listaCampos.Append(@"IA.IDITEMACESSO, IA.DESCRICAO, IA.SEQUENCIA, IA.SITUACAO, IA.IDPERMISSAOPAI, 
                    IA.URL, IA.EXIBEMENU, IA.IDMODULO, IA.TIPOOBJ, IA.NOMEOBJ, 
                    MAX(PIA.PERMITEVIS) PERMITEVIS, MAX(PIA.PERMITEINC) PERMITEINC, MAX(PIA.PERMITEALT) 
                    PERMITEALT, MAX(PIA.PERMITEEXC) PERMITEEXC, MAX(MD.SIGLA) as SIGLAMODULO, MAX(MD.DESCRICAO) as DESCMODULO ");
                    // The company id is inserted into the SQL text below, so it is first reduced
                    // to an integer literal. Null, empty or non-integer input becomes "-1".
                    if (idEmpresa == null || idEmpresa == string.Empty)
                        idEmpresa = "-1";
                    else
                    {
                        long idEmpresaNumerico;
                        // NumberStyles.Integer accepts surrounding spaces and a sign. For example,
                        // " +007 " becomes "7", while "15a" fails and becomes "-1".
                        if (long.TryParse(idEmpresa, NumberStyles.Integer, CultureInfo.InvariantCulture, out idEmpresaNumerico))
                            idEmpresa = idEmpresaNumerico.ToString(CultureInfo.InvariantCulture);
                        else
                            idEmpresa = "-1";
                    }
                    //Condição de Join 
                    StringBuilder condJoin = new StringBuilder();
                    // The GROUP BY comes at the end of this condition string. Every non-aggregated
                    // IA column in the select list must appear in it, so a new selected column
                    // must be added here or wrapped in MAX.
                    condJoin.Append(@"MD.IDMODULO = IA.IDMODULO AND IA.IDITEMACESSO = PIA.IDITEMACESSO AND UP.IDPERFIL = PIA.IDPERFIL AND
                        PIA.IDPERFIL = PF.IDPERFIL AND PF.IDMODULO = MD.IDMODULO
                        AND (PF.IDPERFIL IN (SELECT PE.IDPERFIL 
                                                  FROM PERFILEMPRESA PE 
                                                  WHERE PE.IDPERFIL = PF.IDPERFIL AND PE.IDEMPRESA = " + idEmpresa.ToString() + ")) " +
                        "GROUP BY IA.IDITEMACESSO, IA.DESCRICAO, IA.SEQUENCIA, IA.SITUACAO, IA.IDPERMISSAOPAI, IA.URL, " +
                        "IA.EXIBEMENU, IA.IDMODULO, IA.TIPOOBJ, IA.NOMEOBJ");

                    // Items are ordered by IDPERMISSAOPAI descending, then by SEQUENCIA.
                    Utils.Classes.READ.Pesquisar(retorno, listaTabelas.ToString(), prmPesq, listaCampos.ToString()
                        , "IA.IDPERMISSAOPAI DESC, IA.SEQUENCIA", condJoin.ToString(), ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// Builds a password from random characters of a new GUID with its dashes removed, which
        /// leaves 32 lowercase hex characters.
        /// </summary>
        public string GerarSenha()
        {
            //Geração da Senha 
            string guid = Guid.NewGuid().ToString().Replace("-", "");
            // One generator serves both the length draw and every character draw, and it is
            // disposed at the end.
            using (RandomNumberGenerator rdn = RandomNumberGenerator.Create())
            {
                //criação de uma senha de tamanho 7 até 11 caracteres - neste caso a API GUID gera a senha com 32 caracteres 
                int tamSenha = ProximoAleatorio(rdn, 6, 11);
                // ProximoAleatorio(rdn, 6, 11) returns 6 to 10. The loop below runs tamSenha + 1
                // times, so the password is 7 to 11 characters long.
                string newPassword = string.Empty;

                for (int i = 0; i <= tamSenha; i++)
                {
                    // Each index is drawn from 1 up to guid.Length - 1, that is 1 through 31.
                    // Characters may repeat.
                    newPassword = newPassword + guid.Substring(ProximoAleatorio(rdn, 1, guid.Length), 1);
                }
                return newPassword;
            }
        }
        /// <summary>
        /// Returns a value from minimo up to maximo - 1, using four random bytes taken modulo the
        /// span. For example, minimo 6, maximo 11 and valor 23 give 23 % 5 = 3, so the result is 9.
        /// maximo must exceed minimo, because a span of zero causes division by zero.
        /// </summary>
        private static int ProximoAleatorio(RandomNumberGenerator rdn, int minimo, int maximo)
        {
            byte[] buffer = new byte[4];
            rdn.GetBytes(buffer);
            // The four bytes read as an unsigned integer, so the remainder is never negative.
            uint valor = BitConverter.ToUInt32(buffer, 0);
            return minimo + (int)(valor % (uint)(maximo - minimo));
        }
        /// <summary>
        /// Stores a new password value that must already be hashed, and sets the flag for changing
        /// it at next login. It runs in its own connection and transaction.
        /// </summary>
        public void AlteraSenhaUsuario(string idUsuario, string novaSenhaCriptografada, decimal alteraSenhaPrxLogin,
            string idEmpresaLogada, string idUsuarioLogado, string siglaModulo, string userHostName, string url)
        {
            //Atualiza tabela de usuário 
            using (OleDbConnection cnx = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
                OleDbTransaction tran = null;
                try
                {
                    // The connection opens first because the audit setup below runs on it.
                    cnx.Open();

                    //Auditoria
                    int idFuncionalidade = (int)EnumTabelaAuditoria.USUARIO;
                    //Setar Parâmetros para a Auditoria
                    AUDITORIA audit = new AUDITORIA();
                    // The USUARIO audit parameters are set before the transaction starts, and
                    // without it.
                    audit.SetarParametrosAuditoria(idEmpresaLogada, idUsuarioLogado, siglaModulo, userHostName,
                        url, "s", cnx, idFuncionalidade);

                    // The current row is then loaded through GetUsuario by id, which opens its own
                    // connection outside this transaction. An unknown id leaves the result empty,
                    // and indexing [0] throws, which ends in rollback.
                    tran = cnx.BeginTransaction();
                    //Gera a alteração na Tabela de USUARIO 
                    DsUSUARIO.USUARIORow consulta = this.GetUsuario(null, null, idUsuario, null, null, null, null)[0];
                    consulta.SENHA = novaSenhaCriptografada;
                    // This stores the caller's value as given, without changing it.
                    consulta.ALTSENHAPRXLOGIN = alteraSenhaPrxLogin;
                    // The loaded row is written back as an Alterar with the new password and flag.
                    Utilitarios.Gravar(null, consulta, AcoesPagina.Alterar, cnx, tran);
                    tran.Commit();
                }
                catch (Exception e)
                {
                    // The transaction is rolled back only if it was begun. Failures in opening or
                    // audit setup leave tran null.
                    if (tran != null)
                        tran.Rollback();
                    throw new System.Exception(e.Message);
                }
            }
        }
        #endregion
    }
}
