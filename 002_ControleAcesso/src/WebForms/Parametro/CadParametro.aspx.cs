/*
 * Code-behind for the system parameters page, which maps the fixed names in ListaParametros to
 * dropdowns and text boxes for the logged company and module. On the first request it fills the
 * dropdown lists, reads the stored parameter rows into a session-held typed table and copies each
 * value into its control. On save it walks every name in ListaParametros, adding rows for new
 * non-empty values and updating rows whose value changed. It then writes only the pending changes
 * inside a transaction, after setting audit context on the connection. The session table is what
 * carries the loaded rows and their states from the first request to the save postback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.Configuration;

using Utils.Classes;

using ControleAcesso.Classes.Auditoria;
using ControleAcesso.Classes.Departamento;
using ControleAcesso.Classes.Parametro;
using ControleAcesso.Classes.Perfil;
using DevExpress.Web;
using ControleAcesso.Classes.Modulo;

namespace ControleAcesso.WebForms.Parametro
{
   public partial class CadParametro : CadastroBase
   {
      /// <summary>
      /// Both closing and saving return to this page.
      /// </summary>
      public const string PaginaConsulta = "/Default.aspx";

      /// <summary>
      /// Group name stamped on every parameter row this page inserts.
      /// </summary>
      public const string ParNomeGrupo = "VTMANAGER";
      /// <summary>
      /// Names compared, after upper-casing and trimming, against stored NOMEPARAMETRO values; they
      /// match names in ListaParametros.
      /// </summary>
      public const string ParDepartUsuarioEscolar = "DEPARTUSUARIOESCOLAR";
      public const string ParPerfilUsuarioEscolarSup = "PERFILUSUARIOESCOLARSUP";
      public const string ParPerfilUsuarioEscolarDig = "PERFILUSUARIOESCOLARDIG";

      //parametros do envio de email
      public const string ParCADUSUARIOEMAILREMETENTE = "CADUSUARIOEMAILREMETENTE";
      public const string ParCADUSUARIOEMAILNOMEREMETENTE = "CADUSUARIOEMAILNOMEREMETENTE";
      public const string ParCADUSUARIOEMAILCOPIA = "CADUSUARIOEMAILCOPIA";
      public const string ParCADUSUARIOEMAILSMTP = "CADUSUARIOEMAILSMTP";
      public const string ParCADUSUARIOEMAILUSUARIOAUT = "CADUSUARIOEMAILUSUARIOAUT";
      public const string ParCADUSUARIOEMAILSENHAAUT = "CADUSUARIOEMAILSENHAAUT";

      /// <summary>
      /// Equals the number of names in ListaParametros.
      /// </summary>
      public const int TotalParametros = 9;

      /// <summary>
      /// Stored parameter rows for the company and module, kept in session so the table read on the
      /// first request is still there, with its row states, when Salvar runs on a postback.
      /// </summary>
      public DsPARAMETRO.PARAMETRODataTable Parametros
      {
         get { return Utilitarios.GetSession<DsPARAMETRO.PARAMETRODataTable>(this.Page, "Parametros", false); }
         set { Utilitarios.AddSession(this.Page, "Parametros", value); }
      }

      /// <summary>
      /// The stored authentication password is kept here instead of in txtEmailSenhaAut, so an
      /// empty password box on save keeps the previous value.
      /// </summary>
      private string EmailsenhaAut
      {
          get { return Utilitarios.GetSession<string>(this.Page, "EmailsenhaAut", false); }
         set { Utilitarios.AddSession(this.Page, "EmailsenhaAut", value); }
      }

      #region Eventos

      protected void Page_Load(object sender, EventArgs e)
      {
         ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Titulo = "Parâmetros do Sistema";

         if (!IsPostBack)
         {
            // Clears any table left in session by an earlier visit before choosing the mode; any
            // action other than Incluir prepares for alteration.
            Parametros = null;

            if (Utilitarios.GetAcao() == AcoesPagina.Incluir)
               PreparaInclusao();
            else
               PreparaAlteracao();

            ScriptManager.GetCurrent(this.Page).SetFocus(ddlDepUsuarioEscolar);
         }
      }

      protected void btnSalvarFechar_Click(object sender, EventArgs e)
      {
         Salvar(true);
      }

      protected void btnFechar_Click(object sender, EventArgs e)
      {
         // The Id from the query string, when present, is passed back unchanged.
         if (Request.QueryString["Id"] != null)
            Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar, "Id", Request.QueryString["Id"]));
         else
            Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar));
      }
      #endregion

      #region Métodos
      /// <summary>
      /// The names Salvar iterates, in this order; each is also the NOMEPARAMETRO of its row.
      /// </summary>
      public enum ListaParametros { DEPARTUSUARIOESCOLAR, PERFILUSUARIOESCOLARSUP, PERFILUSUARIOESCOLARDIG, 
         
         //parametros do envio de email
         CADUSUARIOEMAILREMETENTE, CADUSUARIOEMAILNOMEREMETENTE, CADUSUARIOEMAILCOPIA
         , CADUSUARIOEMAILSMTP, CADUSUARIOEMAILUSUARIOAUT, CADUSUARIOEMAILSENHAAUT}

      /// <summary>
      /// Obtem o valor do objeto de acordo o parametro passado
      /// </summary>
      /// <param name="DomPar"></param>
      /// <returns></returns>
      private string ObtemValorObjeto(string DomPar)
      {
         // Every branch matches after upper-casing and trimming, so stored names that differ only
         // in case or surrounding spaces still map to their control.
         if (DomPar.ToUpper().Trim() == ParDepartUsuarioEscolar)
         {
            return ddlDepUsuarioEscolar.SelectedValue;
         }
         else if (DomPar.ToUpper().Trim() == ParPerfilUsuarioEscolarDig)
         {
            return ddlPerfilUsuarioEscolarDig.SelectedValue;
         }
         else if (DomPar.ToUpper().Trim() == ParPerfilUsuarioEscolarSup)
         {
            return ddlPerfilUsuarioEscolarSup.SelectedValue;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILREMETENTE)
         {
            return txtEmailRemetente.Text;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILNOMEREMETENTE)
         {
            return txtEmailNomeRemetente.Text;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILSMTP)
         {
            return txtEmailSMTP.Text;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILUSUARIOAUT)
         {
            return txtEmailUsuarioAut.Text;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILSENHAAUT)
         {
            // Password precedence: a newly typed value, then the value loaded into session during
            // alteration, then empty. Empty creates no new row in Salvar, but for an existing row
            // it replaces a differing stored value.
            if (txtEmailSenhaAut.Text != string.Empty)
               return txtEmailSenhaAut.Text;
            else if (EmailsenhaAut != null)
               return EmailsenhaAut;
            else
               return string.Empty;
         }
         // Unknown names give null, which Salvar neither inserts nor writes over a stored value.
         return null;
      }

      /// <summary>
      /// A null value changes nothing. For dropdowns the value is selected only when the list holds
      /// an item with it; otherwise the current selection stays.
      /// </summary>
      private void AtribuiValorObjeto(string DomPar, string valor)
      {
         if (DomPar.ToUpper().Trim() == ParDepartUsuarioEscolar && valor != null)
         {
            ListItem li = ddlDepUsuarioEscolar.Items.FindByValue(valor);

            if (li != null)
            {
               ddlDepUsuarioEscolar.SelectedValue = li.Value;
               return;
            }
         }
         else if (DomPar.ToUpper().Trim() == ParPerfilUsuarioEscolarDig && valor != null)
         {
            ListItem li = ddlPerfilUsuarioEscolarDig.Items.FindByValue(valor);

            if (li != null)
            {
               ddlPerfilUsuarioEscolarDig.SelectedValue = li.Value;
               return;
            }
         }
         else if (DomPar.ToUpper().Trim() == ParPerfilUsuarioEscolarSup && valor != null)
         {
            ListItem li = ddlPerfilUsuarioEscolarSup.Items.FindByValue(valor);

            if (li != null)
            {
               ddlPerfilUsuarioEscolarSup.SelectedValue = li.Value;
               return;
            }
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILREMETENTE && valor != null)
         {
            txtEmailRemetente.Text = valor;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILNOMEREMETENTE && valor != null)
         {
            txtEmailNomeRemetente.Text = valor;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILSMTP && valor != null)
         {
            txtEmailSMTP.Text = valor;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILUSUARIOAUT && valor != null)
         {
            txtEmailUsuarioAut.Text = valor;
         }
         else if (DomPar.ToUpper().Trim() == ParCADUSUARIOEMAILSENHAAUT && valor != null)
         {            
            // The password goes to session, not into the text box.
            EmailsenhaAut = valor;
         }
      }

      private void PreparaAlteracao()
      {
         try
         { 

            // Lists are filled before values are applied, because AtribuiValorObjeto can only
            // select values already present; a null situation is passed here, while inclusion
            // passes the active value.
            CarregarDepartamento(null);
            CarregarPerfilModuloEscolar(null);

            PARAMETRO parametro = new PARAMETRO();
            this.Parametros = parametro.GetParametro(this.IdEmpresaLogada.ToString(), this.SiglaModulo, null, null, null, null);

            for (int i = 0; i <= this.Parametros.Rows.Count - 1; ++i)
            {
               // Database nulls come back as DBNull.Value, not null, so they pass this check and
               // arrive as an empty string.
               if (Parametros[i]["VALORPARAMETRO"] != null)
               {
                  AtribuiValorObjeto(Parametros[i].NOMEPARAMETRO, Parametros[i]["VALORPARAMETRO"].ToString());
               }
            }

            ScriptManager.GetCurrent(Page).SetFocus(ddlDepUsuarioEscolar.ClientID);
         }
         catch (Exception ex)
         {
            Utilitarios.Alerta(this.ddlDepUsuarioEscolar, Utilitarios.MensagemErro(ex));
         }
      }
      
      private void PreparaInclusao()
      {      
         // Inclusion lists only active departments; the profile lists get the situation "1" as it
         // stands.
         Decimal ativo = (int)Utilitarios.Ativo.Ativo;
         this.CarregarDepartamento(ativo);
         this.CarregarPerfilModuloEscolar("1");
         Utilitarios.PreparaInclusao(this.Page);
      }
      
      private void Salvar(bool fechar)
      {
         String ret = Utilitarios.ValidaPreenchimento(this.Page);

         if (ret != String.Empty)
         {
            Utilitarios.Alerta(ddlDepUsuarioEscolar, ret);
            return;
         }

         // Temporary keys for new rows start at -100 and advance for every name that has no stored
         // row, inserted or not. For example, if the first two missing names are blank and the
         // third is filled, that row gets -98.
         int IDPARAMETRO = -100;
         foreach (String pNome in Enum.GetNames(typeof(ListaParametros)))
         {
            // Filter built from the enum name; only the first match is used below.
            DataRow[] parametroObject = this.Parametros.Select(string.Concat("NOMEPARAMETRO = '", pNome, "'"));
            if (parametroObject.Length == 0)
            {
               //Verifica se esta null ou vazio, para não inserir na tabela
               if (ObtemValorObjeto(pNome) != null && ObtemValorObjeto(pNome) != String.Empty)
               {

                  DsPARAMETRO.PARAMETRORow parametroNovoObject = this.Parametros.NewPARAMETRORow();
                  parametroNovoObject["IDEMPRESA"] = this.IdEmpresaLogada.ToString();
                  parametroNovoObject["SIGLA"] = SiglaModulo;
                  parametroNovoObject["IDPARAMETRO"] = IDPARAMETRO;
                  parametroNovoObject["GRUPOPARAMETRO"] = ParNomeGrupo;
                  parametroNovoObject["NOMEPARAMETRO"] = pNome;
                  parametroNovoObject["VALORPARAMETRO"] = ObtemValorObjeto(pNome);
                  // ANO takes the server's current year.
                  parametroNovoObject["ANO"] = DateTime.Now.Year;
                  Parametros.AddPARAMETRORow(parametroNovoObject);

               }
               ++IDPARAMETRO;
            }
            // A parameter this page does not show (null) keeps its stored value.
            else if (ObtemValorObjeto(pNome) != null && !parametroObject[0]["VALORPARAMETRO"].ToString().Equals(ObtemValorObjeto(pNome)))
            {
               // After the new value is set, the row is loaded back with acceptChanges false,
               // which keeps it pending so GetChanges still picks it up; BeginLoadData and
               // EndLoadData suspend notifications and constraint checks around the load.
               parametroObject[0]["VALORPARAMETRO"] = ObtemValorObjeto(pNome);
               this.Parametros.BeginLoadData();
               this.Parametros.LoadDataRow(parametroObject[0].ItemArray, false);
               this.Parametros.EndLoadData();
            }
         }

         // The inner catch rolls back once a transaction exists and rethrows; this outer catch
         // turns any failure, including Open or audit errors, into an alert and keeps the user on
         // the page.
         try
         {

            using (OleDbConnection conn = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
               OleDbTransaction trans = null;

               try
               {
                  conn.Open();

                  int idFuncionalidade = 3;
                  AUDITORIA auditoria = new AUDITORIA();
                  // The audit context is set on the open connection before the transaction starts;
                  // idFuncionalidade and "s" are passed as they stand.
                  auditoria.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), this.SiglaModulo,
                     Page.Request.UserHostName, Page.Request.Url.ToString(),
                     "s", conn, idFuncionalidade);

                  trans = conn.BeginTransaction();

                  // GetChanges returns only the added and modified rows, or null when nothing
                  // changed; in that case the empty transaction is still committed.
                  if (Parametros.GetChanges() != null)
                     Utilitarios.Gravar(Parametros.GetChanges(), conn, trans);

                  trans.Commit();
               }
               catch
               {
                  if (trans != null)
                     trans.Rollback();
                  throw;
               }
            }
         }
         catch (Exception ex)
         {
            Utilitarios.Alerta(ddlDepUsuarioEscolar, Utilitarios.MensagemErro(ex));
            return;
         }

         ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Salvo = null;
         // The redirect sits outside the try, so its ThreadAbortException is not reported as a
         // save error.
         Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar));
      }

      #region DDLs

      private void CarregarDepartamento(Decimal? situacao)
      {
         DEPARTAMENTO departamento = new DEPARTAMENTO();

         // Cleared before refilling so repeated loads do not duplicate items.
         ddlDepUsuarioEscolar.Items.Clear();
         ddlDepUsuarioEscolar.Items.AddRange(departamento.GetListaDepartamento(
            null,
            this.IdEmpresaLogada,
            null,
            situacao
         ));
      }

      private void CarregarPerfilModuloEscolar(String situacao)
      {
         MODULO moduloEscolar = new MODULO();
         // Takes the first module row returned for "ES"; with no rows the index throws, and during
         // alteration the catch in PreparaAlteracao turns that into an alert.
         String idModuloEscolar = moduloEscolar.GetModulo(null, "ES", null, null)[0].IDMODULO.ToString();

         PERFIL perfil = new PERFIL();

         // Each list gets its own call and its own ListItem objects, since items shared between
         // two lists would share their Selected state.
         ddlPerfilUsuarioEscolarSup.Items.Clear();
         ddlPerfilUsuarioEscolarDig.Items.Clear();
         ddlPerfilUsuarioEscolarDig.Items.AddRange(perfil.GetListaPerfil(this.IdEmpresaLogada.ToString(), null, null, idModuloEscolar, situacao));
         ddlPerfilUsuarioEscolarSup.Items.AddRange(perfil.GetListaPerfil(this.IdEmpresaLogada.ToString(), null, null, idModuloEscolar, situacao));
      }
      #endregion
      #endregion
   }
}
