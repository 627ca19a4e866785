using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Utils.Controls;

namespace Utils.Classes
{
    /// <summary>
    /// Rotinas de uso geral do sistema.
    /// </summary>
    public static class Utilitarios
    {
        public static void AddViewState(StateBag state, string name, object value)
        {
            Utils.Controls.TextBoxUtils.AddViewState(state, name, value);
        }

        /// <summary>
        /// Returns null when nothing is stored under the name.
        /// </summary>
        public static object GetViewState(StateBag state, string name)
        {
            return GetViewState(state, name, false, null);
        }

        public static object GetViewState(StateBag state, string name, bool criar, object valor)
        {
            return Utils.Controls.TextBoxUtils.GetViewState(state, name, criar, valor);
        }

        public static object GetViewState(StateBag state, string name, bool criar)
        {
            return GetViewState(state, name, criar, null);
        }

        public enum Ativo
        {
            Inativo = 0,
            Ativo = 1
        }

        /// <summary>
        /// Valor guardado na sessão sob o nome; null quando nada há. Com criar, um T novo é guardado e devolvido.
        /// </summary>
        public static T GetSession<T>(Control pagina, string nome, bool criar = false)
        {
            object valor = Pagina(pagina).Session[nome];
            if (valor == null && criar)
                Pagina(pagina).Session[nome] = valor = Activator.CreateInstance<T>();
            return (T)valor;
        }

        public static T AddSession<T>(Control pagina, string nome, T valor)
        {
            Pagina(pagina).Session[nome] = valor;
            return valor;
        }

        private static Page Pagina(Control controle)
        {
            return controle as Page ?? controle.Page;
        }

        private const string ChaveAcao = "Acao";

        /// <summary>
        /// Ação com que a página foi aberta (posta na query string por Redirecionar); Nenhuma quando não há.
        /// </summary>
        public static AcoesPagina GetAcao()
        {
            AcoesPagina acao;
            HttpContext contexto = HttpContext.Current;
            return contexto != null && Enum.TryParse(contexto.Request.QueryString[ChaveAcao], true, out acao) ? acao : AcoesPagina.Nenhuma;
        }

        /// <summary>
        /// URL da página sob o caminho da aplicação, com a ação e os parâmetros na query string.
        /// </summary>
        public static string Redirecionar(string pagina, AcoesPagina acao, Hashtable parametros = null)
        {
            ArrayList pares = new ArrayList();
            if (parametros != null)
                foreach (DictionaryEntry p in parametros)
                    pares.AddRange(new[] { p.Key, p.Value });
            return MontaUrl(pagina, acao, pares);
        }

        public static string Redirecionar(string pagina, AcoesPagina acao, string nome, object valor, params object[] outrosNomesValores)
        {
            ArrayList pares = new ArrayList { nome, valor };
            pares.AddRange(outrosNomesValores);
            return MontaUrl(pagina, acao, pares);
        }

        /// <summary>
        /// O caminho da aplicação entra só quando a página ainda não começa por ele; parâmetros sem
        /// valor ficam de fora, os demais vão codificados.
        /// </summary>
        private static string MontaUrl(string pagina, AcoesPagina acao, ArrayList pares)
        {
            string raiz = ((HttpContext.Current == null ? null : HttpContext.Current.Request.ApplicationPath) ?? string.Empty).TrimEnd('/');
            if (!pagina.StartsWith(raiz + "/", StringComparison.OrdinalIgnoreCase))
                pagina = raiz + "/" + pagina.TrimStart('/');
            StringBuilder url = new StringBuilder(pagina).Append(pagina.Contains("?") ? '&' : '?').Append(ChaveAcao).Append('=').Append((int)acao);
            for (int i = 0; i + 1 < pares.Count; i += 2)
                if (pares[i + 1] != null)
                    url.Append('&').Append(HttpUtility.UrlEncode(Convert.ToString(pares[i]))).Append('=').Append(HttpUtility.UrlEncode(Convert.ToString(pares[i + 1])));
            return url.ToString();
        }

        /// <summary>
        /// Mostra a mensagem num alert do navegador: pelo ScriptManager quando a página tem um (vale
        /// também em postbacks parciais), senão pelo ClientScript. Uma chave por mensagem.
        /// </summary>
        public static void Alerta(Control controle, string mensagem)
        {
            Page pagina = Pagina(controle);
            string script = "alert('" + HttpUtility.JavaScriptStringEncode(mensagem) + "');";
            if (ScriptManager.GetCurrent(pagina) != null)
                ScriptManager.RegisterStartupScript(pagina, typeof(Utilitarios), "Alerta" + mensagem, script, true);
            else
                pagina.ClientScript.RegisterStartupScript(typeof(Utilitarios), "Alerta" + mensagem, script, true);
        }

        /// <summary>
        /// Texto mostrado ao usuário para o erro; aplicado de novo ao erro que ele gerou, dá o mesmo texto.
        /// </summary>
        public static string MensagemErro(Exception ex)
        {
            return ex.Message;
        }

        /// <summary>
        /// Enter no campo dispara o clique do botão no servidor, em vez do envio padrão do formulário.
        /// </summary>
        public static void AddEnterActionTextBox(TextBox campo, Control botao)
        {
            campo.Attributes["onkeydown"] = "if (event.keyCode == 13) { " + Pagina(campo).ClientScript.GetPostBackEventReference(botao, string.Empty) + "; return false; }";
        }

        /// <summary>
        /// Um item por linha, na ordem da tabela, depois de um primeiro item em branco.
        /// </summary>
        public static ListItem[] MontaListaDropDown(DataTable tabela, string campoValor, string campoTexto)
        {
            List<ListItem> itens = new List<ListItem> { new ListItem(string.Empty, string.Empty) };
            foreach (DataRow linha in tabela.Rows)
                itens.Add(new ListItem(Convert.ToString(linha[campoTexto]), Convert.ToString(linha[campoValor])));
            return itens.ToArray();
        }

        /// <summary>
        /// Caixas de texto ligadas a campos recebem o valor padrão; a do código autoincremento fica
        /// vazia e só de leitura. Listas e seleções ficam como estão.
        /// </summary>
        public static void PreparaInclusao(Control pagina)
        {
            foreach (var v in Vinculados(pagina, null))
            {
                TextBoxUtils caixa = v.Controle as TextBoxUtils;
                if (caixa != null && !string.IsNullOrEmpty(v.Campo))
                {
                    caixa.Text = caixa.AutoIncremento ? string.Empty : caixa.DefaultValue ?? string.Empty;
                    if (caixa.AutoIncremento)
                        caixa.ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Mostra nos controles ligados às colunas os valores da linha; o código autoincremento fica só de leitura.
        /// </summary>
        public static void PreparaAlteracao(Control pagina, DataRow linha)
        {
            if (linha == null)
                throw new Exception("Registro não encontrado.");
            foreach (var v in Vinculados(pagina, linha.Table.TableName))
            {
                if (!string.IsNullOrEmpty(v.Campo) && linha.Table.Columns.Contains(v.Campo))
                    Exibe(v.Controle, linha[v.Campo]);
                if (v.Controle is TextBoxUtils caixa && caixa.AutoIncremento)
                    caixa.ReadOnly = true;
            }
        }

        /// <summary>
        /// Como PreparaAlteracao, com os controles ligados desabilitados.
        /// </summary>
        public static void PreparaVisualizacao(Control pagina, DataRow linha)
        {
            PreparaAlteracao(pagina, linha);
            foreach (var v in Vinculados(pagina, linha.Table.TableName))
                ((WebControl)v.Controle).Enabled = false;
        }

        public static string ValidaPreenchimento(Control pagina)
        {
            return ValidaPreenchimento(pagina, null);
        }

        /// <summary>
        /// string.Empty quando os campos obrigatórios estão preenchidos e os valores servem; senão a
        /// mensagem com os rótulos. Com a linha, copia nela os valores dos controles ligados às suas colunas.
        /// </summary>
        public static string ValidaPreenchimento(Control pagina, DataRow linha)
        {
            List<string> faltam = new List<string>(), invalidos = new List<string>();
            foreach (var v in Vinculados(pagina, linha == null ? null : linha.Table.TableName))
            {
                if (v.Obrigatorio && Valor(v.Controle).Trim().Length == 0)
                    faltam.Add(v.Label ?? v.Controle.ID);
                else if (!Copia(v.Controle, v.Campo, linha))
                    invalidos.Add(v.Label ?? v.Controle.ID);
            }
            return ((faltam.Count > 0 ? "Preencha o(s) campo(s) obrigatório(s): " + string.Join(", ", faltam) + ". " : string.Empty)
                + (invalidos.Count > 0 ? "Valor inválido em: " + string.Join(", ", invalidos) + "." : string.Empty)).Trim();
        }

        /// <summary>
        /// Os controles *Utils sob o controle dado ligados à tabela (o nome de tabela vazio vale para
        /// qualquer uma; tabela null: todos), com o campo, o rótulo e se são obrigatórios.
        /// </summary>
        private static IEnumerable<(Control Controle, string Campo, string Label, bool Obrigatorio)> Vinculados(Control pai, string tabela)
        {
            foreach (Control c in pai.Controls)
            {
                string[] v = c is TextBoxUtils t ? new[] { t.DataMember, t.DataField, t.Label }
                    : c is DropDownListUtils d ? new[] { d.Tabela, d.Campo, d.Label }
                    : c is RadioButtonListUtils r ? new[] { r.Tabela, r.Campo, r.Label }
                    : c is CheckBoxUtils k ? new[] { k.DataMember, k.DataField, null } : null;
                if (v != null && (tabela == null || string.IsNullOrEmpty(v[0]) || string.Equals(v[0], tabela, StringComparison.OrdinalIgnoreCase)))
                    yield return (c, v[1], string.IsNullOrEmpty(v[2]) ? null : v[2],
                        c is TextBoxUtils caixa ? caixa.Required && !caixa.AutoIncremento : c is DropDownListUtils lista ? lista.Required : c is RadioButtonListUtils opcoes && opcoes.Required);
                foreach (var f in Vinculados(c, tabela))
                    yield return f;
            }
        }

        /// <summary>
        /// Valor do controle como texto: Text, SelectedValue ou "1"/"0" da caixa de marcação.
        /// </summary>
        private static string Valor(Control c)
        {
            return c is CheckBox k ? (k.Checked ? "1" : "0") : c is ListControl l ? l.SelectedValue : ((TextBox)c).Text;
        }

        /// <summary>
        /// Mostra o valor no controle (data sem hora quando não tem hora); numa lista sem o valor, nada fica selecionado.
        /// </summary>
        private static void Exibe(Control c, object valor)
        {
            string texto = valor is DateTime data && data.TimeOfDay == TimeSpan.Zero ? data.ToShortDateString() : Convert.ToString(valor);
            if (c is CheckBox k)
                k.Checked = texto == "1" || texto == bool.TrueString;
            else if (c is ListControl l)
            {
                l.ClearSelection();
                ListItem item = l.Items.FindByValue(texto);
                if (item != null)
                    item.Selected = true;
            }
            else
                ((TextBox)c).Text = texto;
        }

        /// <summary>
        /// Copia o valor do controle para a coluna da linha, no tipo da coluna (vazio vira DBNull);
        /// false quando o valor não se converte. Sem linha ou sem a coluna, nada a copiar.
        /// </summary>
        private static bool Copia(Control c, string campo, DataRow linha)
        {
            if (linha == null || string.IsNullOrEmpty(campo) || !linha.Table.Columns.Contains(campo))
                return true;
            DataColumn coluna = linha.Table.Columns[campo];
            string valor = Valor(c);
            try
            {
                linha[coluna] = valor.Trim().Length == 0 ? DBNull.Value : Convert.ChangeType(valor, coluna.DataType);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sem espaços nas pontas e com um só espaço entre as palavras.
        /// </summary>
        public static string TextoJusto(string texto)
        {
            return texto == null ? null : Regex.Replace(texto.Trim(), @"\s+", " ");
        }

        /// <summary>
        /// Só as letras e os dígitos do texto mascarado ("123.456.789-09" dá "12345678909").
        /// </summary>
        public static string RemoveMask(string texto)
        {
            return texto == null ? null : Regex.Replace(texto, @"[^\p{L}\d]", string.Empty);
        }

        /// <summary>
        /// Executa o SQL na conexão e transação recebidas, com os valores nos marcadores "?" pela
        /// ordem; devolve as linhas de um SELECT.
        /// </summary>
        private delegate DataTable Executor(string sql, params object[] valores);

        private static Executor Comandos(OleDbConnection cnx, OleDbTransaction tran)
        {
            return (sql, valores) =>
            {
                OleDbCommand cmd = new OleDbCommand { Connection = cnx, Transaction = tran, CommandText = sql };
                foreach (object valor in valores)
                    cmd.Parameters.AddWithValue("?", valor);
                DataTable linhas = new DataTable();
                if (sql.StartsWith("SELECT"))
                    using (OleDbDataAdapter adapter = new OleDbDataAdapter { SelectCommand = cmd })
                        adapter.Fill(linhas);
                else
                    cmd.ExecuteNonQuery();
                return linhas;
            };
        }

        private static Executor Comandos(OracleConnection cnx, OracleTransaction tran)
        {
            return (sql, valores) =>
            {
                int n = 0;
                OracleCommand cmd = new OracleCommand(Regex.Replace(sql, @"\?", m => ":p" + ++n), cnx) { Transaction = tran };
                for (int i = 0; i < valores.Length; i++)
                    cmd.Parameters.AddWithValue(":p" + (i + 1), valores[i]);
                DataTable linhas = new DataTable();
                if (sql.StartsWith("SELECT"))
                    using (OracleDataAdapter adapter = new OracleDataAdapter(cmd))
                        adapter.Fill(linhas);
                else
                    cmd.ExecuteNonQuery();
                return linhas;
            };
        }

        public static string Gravar(Control pagina, DataRow linha, AcoesPagina acao, OleDbConnection cnx, OleDbTransaction tran)
        {
            return Gravar(pagina, linha, acao, Comandos(cnx, tran));
        }

        public static string Gravar(Control pagina, DataRow linha, AcoesPagina acao, OracleConnection cnx, OracleTransaction tran)
        {
            return Gravar(pagina, linha, acao, Comandos(cnx, tran));
        }

        /// <summary>
        /// Abre a própria conexão (OleDb quando a string diz OLEDB, OracleClient nas demais) e confirma
        /// a gravação; num erro, a conexão fecha sem confirmar.
        /// </summary>
        public static string Gravar(Control pagina, DataRow linha, AcoesPagina acao, string connectionString)
        {
            if (connectionString.Contains("OLEDB"))
                using (OleDbConnection cnx = new OleDbConnection(connectionString))
                {
                    cnx.Open();
                    OleDbTransaction tran = cnx.BeginTransaction();
                    string chave = Gravar(pagina, linha, acao, cnx, tran);
                    tran.Commit();
                    return chave;
                }
            using (OracleConnection cnx = new OracleConnection(connectionString))
            {
                cnx.Open();
                OracleTransaction tran = cnx.BeginTransaction();
                string chave = Gravar(pagina, linha, acao, cnx, tran);
                tran.Commit();
                return chave;
            }
        }

        /// <summary>
        /// Grava as alterações da tabela pelo estado de cada linha: as excluídas, as alteradas e as
        /// incluídas, nessa ordem. Com aceitar, a tabela aceita as alterações depois.
        /// </summary>
        public static void Gravar(DataTable tabela, OleDbConnection cnx, OleDbTransaction tran, bool aceitar = false)
        {
            Executor executa = Comandos(cnx, tran);
            foreach (DataRowState estado in new[] { DataRowState.Deleted, DataRowState.Modified, DataRowState.Added })
                foreach (DataRow linha in tabela.Rows)
                    if (linha.RowState == estado)
                        Grava(linha, estado, null, executa);
            if (aceitar)
                tabela.AcceptChanges();
        }

        /// <summary>
        /// Com a página, primeiro copia para a linha os controles ligados às suas colunas, e só essas
        /// colunas (e a chave) são gravadas. Incluir insere, Alterar atualiza, Excluir exclui.
        /// </summary>
        private static string Gravar(Control pagina, DataRow linha, AcoesPagina acao, Executor executa)
        {
            HashSet<string> campos = null;
            if (pagina != null)
            {
                campos = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var v in Vinculados(pagina, linha.Table.TableName))
                    if (!string.IsNullOrEmpty(v.Campo) && linha.Table.Columns.Contains(v.Campo))
                    {
                        if (!Copia(v.Controle, v.Campo, linha))
                            throw new Exception("Valor inválido em: " + (v.Label ?? v.Controle.ID) + ".");
                        campos.Add(v.Campo);
                    }
            }
            switch (acao)
            {
                case AcoesPagina.Incluir: return Grava(linha, DataRowState.Added, campos, executa);
                case AcoesPagina.Alterar: return Grava(linha, DataRowState.Modified, campos, executa);
                case AcoesPagina.Excluir: return Grava(linha, DataRowState.Deleted, campos, executa);
                default: throw new Exception("A ação " + acao + " não grava registros.");
            }
        }

        /// <summary>
        /// Colunas da tabela no banco (PostgreSQL, nomes em minúsculas), com o tipo e se são da chave primária.
        /// </summary>
        private const string SqlColunas =
            "SELECT a.attname AS coluna, format_type(a.atttypid, a.atttypmod) AS tipo, COALESCE(a.attnum = ANY(i.indkey), FALSE) AS chave " +
            "FROM pg_attribute a LEFT JOIN pg_index i ON i.indrelid = a.attrelid AND i.indisprimary " +
            "WHERE a.attrelid = to_regclass(?) AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum";

        /// <summary>
        /// INSERT (Added), UPDATE (Modified) ou DELETE (Deleted) da linha na tabela do banco de nome
        /// TableName, com as colunas que a tabela do banco tem (com campos, só essas) e a chave primária
        /// do banco, lida da versão original quando a linha a tem. Na inclusão, a chave de uma coluna
        /// vazia ou menor que 1 recebe o próximo valor da sequência SEQ_[TABELA], escrito na linha.
        /// Devolve a chave como texto; o estado da linha não muda.
        /// </summary>
        private static string Grava(DataRow linha, DataRowState estado, HashSet<string> campos, Executor executa)
        {
            string tabela = linha.Table.TableName;
            List<DataRow> chave = new List<DataRow>(), dados = new List<DataRow>();
            foreach (DataRow coluna in executa(SqlColunas, tabela).Rows)
                if ((bool)coluna["chave"])
                    chave.Add(coluna);
                else if (linha.Table.Columns.Contains((string)coluna["coluna"]) && (campos == null || campos.Contains((string)coluna["coluna"])))
                    dados.Add(coluna);
            DataRowVersion versao = linha.HasVersion(DataRowVersion.Original) ? DataRowVersion.Original : DataRowVersion.Default;
            List<object> valoresChave = chave.ConvertAll(c => linha[(string)c["coluna"], versao]);
            decimal numero;
            string texto = chave.Count == 1 ? Convert.ToString(valoresChave[0]).Trim() : null;
            if (estado == DataRowState.Added && texto != null && (texto.Length == 0 || decimal.TryParse(texto, out numero) && numero <= 0))
            {
                DataColumn coluna = linha.Table.Columns[(string)chave[0]["coluna"]];
                linha[coluna] = valoresChave[0] = Convert.ChangeType(executa("SELECT nextval(CAST(? AS regclass))", "SEQ_" + tabela).Rows[0][0], coluna.DataType);
            }
            Func<DataRow, string> marcador = c => "CAST(? AS " + c["tipo"] + ")";
            string onde = " WHERE " + string.Join(" AND ", chave.ConvertAll(c => c["coluna"] + " = " + marcador(c)));
            dados.InsertRange(0, chave);
            if (estado == DataRowState.Deleted)
            {
                executa("DELETE FROM " + tabela + onde, valoresChave.ToArray());
                return string.Join(";", valoresChave);
            }
            List<object> valores = dados.ConvertAll(c => linha[(string)c["coluna"]]);
            if (estado == DataRowState.Added)
                executa("INSERT INTO " + tabela + " (" + string.Join(", ", dados.ConvertAll(c => (string)c["coluna"])) + ") VALUES (" + string.Join(", ", dados.ConvertAll(c => marcador(c))) + ")", valores.ToArray());
            else
                executa("UPDATE " + tabela + " SET " + string.Join(", ", dados.ConvertAll(c => c["coluna"] + " = " + marcador(c))) + onde, valores.Concat(valoresChave).ToArray());
            return string.Join(";", valores.GetRange(0, chave.Count));
        }

        /// <summary>
        /// Troca cada letra acentuada pela letra sem acento, um caractere por outro; null volta null.
        /// </summary>
        public static string RemoverAcentos(string texto)
        {
            if (texto == null)
                return null;
            StringBuilder sb = new StringBuilder();
            foreach (char c in texto.Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Trunca (sem arredondar) o valor na quantidade de casas decimais.
        /// </summary>
        public static decimal Truncar(decimal valor, int casas)
        {
            decimal fator = (decimal)Math.Pow(10, casas);
            return Math.Truncate(valor * fator) / fator;
        }
    }
}
