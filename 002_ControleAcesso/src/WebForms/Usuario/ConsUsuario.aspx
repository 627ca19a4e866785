<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Consulta.Master" Inherits="ControleAcesso.WebForms.Usuario.ConsUsuario" %>
<asp:Content ID="Filtros" ContentPlaceHolderID="ContentFiltros" runat="server">
    <p>
        <asp:Label ID="Label1" runat="server" Text="Nome" />
        <asp:TextBox ID="txtDesc" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Login" />
        <asp:TextBox ID="txtLogin" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="Empresa" />
        <utils:DropDownListUtils ID="ddlEmpresa" runat="server" />
    </p>
    <p>
        <asp:Label ID="Label4" runat="server" Text="Tipo de Acesso" />
        <asp:RadioButtonList ID="rbTipoAcesso" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1" Text="Colaborador" />
            <asp:ListItem Value="2" Text="Acesso Externo" />
            <asp:ListItem Value="3" Text="Todos" Selected="True" />
        </asp:RadioButtonList>
        <asp:Label ID="Label5" runat="server" Text="Situação" />
        <asp:RadioButtonList ID="rbSit" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1" Text="Ativo" Selected="True" />
            <asp:ListItem Value="0" Text="Inativo" />
            <asp:ListItem Value="2" Text="Todos" />
        </asp:RadioButtonList>
        <dx:ASPxButton ID="btnPesquisar" runat="server" Text="Pesquisar" OnClick="btnPesquisar_Click" />
    </p>
</asp:Content>
<asp:Content ID="Grade" ContentPlaceHolderID="ContentGrid" runat="server">
    <dx:ASPxGridView ID="grdConsulta" runat="server" SettingsBehavior-AllowFocusedRow="true">
        <Columns>
            <dx:GridViewDataColumn FieldName="IDUSUARIO" Caption="Código" />
            <dx:GridViewDataColumn FieldName="LOGIN" Caption="Login" />
            <dx:GridViewDataColumn FieldName="NOMECOMPLETO" Caption="Nome" />
            <dx:GridViewDataColumn FieldName="CPF" Caption="CPF" />
            <dx:GridViewDataColumn FieldName="EMAIL" Caption="E-mail" />
            <dx:GridViewDataColumn FieldName="TIPOACESSODESC" Caption="Tipo de Acesso" />
            <dx:GridViewDataColumn FieldName="SITUACAO" Caption="Situação" />
        </Columns>
    </dx:ASPxGridView>
</asp:Content>
<asp:Content ID="Barra" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnIncluir" runat="server" Text="Incluir" OnClick="btnIncluir_Click" />
    <dx:ASPxButton ID="btnAlterar" runat="server" Text="Alterar" OnClick="btnAlterar_Click" />
    <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
    <dx:ASPxButton ID="btnVisualizar" runat="server" Text="Visualizar" OnClick="btnVisualizar_Click" />
    <dx:ASPxButton ID="btnPerfil" runat="server" Text="Perfis" OnClick="btnPerfil_Click" />
    <dx:ASPxButton ID="btnDepartamento" runat="server" Text="Departamentos" OnClick="btnDepartamento_Click" />
    <dx:ASPxButton ID="btnAltSenha" runat="server" Text="Alterar Senha" OnClick="btnAltSenha_Click" />
</asp:Content>
