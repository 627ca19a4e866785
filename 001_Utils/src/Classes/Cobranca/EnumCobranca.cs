using System;
using System.Web.UI.WebControls;

namespace Utils.Classes.Cobranca
{
    /// <summary>
    /// Bank codes and bank digits, plus helpers that turn these enums into ListItem arrays for
    /// dropdowns.
    /// </summary>
    public static class EnumCobranca
    {
        /// <summary>
        /// Enum que representa o codigo do banco
        /// </summary>
        public enum BANCO
        {
            /// <summary>
            ///  237
            /// </summary>
            BRADESCO = 237,
            /// <summary>
            /// 341
            /// </summary>
            ITAU = 341,
            /// <summary>
            /// 756
            /// </summary>
            SICOOB = 756,
            /// <summary>
            /// 748
            /// </summary>
            SICREDI = 748,
            /// <summary>
            /// 1
            /// </summary>
            BANCO_DO_BRASIL = 1
        }

        /// <summary>
        /// Enum que representa dígito do banco
        /// </summary>
        public enum BANCODIGITO
        {
            /// <summary>
            ///  2
            /// </summary>
            BRADESCO = 2,
            /// <summary>
            /// 7
            /// </summary>
            ITAU = 7,
            /// <summary>
            /// 0
            /// </summary>
            SICOOB = 0,
            /// <summary>
            /// sem dígito
            /// </summary>
            SICRED = -1
        }

        /// <summary>
        /// Recupera o DIgito verficador do banco
        /// </summary>
        /// <param name="codigo">Código do banco a ser consultado </param>
        /// <returns>Retorna o digito verificador</returns>
        public static int GetBancoDigito(string codigo)
        {
            // Enum values are compared through GetHashCode(), which for an int-based enum returns
            // the numeric value.
            if (codigo == EnumCobranca.BANCO.BRADESCO.GetHashCode().ToString())
            {
                return EnumCobranca.BANCODIGITO.BRADESCO.GetHashCode();
            }
            if (codigo == EnumCobranca.BANCO.SICOOB.GetHashCode().ToString())
            {
                return EnumCobranca.BANCODIGITO.SICOOB.GetHashCode();
            }
            if (codigo == EnumCobranca.BANCO.ITAU.GetHashCode().ToString())
            {
                return EnumCobranca.BANCODIGITO.ITAU.GetHashCode();
            }
            if (codigo == EnumCobranca.BANCO.SICREDI.GetHashCode().ToString())
            {
                return EnumCobranca.BANCODIGITO.SICRED.GetHashCode();
            }

            // Unknown codes, including Banco do Brasil, return 0. That is the same value as
            // Sicoob's digit, so callers cannot tell "unknown" apart from 0.
            return 0;
        }

        /// <summary>
        /// Enum que representa modelo da remessa de acordo com os arquivos CNAB
        /// </summary>
        public enum CNAB
        {
            /// <summary>
            /// 400, utilizado pelo Bradesco, Itaú e Sicredi.
            /// </summary>
            CNAB_400 = 400,
            /// <summary>
            /// 240, utilizado pelo banco do brasil.
            /// </summary>
            CNAB_240 = 240
        }

        /// <summary>
        /// Informações que irão no domínio da Ocorrência do banco
        /// </summary>
        public enum RETORNO_OCORRENCIA
        {
            ENTRADA_CONFIRMADA = 2,
            ENTRADA_REJEITADA = 3,
            LIQUIDAÇÃO_NORMAL = 6,
            TÍTULO_PAGO_EM_CHEQUE = 16,
            LIQUIDACAO_TITULO_NAO_REGISTRADO = 17,
            INSTRUÇÃO_REJEITADA = 32,
            OUTRAS = 99
        }

        /// <summary>
        /// Tipos de Domínios, criados para facilitar preenchimento do objeto ListItem
        /// </summary>
        public enum Dominios
        {
            DomCNAB = 0,
            DomBANCO = 1,
            DomBANCODIGITO = 2,
            
            /// <summary>
            /// Any value not listed falls to RETORNO_OCORRENCIA in BuscaConteudoDominio.
            /// </summary>
            DomRETORNO_OCORRENCIA = 3
        };

        /// <summary>
        /// Recupera o domínio
        /// </summary>
        /// <param name="dominio">Tipo do Dominio</param>
        /// <returns>Retorna a lista com os itens do domínio desejado</returns>
        public static ListItem[] GetDominio(Dominios dominio)
        {
            Type _tipo = BuscaConteudoDominio(dominio);
            // The cast to int[] works because every enum listed here is int-based.
            int[] _valores = (int[])Enum.GetValues(_tipo);
            ListItem[] _listItens = new ListItem[_valores.Length];
            for (int i = 0; i < _valores.Length; i++)
            {
                ListItem _listItem = new ListItem();
                _listItem.Value = _valores[i].ToString();
                // Underscores become spaces in the display text. Accented member names are shown
                // as written.
                _listItem.Text = Enum.GetName(_tipo, _valores[i]).Replace('_', ' ');
              
                // A member named EmBranco turns into an empty item. None of the enums here
                // currently defines one.
                if (_listItem.Text == "EmBranco")
                {
                    _listItem.Text = "";
                    _listItem.Value = "";
                }

                _listItens.SetValue(_listItem, i);
            }
            return _listItens;
        }

        /// <summary>
        /// Ação que faz a busca do conteúdo do domínio, baseado no tipo de domínio passado.
        /// </summary>
        /// <param name="dominio">Tipo do Dominio</param>
        /// <returns>Retorna uma lista os itens para o domínio desejado</returns>
        public static Type BuscaConteudoDominio(Dominios dominio)
        {
            switch (dominio)
            {  
                case Dominios.DomCNAB:
                    return typeof(CNAB);                     
                case Dominios.DomBANCO:
                    return typeof(BANCO);
                case Dominios.DomBANCODIGITO:
                    return typeof(BANCODIGITO);
                default:
                    return typeof(RETORNO_OCORRENCIA);
            }
        }
    }
}
