<%@ Page Language="C#" AutoEventWireup="true" Inherits="ControleAcesso.WebForms.PopUp.SessaoExpirada" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Sessão Expirada</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="Label1" runat="server" Text="Sessão Expirada" /></h3>
        <p><asp:Label ID="Label2" runat="server" Text="Sua sessão expirou por falta de uso. Entre novamente no sistema." /></p>
    </form>
</body>
</html>
