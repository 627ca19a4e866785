/*
 * Records who is acting on the database and reads back the audit history. SetarParametrosAuditoria
 * writes the company, user, module, workstation, URL, functionality and on/off flag into session
 * settings of an open connection through PostgreSQL set_config. It must therefore run on the same
 * connection as the audited writes and before them. GetAuditoria turns each argument into an
 * equality or period filter and passes them to READ.Pesquisar with a DsAUDITORIA table to fill;
 * GetAuditoriaComposta only splits a composite key and delegates. The enums tie audited tables and
 * operations to functionality codes from DominioCA.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using Utils.Classes;
using static ControleAcesso.Classes.DominioCA;

namespace ControleAcesso.Classes.Auditoria
{
    /// <summary>
    /// Funcionalidade com que cada tabela do usuário é auditada: a mesma que o histórico da página
    /// que a grava consulta.
    /// </summary>
    public enum EnumTabelaAuditoria
    {
        /// <summary>
        /// USUARIO and ESCLOCALUSUARIO share one value, so Enum.ToString on that value returns a
        /// single name for both and cannot tell them apart.
        /// </summary>
        USUARIO = (int)DomFuncionalidadeModuloCA.Cadastrar_Usuario,
        USUARIOPERFIL = (int)DomFuncionalidadeModuloCA.Cadastrar_Usuario_Perfil,
        USUARIODEPARTAMENTO = (int)DomFuncionalidadeModuloCA.Cadastrar_Usuario_Departamento,
        ESCLOCALUSUARIO = (int)DomFuncionalidadeModuloCA.Cadastrar_Usuario
    }

    /// <summary>
    /// A exclusão de um usuário fica no histórico do cadastro de usuários.
    /// </summary>
    public enum TipoOperacao
    {
        /// <summary>
        /// OPEXCCAD has the same numeric value as EnumTabelaAuditoria.USUARIO, since both come from
        /// Cadastrar_Usuario.
        /// </summary>
        OPEXCCAD = (int)DomFuncionalidadeModuloCA.Cadastrar_Usuario
    }

    public class AUDITORIA
    {
        /// <summary>
        /// Runs the command with no transaction; when the connection has an open local transaction,
        /// OleDb requires the command to carry it, so the overload taking tran must be used then.
        /// </summary>
        public void SetarParametrosAuditoria(string idEmpresa, string idUsuario, string siglaModulo, string estacaoTrabalho,
            string url, string gravarAuditoria, OleDbConnection cnx, int idFuncionalidade)
        {
            SetarParametrosAuditoria(idEmpresa, idUsuario, siglaModulo, estacaoTrabalho, url, gravarAuditoria, cnx, idFuncionalidade, null);
        }

        /// <summary>
        /// Guarda na sessão da conexão quem grava, de onde e em qual funcionalidade: os gatilhos de
        /// auditoria das tabelas (schema.sql) gravam com esses dados as linhas de AUDITORIA de cada
        /// inclusão, alteração ou exclusão feita depois na mesma conexão, quando gravarAuditoria é "s".
        /// Valem até a conexão fechar ou uma nova chamada, dentro ou fora de uma transação.
        /// </summary>
        public void SetarParametrosAuditoria(string idEmpresa, string idUsuario, string siglaModulo, string estacaoTrabalho,
            string url, string gravarAuditoria, OleDbConnection cnx, int idFuncionalidade, OleDbTransaction tran)
        {
            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = cnx;
                cmd.Transaction = tran;
                // The third argument false makes each setting last for the whole session rather
                // than only the current transaction, so the values survive a commit or rollback.
                // The placeholders are positional "?" marks, so the parameters below must be added
                // in exactly this order; their names play no part in matching.
                cmd.CommandText = "SELECT set_config('auditoria.ativa', ?, false), set_config('auditoria.idempresa', ?, false), " +
                                  "set_config('auditoria.idusuario', ?, false), set_config('auditoria.siglamodulo', ?, false), " +
                                  "set_config('auditoria.estacaotrabalho', ?, false), set_config('auditoria.url', ?, false), " +
                                  "set_config('auditoria.idfuncionalidade', ?, false)";
                // Nulls become empty strings, so every call overwrites all seven settings and a
                // previous call's values never carry over.
                cmd.Parameters.AddWithValue("ativa", gravarAuditoria ?? string.Empty);
                cmd.Parameters.AddWithValue("idEmpresa", idEmpresa ?? string.Empty);
                cmd.Parameters.AddWithValue("idUsuario", idUsuario ?? string.Empty);
                cmd.Parameters.AddWithValue("siglaModulo", siglaModulo ?? string.Empty);
                cmd.Parameters.AddWithValue("estacaoTrabalho", estacaoTrabalho ?? string.Empty);
                cmd.Parameters.AddWithValue("url", url ?? string.Empty);
                // The functionality id goes as text, e.g. 12 becomes "12", matching the text
                // values set_config takes.
                cmd.Parameters.AddWithValue("idFuncionalidade", idFuncionalidade.ToString());
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception carrying only the original message, not the
                // original exception type.
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// O histórico, do mais recente ao mais antigo; um filtro nulo ou vazio não filtra.
        /// </summary>
        public DsAUDITORIA.AUDITORIADataTable GetAuditoria(string idAuditoria, string idEmpresa, string idUsuario, string siglaModulo,
            decimal? idFuncionalidade, string tabela, string operacao, string dataIni, string dataFim,
            string id1, string id2, string id3, string id4, string id5, string id6, string estacaoTrabalho)
        {
            try
            {
                using (DsAUDITORIA.AUDITORIADataTable retorno = new DsAUDITORIA.AUDITORIADataTable())
                {
                    // The 15 slots are filled by index 0 to 14 below; the count must equal the
                    // number of fields assigned.
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(15);
                    prmPesq.ListaCampos[0] = Igual("A.IDAUDITORIA", READ.DomTipoCampo.tpDECIMAL, idAuditoria);
                    prmPesq.ListaCampos[1] = Igual("A.IDEMPRESA", READ.DomTipoCampo.tpDECIMAL, idEmpresa);
                    prmPesq.ListaCampos[2] = Igual("A.IDUSUARIO", READ.DomTipoCampo.tpDECIMAL, idUsuario);
                    prmPesq.ListaCampos[3] = Igual("A.SIGLAMODULO", READ.DomTipoCampo.tpSTRING, siglaModulo);
                    // Convert.ToString on a null decimal? gives an empty string, which counts as
                    // no filter, so a missing functionality id does not restrict the result.
                    prmPesq.ListaCampos[4] = Igual("A.IDFUNCIONALIDADE", READ.DomTipoCampo.tpDECIMAL, Convert.ToString(idFuncionalidade));
                    prmPesq.ListaCampos[5] = Igual("A.TABELA", READ.DomTipoCampo.tpSTRING, tabela);
                    prmPesq.ListaCampos[6] = Igual("A.OPERACAO", READ.DomTipoCampo.tpSTRING, operacao);
                    // The only non-equality filter: a period on DATAHORA from dataIni to dataFim,
                    // both passed as text.
                    prmPesq.ListaCampos[7] = new READ.Campo("A.DATAHORA") { NomeParametro = "DATAHORA", TipoCampo = READ.DomTipoCampo.DATA,
                        TipoPesquisa = READ.DomTipoPesq.Periodo, ValorPesquisa = dataIni, ValorPesquisaFinal = dataFim };
                    prmPesq.ListaCampos[8] = Igual("A.ID1", READ.DomTipoCampo.tpSTRING, id1);
                    prmPesq.ListaCampos[9] = Igual("A.ID2", READ.DomTipoCampo.tpSTRING, id2);
                    prmPesq.ListaCampos[10] = Igual("A.ID3", READ.DomTipoCampo.tpSTRING, id3);
                    prmPesq.ListaCampos[11] = Igual("A.ID4", READ.DomTipoCampo.tpSTRING, id4);
                    prmPesq.ListaCampos[12] = Igual("A.ID5", READ.DomTipoCampo.tpSTRING, id5);
                    prmPesq.ListaCampos[13] = Igual("A.ID6", READ.DomTipoCampo.tpSTRING, id6);
                    prmPesq.ListaCampos[14] = Igual("A.ESTACAOTRABALHO", READ.DomTipoCampo.tpSTRING, estacaoTrabalho);

                    // The LEFT JOIN keeps audit rows whose IDUSUARIO has no USUARIO row, leaving
                    // NOMEUSUARIO null. OPERACAODESC spells out I, A and E, and any other code
                    // gives null. IDAUDITORIA breaks ties between rows with the same DATAHORA, so
                    // the newest-first order is stable.
                    READ.Pesquisar(retorno, "AUDITORIA A LEFT JOIN USUARIO U ON A.IDUSUARIO = U.IDUSUARIO", prmPesq,
                        "A.IDAUDITORIA, A.DATAHORA, A.IDEMPRESA, A.IDUSUARIO, U.NOMECOMPLETO AS NOMEUSUARIO, A.SIGLAMODULO, A.IDFUNCIONALIDADE, " +
                        "A.ESTACAOTRABALHO, A.URL, A.TABELA, A.OPERACAO, " +
                        "CASE A.OPERACAO WHEN 'I' THEN 'INCLUSÃO' WHEN 'A' THEN 'ALTERAÇÃO' WHEN 'E' THEN 'EXCLUSÃO' END AS OPERACAODESC, " +
                        "A.ID1, A.ID2, A.ID3, A.ID4, A.ID5, A.ID6, A.DADOS",
                        "A.DATAHORA DESC, A.IDAUDITORIA DESC", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Como GetAuditoria, com as duas primeiras chaves em chaveComposta separadas por vírgula ("10,3").
        /// </summary>
        public DsAUDITORIA.AUDITORIADataTable GetAuditoriaComposta(string idEmpresa, string idUsuario, string siglaModulo, decimal? idFuncionalidade,
            string tabela, string operacao, string dataIni, string dataFim, string chaveComposta, string id3, string id4, string id5, string id6,
            string estacaoTrabalho)
        {
            // Example: "10,3" gives ID1 "10" and ID2 "3"; "10" gives ID1 "10" and ID2 null; a null
            // key becomes "" and filters neither. Parts after the second are ignored and none is
            // trimmed, so "10, 3" searches ID2 for " 3".
            string[] chaves = (chaveComposta ?? string.Empty).Split(',');
            // idAuditoria is always null on this path, so the lookup by audit id is never applied
            // here.
            return GetAuditoria(null, idEmpresa, idUsuario, siglaModulo, idFuncionalidade, tabela, operacao, dataIni, dataFim,
                chaves[0], chaves.Length > 1 ? chaves[1] : null, id3, id4, id5, id6, estacaoTrabalho);
        }

        private static READ.Campo Igual(string campo, READ.DomTipoCampo tipo, string valor)
        {
            // Substring(2) drops the two-character alias prefix, e.g. "A.IDUSUARIO" becomes
            // parameter "IDUSUARIO"; every column passed in must start with such a prefix.
            return new READ.Campo(campo) { NomeParametro = campo.Substring(2), TipoCampo = tipo, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = valor };
        }
    }
}
