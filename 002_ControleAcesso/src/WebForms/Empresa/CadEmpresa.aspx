<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Empresa.CadEmpresa" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentCampos" runat="server">
    <p><asp:Label ID="LabelCodigo" runat="server" Text="Código" />
        <utils:TextBoxUtils ID="txtCodigo" runat="server" DataMember="EMPRESA" DataField="IDEMPRESA" AutoIncremento="true" /></p>
    <p><asp:Label ID="Label2" runat="server" Text="Razão Social" />
        <utils:TextBoxUtils ID="txtDesc" runat="server" DataMember="EMPRESA" DataField="RSOCIAL" Required="true" Label="Razão Social" /></p>
    <p><asp:Label ID="Label7" runat="server" Text="Apelido" />
        <utils:TextBoxUtils ID="txtApelido" runat="server" DataMember="EMPRESA" DataField="APELIDO" Required="true" Label="Apelido" /></p>
    <p><asp:Label ID="Label8" runat="server" Text="CNPJ" />
        <utils:TextBoxUtils ID="txtCNPJ" runat="server" DataMember="EMPRESA" DataField="CNPJ" Label="CNPJ" /></p>
    <p><asp:Label ID="Label1" runat="server" Text="Situação" />
        <utils:RadioButtonListUtils ID="rbSituacao" runat="server" Tabela="EMPRESA" Campo="SITUACAO" Label="Situação" RepeatDirection="Horizontal">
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
