using System;
using System.Text;

namespace Utils.Classes
{
    public class LikeExpression
    {
       
        #region ATRIBUTOS
        private string _expression;
        #endregion

        #region CONSTRUCTORS
        public LikeExpression(LikePattern pattern, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value não pode ser null ou vazio.");
            }

            ConstructSimpleExpression(pattern, value);
        }


        public LikeExpression(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value não pode ser null ou vazio.");
            }

            ConstructSimpleExpression(LikePattern.None, value);
         
        }

        public LikeExpression(params string[] values)
        {
            if (values == null || values.Length == 0)
            {
                throw new ArgumentException("values não pode ser null ou vazio.");
            }

            ConstructLikeByWords(values);
        }

        #endregion

        #region METODO PRIVADOS DE INICIALIZAÇÃO

        private void ConstructLikeByWords(string[] values)
        {
            if (values != null && values.Length > 0)
            {
                StringBuilder builder = new StringBuilder("%");
                foreach(string item in values)
                {
                    builder.AppendFormat("{0}%", RemoveInvalidCharacters(item)); 
                }

                _expression = builder.ToString();
            }
        }

          
        private void ConstructSimpleExpression(LikePattern pattern, string value)
        {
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
                    _expression = words;
                    break;
                default:
                    _expression = string.Empty;
                    break;
            }
        }

        #endregion

        #region METODO PRIVADOS 
        private string RemoveInvalidCharacters(string value)
        {
            return value.Replace("%", string.Empty);
        }

        #endregion
        
        #region PROPERTIES
        public string Expression
        {
            get { return _expression; }
        }
        #endregion
    }
}
