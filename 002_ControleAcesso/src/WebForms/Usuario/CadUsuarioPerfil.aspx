<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Usuario.CadUsuarioPerfil" %>
<asp:Content ID="Campos" ContentPlaceHolderID="ContentCampos" runat="server">
    <dx:ASPxRoundPanel ID="PainelAtribuir" runat="server" HeaderText="Perfis de Acesso por Módulo"><dx:PanelContent ID="PanelContent1" runat="server">
        <dx:ASPxTreeList ID="tvPerfilAcesso" runat="server">
            <Columns><dx:TreeListDataColumn FieldName="DESCRICAO" /></Columns>
        </dx:ASPxTreeList>
        <dx:ASPxButton ID="btnAdd" runat="server" Text="Adicionar" OnClick="btnAdd_Click" />
    </dx:PanelContent></dx:ASPxRoundPanel>
    <dx:ASPxRoundPanel ID="ASPxRoundPanel1" runat="server" HeaderText="Perfis do Usuário"><dx:PanelContent ID="PanelContent2" runat="server">
        <dx:ASPxGridView ID="grdItem" runat="server" SettingsPager-Mode="ShowAllRecords">
            <Columns>
                <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
                <dx:GridViewDataColumn FieldName="DESCRICAOMODULO" Caption="Módulo" />
                <dx:GridViewDataColumn FieldName="IDPERFIL" Caption="Código" />
                <dx:GridViewDataColumn FieldName="DESCRICAOPERFIL" Caption="Perfil" />
            </Columns>
        </dx:ASPxGridView>
        <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
    </dx:PanelContent></dx:ASPxRoundPanel>
    <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp" />
</asp:Content>
<asp:Content ID="Barra" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnHistorico" runat="server" Text="Histórico" CausesValidation="false" OnClick="btnHistorico_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" CausesValidation="false" OnClick="btnFechar_Click" />
</asp:Content>
