<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Consulta.Master" Inherits="Utils.Classes.ConsultaBase" %>
<script runat="server">
    // Página inicial: o módulo desta aplicação (CA) entra na sessão antes de ControlaSessaomodulo, que
    // renova a sessão pelo ticket e leva à troca de senha quando o ticket pede; o menu vem do master.
    protected void Page_Load(object sender, EventArgs e)
    {
        Session["Sigla_Modulo"] = "CA";
        if (!ControlaSessaomodulo())
            return;
        ((ControleAcesso.Library.MasterPages.Consulta)Master).Titulo = "Página Inicial";
        if (!IsPostBack && !String.IsNullOrEmpty(Request.QueryString["msg"]))
            Utils.Classes.Utilitarios.Alerta(this, Request.QueryString["msg"]);
    }
</script>
