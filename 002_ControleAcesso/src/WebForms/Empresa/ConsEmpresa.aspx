<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Consulta.Master" Inherits="ControleAcesso.WebForms.Empresa.ConsEmpresa" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentFiltros" runat="server">
    <p><asp:Label ID="Label2" runat="server" Text="CNPJ" /> <utils:TextBoxUtils ID="txtCNPJ" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Razão Social" /> <asp:TextBox ID="txtDesc" runat="server" />
        <dx:ASPxButton ID="btnPesquisar" runat="server" Text="Pesquisar" OnClick="btnPesquisar_Click" /></p>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentGrid" runat="server">
    <dx:ASPxGridView ID="grdConsulta" runat="server" SettingsBehavior-AllowFocusedRow="true">
        <Columns>
            <dx:GridViewDataColumn FieldName="IDEMPRESA" Caption="Código" />
            <dx:GridViewDataColumn FieldName="CNPJ" Caption="CNPJ" />
            <dx:GridViewDataColumn FieldName="RSOCIAL" Caption="Razão Social" />
            <dx:GridViewDataColumn FieldName="APELIDO" Caption="Apelido" />
            <dx:GridViewDataColumn FieldName="NOMEMUNICIPIO" Caption="Município" />
            <dx:GridViewDataColumn FieldName="UF" Caption="UF" />
            <dx:GridViewDataColumn FieldName="SITUACAO" Caption="Situação" />
        </Columns>
    </dx:ASPxGridView>
</asp:Content>
<asp:Content ID="Content3" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnIncluir" runat="server" Text="Incluir" OnClick="btnIncluir_Click" />
    <dx:ASPxButton ID="btnAlterar" runat="server" Text="Alterar" OnClick="btnAlterar_Click" />
    <dx:ASPxButton ID="btnVisualizar" runat="server" Text="Visualizar" OnClick="btnVisualizar_Click" />
    <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
</asp:Content>
