<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Consulta.Master" Inherits="ControleAcesso.WebForms.Departamento.ConsDepartamento" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentFiltros" runat="server">
    <p><asp:Label ID="Label2" runat="server" Text="Código" /> <utils:TextBoxUtils ID="txtCodigo" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Descrição" /> <asp:TextBox ID="txtDesc" runat="server" />
        <dx:ASPxButton ID="btnPesquisar" runat="server" Text="Pesquisar" OnClick="btnPesquisar_Click" /></p>
    <p><asp:Label ID="Label3" runat="server" Text="Situação" />
        <asp:RadioButtonList ID="rbSit" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1" Text="Ativo" Selected="True" />
            <asp:ListItem Value="0" Text="Inativo" />
            <asp:ListItem Value="2" Text="Todos" />
        </asp:RadioButtonList></p>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentGrid" runat="server">
    <dx:ASPxGridView ID="grdConsulta" runat="server" SettingsBehavior-AllowFocusedRow="true">
        <Columns>
            <dx:GridViewDataColumn FieldName="IDDEPARTAMENTO" Caption="Código" />
            <dx:GridViewDataColumn FieldName="DESCRICAO" Caption="Descrição" />
            <dx:GridViewDataColumn FieldName="NOMEEMPRESA" Caption="Empresa" />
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
