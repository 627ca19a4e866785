/*
 * Builds search patterns for a SQL LIKE operator from caller text. Each constructor rejects null
 * or empty input and then removes every percent sign from the text. It then adds percent
 * wildcards: a single value gets them according to a LikePattern choice, and a list of words is
 * joined in the given order with one between each word. The finished pattern is kept in one field
 * and read through Expression.
 */
using System;
using System.Text;

namespace Utils.Classes
{
    /// <summary>
    /// Classe utilitária para montar a expressão de pesquisa do operador LIKE padrão em banco de dados.
    /// </summary>
    public class LikeExpression
    {
       
        #region ATRIBUTOS
        private string _expression;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Constrói uma nova expressão unitária com a padronização informada para a esquerda,
        /// para a direita, ou para ambos os lados.
        /// </summary>
        /// <param name="pattern">Padronização da nova expressão, onde para esquerda (LikePattern.EndWith),
        /// para direta (LikePattern.StartWith), para ambos os lados (LikePattern.Both), sem padronização (LikePattern.None).</param>
        /// <param name="value">Expressão para busca</param>
        public LikeExpression(LikePattern pattern, string value)
        {
            // Checked before ConstructSimpleExpression, which would otherwise call Replace on a
            // null value.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value não pode ser null ou vazio.");
            }

            // Example: StartWith with "ab%c" gives "abc%".
            ConstructSimpleExpression(pattern, value);
        }


        /// <summary>
        /// Constrói uma nova expressão unitária sem padronização.
        /// </summary>
        /// <param name="value">Expressão para busca</param>
        public LikeExpression(string value)
        {
            // A single string argument binds to this constructor rather than the params one, under
            // C# overload rules, so new LikeExpression("x") yields x with no wildcards.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value não pode ser null ou vazio.");
            }

            ConstructSimpleExpression(LikePattern.None, value);
         
        }

        /// <summary>
        /// Constrói uma nova expressão baseada em um array de palavras, de forma que as palavras de
        /// busca no banco de dados independem da ordem que elas foram aplicadas na expressão.
        /// Todas as palavras são adicionadas com a padronização também de ambos os lados.
        /// </summary>
        /// <param name="values">Array de palavras de busca</param>
        public LikeExpression(params string[] values)
        {
            // A null or empty array is rejected here, so the guard inside ConstructLikeByWords
            // never sees it.
            if (values == null || values.Length == 0)
            {
                throw new ArgumentException("values não pode ser null ou vazio.");
            }

            // Only the array itself is checked: a null element makes Replace throw a
            // NullReferenceException, and an empty word adds another percent sign, so {"a", ""}
            // gives "%a%%".
            ConstructLikeByWords(values);
        }

        #endregion

        #region METODO PRIVADOS DE INICIALIZAÇÃO

        /// <summary>
        /// Each word is wrapped so any text may sit before, between and after the words, e.g.
        /// {"joao", "silva"} gives "%joao%silva%".
        /// </summary>
        private void ConstructLikeByWords(string[] values)
        {
            if (values != null && values.Length > 0)
            {
                // Starting with "%" means the first word need not be at the start of the column
                // value.
                StringBuilder builder = new StringBuilder("%");
                foreach(string item in values)
                {
                    builder.AppendFormat("{0}%", RemoveInvalidCharacters(item)); 
                }

                _expression = builder.ToString();
            }
        }

          
        /// <summary>
        /// The value is cleaned before the pattern is applied, so the only "%" characters in the
        /// result are the ones added here.
        /// </summary>
        private void ConstructSimpleExpression(LikePattern pattern, string value)
        {
            // A value made only of percent signs passes the constructor check but becomes empty
            // here, so None gives an empty expression and Both gives "%%".
            string words = RemoveInvalidCharacters(value);

            switch (pattern)
            {
                case LikePattern.StartWith:
                    _expression = string.Format("{0}%", words);
                    break;
                case LikePattern.EndWith:
                    _expression = string.Format("%{0}", words);
                    break;
                case LikePattern.Both:
                    _expression = string.Format("%{0}%", words);
                    break;
                case LikePattern.None:
                    // None keeps the cleaned value for an exact match, e.g. "a%b" becomes "ab".
                    _expression = words;
                    break;
                // A pattern outside the enum leaves an empty expression instead of throwing.
                default:
                    _expression = string.Empty;
                    break;
            }
        }

        #endregion

        #region METODO PRIVADOS 
        /// <summary>
        /// Only "%" is stripped, so a value's own percent sign cannot act as a wildcard; "_" and
        /// other characters are kept as given.
        /// </summary>
        private string RemoveInvalidCharacters(string value)
        {
            return value.Replace("%", string.Empty);
        }

        #endregion
        
        #region PROPERTIES
        /// <summary>
        /// Expressão gerada pela combinação dos valores e dos caracteres de padronização inicial e final.
        /// </summary>
        public string Expression
        {
            // Returns the pattern fixed at construction; there is no setter, so an instance never
            // changes.
            get { return _expression; }
        }
        #endregion
    }
}
