<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Senha.ManutencaoSenha" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentCampos" runat="server">
    <p>Nome <utils:TextBoxUtils ID="txtDesc" runat="server" DataMember="USUARIO" DataField="NOMECOMPLETO" ReadOnly="true" /></p>
    <p>Login <utils:TextBoxUtils ID="txtLogin" runat="server" DataMember="USUARIO" DataField="LOGIN" ReadOnly="true" /></p>
    <p>Nova Senha <asp:TextBox ID="txtNovaSenha" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtNovaSenha" ErrorMessage="Informe a Nova Senha!" Text="*" /></p>
    <p>Confirma Nova Senha <asp:TextBox ID="txtConfere" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtConfere" ErrorMessage="Confirme a Nova Senha!" Text="*" />
        <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtConfere" ControlToCompare="txtNovaSenha" ErrorMessage="Confirmação da Senha não Confere com a Senha Digitada!" Text="*" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" CausesValidation="false" OnClick="btnFechar_Click" />
</asp:Content>
