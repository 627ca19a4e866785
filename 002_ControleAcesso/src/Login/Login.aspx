<%@ Page Language="C#" AutoEventWireup="true" Inherits="ControleAcesso.Login.Login" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Controle de Acesso</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Controle de Acesso</h3>
        <p>
            <asp:Label ID="lblLogin" runat="server" Text="Login" />
            <asp:TextBox ID="txtUsuario" runat="server" />
            <asp:Label ID="lblUsuario" runat="server" />
            <asp:ImageButton ID="LimparCookieLogin" runat="server" ImageUrl="data:," AlternateText="Limpar" ToolTip="Entrar com outro login" CausesValidation="false" OnClick="LimparCookieLogin_Click" />
        </p>
        <p>
            <asp:Label ID="lblSenha" runat="server" Text="Senha" />
            <asp:TextBox ID="txtSenha" runat="server" TextMode="Password" />
            <asp:DropDownList ID="ddlEmpresa" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidatorEmp" runat="server" ControlToValidate="ddlEmpresa" InitialValue="" ErrorMessage="Selecione a empresa" />
        </p>
        <p>
            <asp:ImageButton ID="btnLogar" runat="server" ImageUrl="data:," AlternateText="Entrar" OnClick="btnLogar_Click" />
            <asp:ImageButton ID="RecuperarSenha" runat="server" ImageUrl="data:," AlternateText="Esqueci minha senha" CausesValidation="false" OnClick="RecuperarSenha_Click" />
        </p>
        <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp" />
    </form>
</body>
</html>
