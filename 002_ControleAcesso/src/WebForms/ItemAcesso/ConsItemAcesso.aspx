<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Consulta.Master" Inherits="ControleAcesso.WebForms.ItemAcesso.ConsItemAcesso" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentFiltros" runat="server">
    <p><asp:Label ID="Label1" runat="server" Text="Descrição" /> <asp:TextBox ID="txtDesc" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="URL" /> <asp:TextBox ID="txtUrl" runat="server" /></p>
    <p><asp:Label ID="Label3" runat="server" Text="Tipo" /> <asp:DropDownList ID="ddlTipoObj" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Módulo" /> <asp:DropDownList ID="ddlModulo" runat="server" /></p>
    <p><asp:Label ID="Label6" runat="server" Text="Situação" />
        <asp:RadioButtonList ID="rbSituacao" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1" Text="Ativo" Selected="True" />
            <asp:ListItem Value="0" Text="Inativo" />
            <asp:ListItem Value="2" Text="Todos" />
        </asp:RadioButtonList>
        <asp:Label ID="Label5" runat="server" Text="Exibe no Menu" />
        <asp:RadioButtonList ID="rbExibeMenu" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1" Text="Sim" />
            <asp:ListItem Value="0" Text="Não" />
            <asp:ListItem Value="2" Text="Todos" Selected="True" />
        </asp:RadioButtonList>
        <dx:ASPxButton ID="btnPesquisar" runat="server" Text="Pesquisar" OnClick="btnPesquisar_Click" /></p>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentGrid" runat="server">
    <dx:ASPxGridView ID="grdConsulta" runat="server" SettingsBehavior-AllowFocusedRow="true">
        <Columns>
            <dx:GridViewDataColumn FieldName="IDITEMACESSO" Caption="Código" />
            <dx:GridViewDataColumn FieldName="DESCRICAO" Caption="Descrição" />
            <dx:GridViewDataColumn FieldName="URL" Caption="URL" />
            <dx:GridViewDataColumn FieldName="TIPOOBJ" Caption="Tipo" />
            <dx:GridViewDataColumn FieldName="NOMEOBJ" Caption="Nome" />
            <dx:GridViewDataColumn FieldName="DESCMODULO" Caption="Módulo" />
            <dx:GridViewDataColumn FieldName="SITUACAO" Caption="Situação" />
            <dx:GridViewDataColumn FieldName="EXIBEMENU" Caption="Exibe no Menu" />
        </Columns>
    </dx:ASPxGridView>
</asp:Content>
<asp:Content ID="Content3" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnIncluir" runat="server" Text="Incluir" OnClick="btnIncluir_Click" />
    <dx:ASPxButton ID="btnAlterar" runat="server" Text="Alterar" OnClick="btnAlterar_Click" />
    <dx:ASPxButton ID="btnVisualizar" runat="server" Text="Visualizar" OnClick="btnVisualizar_Click" />
    <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
</asp:Content>
