<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Usuario.CadUsuarioDepartamento" %>
<asp:Content ID="Campos" ContentPlaceHolderID="ContentCampos" runat="server">
    <p><asp:Label ID="Label7" runat="server" Text="Empresa" />
        <utils:DropDownListUtils ID="ddlEmpresa" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEmpresa_SelectedIndexChanged" />
        <asp:Label ID="Label6" runat="server" Text="Departamento" />
        <utils:DropDownListUtils ID="ddlDepartamento" runat="server" />
        <dx:ASPxButton ID="btnAdd" runat="server" Text="Adicionar" OnClick="btnAdd_Click" /></p>
    <dx:ASPxGridView ID="grdItem" runat="server" SettingsPager-Mode="ShowAllRecords" OnRowUpdating="grdItem_RowUpdating">
        <Columns>
            <dx:GridViewCommandColumn ShowSelectCheckbox="true" ShowEditButton="true" />
            <dx:GridViewDataColumn FieldName="IDDEPARTAMENTO" Caption="Código" ReadOnly="true" />
            <dx:GridViewDataColumn FieldName="DESCDEPARTAMENTO" Caption="Departamento" ReadOnly="true" />
            <dx:GridViewDataColumn FieldName="NOMEEMPRESA" Caption="Empresa" ReadOnly="true" />
            <dx:GridViewDataColumn FieldName="SITUACAO" Caption="Situação" />
        </Columns>
    </dx:ASPxGridView>
    <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
    <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp" />
</asp:Content>
<asp:Content ID="Barra" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnHistorico" runat="server" Text="Histórico" CausesValidation="false" OnClick="btnHistorico_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" CausesValidation="false" OnClick="btnFechar_Click" />
</asp:Content>
