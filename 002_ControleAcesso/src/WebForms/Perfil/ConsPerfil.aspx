<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Consulta.Master" Inherits="ControleAcesso.WebForms.Perfil.ConsPerfil" %>
<asp:Content ID="Filtros" ContentPlaceHolderID="ContentFiltros" runat="server">
    <p>
        <asp:Label ID="Label3" runat="server" Text="Empresa" />
        <utils:DropDownListUtils ID="ddlEmpresa" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Módulo" />
        <asp:DropDownList ID="ddlModulo" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Descrição" />
        <asp:TextBox ID="txtDesc" runat="server" />
        <dx:ASPxButton ID="btnPesquisar" runat="server" Text="Pesquisar" OnClick="btnPesquisar_Click" />
    </p>
</asp:Content>
<asp:Content ID="Grade" ContentPlaceHolderID="ContentGrid" runat="server">
    <dx:ASPxGridView ID="grdConsulta" runat="server" SettingsBehavior-AllowFocusedRow="true">
        <Columns>
            <dx:GridViewDataColumn FieldName="IDPERFIL" Caption="Código" />
            <dx:GridViewDataColumn FieldName="DESCRICAO" Caption="Descrição" />
            <dx:GridViewDataColumn FieldName="DESCMODULO" Caption="Módulo" />
            <dx:GridViewDataColumn FieldName="SITUACAO" Caption="Situação" />
        </Columns>
    </dx:ASPxGridView>
</asp:Content>
<asp:Content ID="Barra" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnIncluir" runat="server" Text="Incluir" OnClick="btnIncluir_Click" />
    <dx:ASPxButton ID="btnAlterar" runat="server" Text="Alterar" OnClick="btnAlterar_Click" />
    <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
    <dx:ASPxButton ID="btnVisualizar" runat="server" Text="Visualizar" OnClick="btnVisualizar_Click" />
    <dx:ASPxButton ID="btnItemAcesso" runat="server" Text="Itens de Acesso" OnClick="btnItemAcesso_Click" />
</asp:Content>
