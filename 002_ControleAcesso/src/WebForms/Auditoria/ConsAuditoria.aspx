<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/PopUp.Master" Inherits="ControleAcesso.WebForms.Auditoria.ConsAuditoria" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentGrid" runat="server">
    <dx:ASPxGridView ID="grdHistorico" runat="server">
        <Columns>
            <dx:GridViewDataColumn FieldName="DATAHORA" Caption="Data/Hora" />
            <dx:GridViewDataColumn FieldName="NOMEUSUARIO" Caption="Usuário" />
            <dx:GridViewDataColumn FieldName="OPERACAODESC" Caption="Operação" />
            <dx:GridViewDataColumn FieldName="TABELA" Caption="Tabela" />
            <dx:GridViewDataColumn FieldName="DADOS" Caption="Dados" />
        </Columns>
    </dx:ASPxGridView>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" OnClick="btnFechar_Click" />
</asp:Content>
