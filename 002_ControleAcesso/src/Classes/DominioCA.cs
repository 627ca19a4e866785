/*
 * Turns fixed enumerations into arrays of ListItem for web list controls. A caller passes a member
 * of Dominios. BuscaConteudoDominio maps it to the nested enum that holds the entries. GetDominio
 * then reads that enum's values and names and builds one ListItem per member, with the number as
 * Value and the name, underscores turned into spaces, as Text. MenuDx also compares menu rows
 * directly against DomTipoObjItemAcesso. Adding a domain needs a new Dominios member, a new enum
 * and a matching case in BuscaConteudoDominio.
 */
using System;
using System.Web.UI.WebControls;

namespace ControleAcesso.Classes
{
    /// <summary>
    /// Classe para controlar os domínios estáticos do sistema
    /// </summary>
    public static class DominioCA
    {
        /// <summary>
        /// Retorna uma lista com os Itens do domínio 
        /// </summary>
        public static ListItem[] GetDominio(Dominios dominio)
        {
            // Any Dominios value without a case can only arrive by casting an int, and it falls to
            // the VT functionality enum, so the type passed on is never null.
            Type tipoDominio = BuscaConteudoDominio(dominio);

            // GetValues orders the members by numeric value, not by declaration. The cast to int[]
            // works because every enum here has int as its underlying type. For
            // DomFuncionalidadeModuloCC the order is 1 to 8 and then 18, 19, 20, even though 18 to
            // 20 are declared before 7 and 8.
            int[] valoresDominio = (int[])(Enum.GetValues(tipoDominio));

            // There is one slot per enum member, so the result length equals the member count, and
            // an enum with no members gives an empty array.
            ListItem[] litens = new ListItem[valoresDominio.Length];

            for (int i = 0; i < valoresDominio.Length; i++)
            {
                var liItem = new ListItem();
                liItem.Value = valoresDominio[i].ToString();

                // Example: value 4 of DomFuncionalidadeModuloCA becomes Value "4" and Text
                // "Cadastrar Item Acesso". Accented names keep their accents, so Operação_Restrita
                // becomes "Operação Restrita".
                liItem.Text = Enum.GetName(tipoDominio, valoresDominio[i]).Replace('_', ' ');
                // The test runs after the underscore replacement and compares the whole text. Only
                // a member named exactly EmBranco turns into an entry with empty Text and Value,
                // which a list can show as a blank choice.
                if (liItem.Text == "EmBranco")
                {
                    liItem.Text = "";
                    liItem.Value = "";
                }

                // The item is stored at its position in the sorted values from GetValues.
                litens[i] = liItem;
            }

            return litens;
        }

        /// <summary>
        /// Busca o tipo (Conteúdo) do Dominio escolhido
        /// </summary>
        public static Type BuscaConteudoDominio(Dominios dominio)
        {
            // Each case returns the enum whose name matches the Dominios member. The Dominios
            // numbers themselves (0 to 11, in declaration order) only choose the case and are
            // never placed in a list.
            switch (dominio)
            {
                case Dominios.DomTipoObjItemAcesso:
                    return typeof(DomTipoObjItemAcesso);
                case Dominios.DomTipoAcessoUsuario:
                    return typeof(DomTipoAcessoUsuario);
                case Dominios.DomFuncionalidadeModuloCA:
                    return typeof(DomFuncionalidadeModuloCA);
                case Dominios.DomFuncionalidadeModuloCF:
                    return typeof(DomFuncionalidadeModuloCF);
                case Dominios.DomFuncionalidadeModuloVT:
                    return typeof(DomFuncionalidadeModuloVT);
                case Dominios.DomFuncionalidadeModuloES:
                    return typeof(DomFuncionalidadeModuloES);
                case Dominios.DomFuncionalidadeModuloSN:
                    return typeof(DomFuncionalidadeModuloSN);
                case Dominios.DomFuncionalidadeModuloIM:
                    return typeof(DomFuncionalidadeModuloIM);
                case Dominios.DomFuncionalidadeModuloCC:
                    return typeof(DomFuncionalidadeModuloCC);
                case Dominios.DomFuncionalidadeModuloHS:
                    return typeof(DomFuncionalidadeModuloHS);
                case Dominios.DomFuncionalidadeModuloIT:
                    return typeof(DomFuncionalidadeModuloIT);
                case Dominios.DomFuncionalidadeModuloPOS:
                    return typeof(DomFuncionalidadeModuloPOS);
                default:
                    return typeof(DomFuncionalidadeModuloVT);
            }
        }

        /// <summary>
        /// These numbers are what GetDominio puts in ListItem.Value, so renumbering a member
        /// changes both the Value of its list entry and its place in the list.
        /// </summary>
        public enum DomFuncionalidadeModuloCA
        {
            //Funcionalidades do Módulo Controle de Acesso
            Cadastrar_Empresa = 1,
            Cadastrar_Departamento = 2,
            Cadastrar_Modulo = 3,
            Cadastrar_Item_Acesso = 4,
            Cadastrar_Perfil = 5,
            Cadastrar_Usuario = 6,
            Cadastrar_Permissao_Acesso = 7,
            Cadastrar_Usuario_Perfil = 8,
            Cadastrar_Usuario_Departamento = 9
        }

        /// <summary>
        /// Address, electronic address and phone use 18 to 20, the same numbers as in the CF and VT
        /// enums. Because lists follow numeric order, those three entries appear after 7 and 8.
        /// </summary>
        public enum DomFuncionalidadeModuloCC
        {
            Cadastrar_Empresas_Transportes = 1,
            Cadastrar_Tipos_Movimentos = 2,
            Cadastrar_Aplicacoes = 3,
            Cadastrar_Aplicacoes_Grupos = 4,
            Cadastrar_Empresas_Transportes_ContaCorrente = 5,
            Cadastrar_Repasses = 6,
            Cadastrar_Endereco = 18,
            Cadastrar_Endereco_Eletronico = 19,
            Cadastrar_Telefone = 20,
            Cadastrar_Indice_Participacao = 7,
            Cadastrar_Indice_Participacao_Empresa = 8
        }

        public enum DomFuncionalidadeModuloCF
        {
            //Funcionalidades do Módulo Ciclo Formativo
            Cadastrar_Pais = 1,
            Cadastrar_Municipio = 2,
            Parametros = 3,
            Cadastrar_Nivel_Escolar = 4,
            Cadastrar_Modalidade_Escolar = 5,
            Cadastrar_Serie_Escolar = 6,
            Cadastrar_Instituicao_Ensino = 7,
            Cadastrar_Instituicao_Ensino_SeriesCursos = 8,
            Cadastrar_Templates_Horarios = 9,
            Cadastrar_Turmas = 10,
            Cadastrar_Turmas_Horarios = 11,
            Cadastrar_Instituicao_Usuario = 12,
            Cadastrar_Endereco = 18,
            Cadastrar_Endereco_Eletronico = 19,
            Cadastrar_Telefone = 20,
            Cadastrar_Grupo_Mensagem = 21,
            Cadastrar_Grupo_Mensagem_Destinatario = 22,
            Cadastrar_Mensagem = 23,
            Cadastrar_Mensagem_Destinatario = 24
        }

        public enum DomFuncionalidadeModuloES
        {
            //Funcionalidades do Módulo Easy School
            Cadastrar_Alunos = 1,
            Cadastrar_Alunos_Turmas = 2,
            Processar_Arquivo_Auditoria = 3,
            Pre_Cadastro_Aluno = 4
        }

        public enum DomFuncionalidadeModuloHS
        {
            //Funcionalidades do Módulo HelpSchool
            Autenticacao_Usuario = 1
        }

        public enum DomFuncionalidadeModuloIM
        {
            //Funcionalidades do Módulo Importacao de arquivos...
            Importar_Dados_CCT = 1
        }

        public enum DomFuncionalidadeModuloIT
        {
            //Funcionalidades do Módulo Integração de Tarifador
            Cadastrar_Caixa = 1,
            Cadastrar_Produto = 2,
            Cadastrar_Caixa_Coleta = 3,
            Cadastrar_Promotor = 4,
            Cadastrar_Local_Conferencia = 5,
            Cadastrar_Operador_Conferencia = 6,
            Lancar_Boletos_POS = 7
        }

        public enum DomFuncionalidadeModuloPOS
        {
            //Funcionalidades do Módulo "Ponto de Operação"
            Cadastrar_Regioes = 1,
            Cadastrar_Tipos_de_Locais = 2,
            Cadastrar_Tipos_de_Agentes = 3,
            Cadastrar_Tipos_de_Deposito = 4,
            Cadastrar_Locais = 5,
            Cadastrar_Tipos_de_Agente_Venda = 6,
            Relacionar_Tipos_de_Deposito_ao_Local = 7,
            Cadastrar_Transportadores = 8,
            Cadastrar_Produtos = 9,
            Cadastrar_Agentes = 10,
            Cadastrar_Escalas = 11,
            Relacionar_Agentes_a_Escala = 12,
            Cadastrar_Status_Movimento = 13,
            Cadastrar_Acao_Movimento = 14,
            Cadastrar_Tipo_Movimento = 15,
            Configurar_Acao_Movimento = 16



        }

        public enum DomFuncionalidadeModuloSN
        {//Funcionalidades do Módulo Sincronizador
            Sincronizar_Instituicao_Ensino = 1,
            Sincronizar_Providers = 2,
            Sincronizar_Alunos = 3,
            Sincronizar_Users = 4,
            Sincronizar_ScheduleRestr = 5
        }

        /// <summary>
        /// Numbers jump from 6 to 18 and from 20 to 25, and GetDominio lists the entries in this
        /// numeric order rather than as written.
        /// </summary>
        public enum DomFuncionalidadeModuloVT
        {//Funcionalidades do Módulo VT
            Cadastrar_Locations = 1,
            Gerar_Fatura_Locations = 2,
            Gerar_Titulo = 3,
            Cadastrar_PedidoVT = 4,
            Cadastrar_PedidoVT_Itens = 5,
            Cadastrar_Location_DadosCobranca = 6,
            Cadastrar_Endereco = 18,
            Cadastrar_Endereco_Eletronico = 19,
            Cadastrar_Telefone = 20,
            Cadastrar_PDV = 25,
            Gerar_Fatura_Parceiros = 26,
            Cadastrar_Titulares = 27,
            Cadastrar_Contratos = 28,
            Cadastrar_Contratos_Cartoes = 29,
            Gerar_Faturas_Contratos = 30,
            Importar_Vendas_NetSales = 31,
            Importar_Boletos_NetSales = 32
        }

        public enum DomTipoAcessoUsuario
        {
            //Define o tipo de acesso que o usuário tem a aplicação
            Colaborador = 1,
            Acesso_Externo = 2
        }

        /// <summary>
        /// Unlike the other enums, this one starts at 0. MenuDx compares row TIPOOBJ values with
        /// Item_de_Menu (0) and Página (1) to decide which rows can become top-level menu entries.
        /// </summary>
        public enum DomTipoObjItemAcesso
        {
            //Define o tipo do item cadastrado dentro do Módulo de Controle de Acesso
            Item_de_Menu = 0,
            Página = 1,
            Botão = 2,
            Operação_Restrita = 3
        }

        /// <summary>
        /// Keep this in step with the cases in BuscaConteudoDominio: a member added here without a
        /// case yields the VT enum.
        /// </summary>
        public enum Dominios
        {
            DomTipoObjItemAcesso,
            DomTipoAcessoUsuario,
            DomFuncionalidadeModuloCA,
            DomFuncionalidadeModuloCF,
            DomFuncionalidadeModuloVT,
            DomFuncionalidadeModuloES,
            DomFuncionalidadeModuloSN,
            DomFuncionalidadeModuloIM,
            DomFuncionalidadeModuloCC,
            DomFuncionalidadeModuloHS,
            DomFuncionalidadeModuloIT,
            DomFuncionalidadeModuloPOS
        }
    }
}
