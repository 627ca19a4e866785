/*
 * Turns the agendamento query table into a DevExpress report whose data source holds eight columns
 * with readable captions, headed by the issuing user and the filter text.
 */
using System.Data;
using DevExpress.XtraReports.UI;
using ControleAcesso.Classes.Agendamento;

namespace ControleAcesso.WebForms.Agendamento
{
    /// <summary>
    /// Listagem de Agendamentos: os agendamentos da consulta, com o usuário que a emitiu e o filtro usado.
    /// </summary>
    public class RelAgendamento : XtraReport
    {
        public RelAgendamento(DsAGENDAMENTO.AGDAGENDAMENTO_CONSULTADataTable dt, string usuario, string filtro)
        {
            this.DisplayName = "Listagem de Agendamentos";
            this.HeaderLines.Add("Emitido por: " + usuario);
            this.HeaderLines.Add(filtro);

            // DefaultView.ToTable copies the rows in the view's current sort and filter, keeping
            // duplicates (false), with only these columns in this order.
            DataTable dados = dt.DefaultView.ToTable(false, "DATAHORA", "NOME", "CPF", "FONECEL", "FONEFIXO", "EMAIL", "UNIDADEATDDESC", "SITUACAODESC");
            string[] titulos = { "Data/Hora", "Nome", "CPF", "Celular", "Telefone", "E-mail", "Local de Atendimento", "Situação" };
            // Title i goes to column i, so titulos must list the same eight columns in the same
            // order.
            for (int i = 0; i < titulos.Length; i++)
                dados.Columns[i].Caption = titulos[i];
            this.DataSource = dados;
        }
    }
}
