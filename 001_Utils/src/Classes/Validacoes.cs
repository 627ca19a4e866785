using System.Linq;
using System.Text.RegularExpressions;

namespace Utils.Classes
{
    /// <summary>
    /// Validação de documentos e endereços informados nos cadastros.
    /// </summary>
    public static class Validacoes
    {
        /// <summary>
        /// CPF com ou sem máscara: 11 dígitos, não todos iguais, e os dois dígitos verificadores (módulo 11) conferem.
        /// </summary>
        public static bool ValidarCPF(string cpf)
        {
            string digitos = Regex.Replace(cpf ?? string.Empty, @"\D", string.Empty);
            if (digitos.Length != 11 || digitos.Distinct().Count() == 1)
                return false;
            for (int tamanho = 9; tamanho <= 10; tamanho++)
            {
                int soma = 0;
                for (int i = 0; i < tamanho; i++)
                    soma += (digitos[i] - '0') * (tamanho + 1 - i);
                int resto = soma * 10 % 11 % 10;
                if (resto != digitos[tamanho] - '0')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Forma de um endereço de e-mail: nome@domínio.extensão, sem espaços.
        /// </summary>
        public static bool ValidarEmail(string email)
        {
            return email != null && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
        }
    }
}
