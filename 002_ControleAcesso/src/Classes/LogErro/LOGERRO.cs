/*
 * Saves one error-log entry by loading the caller's values into a new one-row typed data table and
 * passing that row, with an insert action and the configured Oracle connection string, to a shared
 * save routine.
 */
#region .REFERENCIAS

using ControleAcesso.Classes.LogErro;
using System;
using System.Web.UI;
using Utils.Classes;

#endregion

namespace ControleAcesso.Classes.LogErro
{
    public class LOGERRO
    {
        public void Inserir(DateTime dataHora, decimal idEmpresa, decimal idUsuario, string siglaModulo, decimal idFuncionalidade, string estacaoTrabalho, string url, string metodo, string logErro, string detalhe)
        {
            try
            {
                DsLOGERRO.LOGERRODataTable logErroTable = new DsLOGERRO.LOGERRODataTable();
                // The table starts empty, so this row becomes index 0, which the next line reads.
                logErroTable.AddLOGERRORow(0, dataHora, idEmpresa, idUsuario, siglaModulo, idFuncionalidade, estacaoTrabalho, url, metodo, logErro, detalhe);

                Utilitarios.Gravar(null, logErroTable[0], AcoesPagina.Inserir, System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString);
            }
            catch (Exception ex)
            {
                // Only the message is carried over.
                throw new Exception(ex.Message);
            }


        }

    }
}
