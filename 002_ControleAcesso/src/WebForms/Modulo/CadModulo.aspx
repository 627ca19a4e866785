<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Modulo.CadModulo" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentCampos" runat="server">
    <p><asp:Label ID="Label6" runat="server" Text="Código" />
        <utils:TextBoxUtils ID="txtCodigo" runat="server" DataMember="MODULO" DataField="IDMODULO" AutoIncremento="true" /></p>
    <p><asp:Label ID="Label2" runat="server" Text="Descrição" />
        <utils:TextBoxUtils ID="txtDesc" runat="server" DataMember="MODULO" DataField="DESCRICAO" Required="true" Label="Descrição" /></p>
    <p><asp:Label ID="Label7" runat="server" Text="Sigla" />
        <utils:TextBoxUtils ID="txtDesc0" runat="server" DataMember="MODULO" DataField="SIGLA" Required="true" Label="Sigla" /></p>
    <p><asp:Label ID="Label1" runat="server" Text="Situação" />
        <utils:RadioButtonListUtils ID="rbSituacao" runat="server" Tabela="MODULO" Campo="SITUACAO" Label="Situação" RepeatDirection="Horizontal">
            <asp:ListItem Value="1" Text="Ativo" Selected="True" />
            <asp:ListItem Value="0" Text="Inativo" />
        </utils:RadioButtonListUtils></p>
    <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp" />
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarNovo" runat="server" Text="Salvar e Novo" OnClick="btnSalvarNovo_Click" />
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnHistorico" runat="server" Text="Histórico" OnClick="btnHistorico_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" OnClick="btnFechar_Click" />
</asp:Content>
