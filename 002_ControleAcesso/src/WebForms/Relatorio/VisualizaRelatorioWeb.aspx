<%@ Page Language="C#" AutoEventWireup="true" Inherits="ControleAcesso.WebForms.Relatorio.VisualizaRelatorioWeb" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Relatório</title>
</head>
<body>
    <form id="form1" runat="server">
        <dx:ASPxFormLayout ID="ASPxFormLayoutCad" runat="server">
            <dx:LayoutItemNestedControlContainer ID="LayoutItemNestedControlContainer1" runat="server">
                <dx:ASPxWebDocumentViewer ID="DV" runat="server" />
            </dx:LayoutItemNestedControlContainer>
        </dx:ASPxFormLayout>
    </form>
</body>
</html>
