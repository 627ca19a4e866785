using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Text;
using Utils.Classes.Cobranca.Bradesco;

namespace Utils.Classes.Cobranca
{
    /// <summary>
    /// Joins the remittance lines as header, then one line per transaction, then trailer, each
    /// ending with AppendLine's newline, including the last.
    /// </summary>
    public class Remessa
    {
        /// <summary>
        /// GetConteudoArquivoRemessaBradesco - monta o conteúdo do arquivo de remessa
        /// </summary>
        /// <param name="header">header</param>
        /// <param name="listaTransacao">listaTransacao</param>
        /// <param name="trailler">trailler</param>
        /// <returns>string</returns>
        public string GetConteudoArquivoRemessaBradesco(Remessa_Header_Bradesco header, List<Remessa_Transacao_Bradesco> listaTransacao, Remessa_Trailler_Bradesco trailler)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(header.linha); //1ª LINHA DO ARQUIVO - HEADER
                // An empty list still produces a valid header + trailer file. A null list throws.
                foreach (Remessa_Transacao_Bradesco t in listaTransacao) { sb.AppendLine(t.linha); } // DEMAIS LINHAS COM AS TRANSAÇÕES
                sb.AppendLine(trailler.linha); //ULTIMA LINHA COM O TRAILLER DO ARQUIVO
                return sb.ToString();
            }
            catch (Exception ex) { throw (new Exception(ex.Message)); }
        }

        /// <summary>
        /// Same layout as the Bradesco version, using the Sicoob line types.
        /// </summary>
        public string GetConteudoArquivoRemessaSicoob(Utils.Classes.Cobranca.Sicoob.Remessa_Header_Sicoob header, List<Utils.Classes.Cobranca.Sicoob.Remessa_Transacao_Sicoob> listaTransacao, Utils.Classes.Cobranca.Sicoob.Remessa_Trailler_Sicoob trailler)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(header.linha); //1ª LINHA DO ARQUIVO - HEADER
                foreach (Utils.Classes.Cobranca.Sicoob.Remessa_Transacao_Sicoob t in listaTransacao) { sb.AppendLine(t.linha); } // DEMAIS LINHAS COM AS TRANSAÇÕES
                sb.AppendLine(trailler.linha); //ULTIMA LINHA COM O TRAILLER DO ARQUIVO
                return sb.ToString();
            }
            catch (Exception ex) { throw (new Exception(ex.Message)); }
        }

        /// <summary>
        /// Same layout as the Bradesco version, using the Itaú line types.
        /// </summary>
        public string GetConteudoArquivoRemessaItau(Utils.Classes.Cobranca.Itau.Remessa_Header_Itau header, List<Utils.Classes.Cobranca.Itau.Remessa_Transacao_Itau> listaTransacao, Utils.Classes.Cobranca.Itau.Remessa_Trailler_Itau trailler)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(header.linha); //1ª LINHA DO ARQUIVO - HEADER
                foreach (Utils.Classes.Cobranca.Itau.Remessa_Transacao_Itau t in listaTransacao) { sb.AppendLine(t.linha); } // DEMAIS LINHAS COM AS TRANSAÇÕES
                sb.AppendLine(trailler.linha); //ULTIMA LINHA COM O TRAILLER DO ARQUIVO
                return sb.ToString();
            }
            catch (Exception ex) { throw (new Exception(ex.Message)); }
        }
    }
}
