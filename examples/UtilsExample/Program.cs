using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Utils.Classes;
using Utils.Classes.Cobranca;
using Utils.Classes.Cobranca.Bradesco;

namespace UtilsExample
{
    /// <summary>
    /// Exemplo da biblioteca Utils: boleto, remessa e retorno CNAB 400, valor por extenso e LIKE.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // O extenso e os valores dependem do formato "1.234,56".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Console.OutputEncoding = new System.Text.UTF8Encoding(false);

            DateTime emissao = DateTime.Today, vencimento = DateTime.Today.AddDays(30);
            decimal valor = 1234.56m;
            string agencia = "1234", conta = "12345", nossoNumero = "1234567";

            // Boleto Bradesco: código de barras e linha digitável.
            Boleto boleto = new Boleto("237", "Banco Bradesco S.A.", "Empresa Exemplo Ltda", "12.345.678/0001-90", "Pagável em qualquer banco",
                emissao, "DOC1", "DM", emissao, 9, vencimento, agencia, "0", conta, "6", "4321", nossoNumero, "P",
                valor, 0, 0, 0, 0, valor, "Não receber após o vencimento", "", "", "", "", "José da Silva", "111.222.333-44",
                "Rua São João, 10", "01234-567", "");
            Console.WriteLine("Boleto " + boleto.codigoBanco + "-" + boleto.digitoBanco + ", vencimento " + vencimento.ToString("dd/MM/yyyy") + ", valor " + valor.ToString("N2"));
            Console.WriteLine("  Código de barras:  " + boleto.codigoBarras + " (" + boleto.codigoBarras.Length + " dígitos)");
            Console.WriteLine("  Linha digitável:   " + boleto.linhaDigitavelCampo1 + boleto.linhaDigitavelCampo2 + boleto.linhaDigitavelCampo3
                + boleto.linhaDigitavelCampo4 + " " + boleto.linhaDigitavelCampo5);

            // Uma linha de transação da remessa CNAB 400 do Bradesco para o mesmo título.
            Remessa_Transacao_Bradesco transacao = new Remessa_Transacao_Bradesco();
            transacao.LoadStruct(EnumCobranca.CNAB.CNAB_400, 1, "0009" + agencia.PadLeft(5, '0') + conta.PadLeft(7, '0') + "6", "DOC1", "000",
                false, 0, nossoNumero, "P", 0, 2, false, "DOC1", vencimento, valor, "01", emissao, "00", "00", 0, 0, 0, 0,
                "01", "111.222.333-44", "José da Silva", "Rua São João, 10", "", "01234", "567", "", 2);
            string linhaRemessa = transacao.linha;
            Console.WriteLine("Remessa CNAB 400, linha de transação (" + linhaRemessa.Length + " posições):");
            Console.WriteLine("  [" + linhaRemessa + "]");

            // Uma linha de retorno do Bradesco montada com o título liquidado, lida de volta.
            char[] retorno = new string(' ', 400).ToCharArray();
            Coloca(retorno, 109, "06");                                                  // ocorrência: liquidação
            Coloca(retorno, 111, vencimento.ToString("ddMMyy"));                         // data da ocorrência
            Coloca(retorno, 117, "DOC1");                                                // número do documento
            Coloca(retorno, 135, nossoNumero.PadLeft(11, '0'));                          // nosso número
            Coloca(retorno, 153, ((long)(valor * 100)).ToString().PadLeft(13, '0'));     // valor do título
            Coloca(retorno, 241, new string('0', 39));                                   // desconto, valor pago e juros
            Coloca(retorno, 254, ((long)(valor * 100)).ToString().PadLeft(13, '0'));     // valor pago
            Coloca(retorno, 296, vencimento.AddDays(1).ToString("ddMMyy"));              // data do crédito
            Coloca(retorno, 395, "000002");
            Retorno_Transacao_Bradesco lido = new Retorno_Transacao_Bradesco();
            lido.LoadStruct(EnumCobranca.CNAB.CNAB_400, new string(retorno));
            Console.WriteLine("Retorno Bradesco lido: nosso número " + lido._nossoNumero + ", documento " + lido._numeroDocumento
                + ", ocorrência " + lido._idOcorrencia + " em " + lido._dataOcorrencia.ToString("dd/MM/yyyy")
                + ", pago " + lido._valorPago.ToString("N2") + ", crédito " + lido._dataCredito.Value.ToString("dd/MM/yyyy"));

            // Valor pago por extenso.
            Console.WriteLine("Por extenso: " + Extenso.RetornaValorExtenso(lido._valorPago));

            // Pesquisa LIKE sobre uma tabela de sacados.
            DataTable sacados = new DataTable();
            sacados.Columns.Add("NOME");
            foreach (string nome in new[] { "JOSE DA SILVA", "MARIA SILVA", "JOSEFA SOUZA" })
                sacados.Rows.Add(nome);
            LikeExpression like = new LikeExpression(LikePattern.StartWith, "JOSE");
            Console.Write("LIKE '" + like.Expression + "':");
            foreach (DataRow r in sacados.Select("NOME LIKE '" + like.Expression + "'"))
                Console.Write(" [" + r["NOME"] + "]");
            Console.WriteLine();
        }

        /// <summary>Coloca o texto na linha a partir da coluna (contada de 1).</summary>
        static void Coloca(char[] linha, int coluna, string texto)
        {
            texto.CopyTo(0, linha, coluna - 1, texto.Length);
        }
    }
}
