<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Perfil.CadPerfilItemAcesso" %>
<asp:Content ID="Campos" ContentPlaceHolderID="ContentCampos" runat="server">
    <dx:ASPxRoundPanel ID="PainelAtribuir" runat="server" HeaderText="Atribuir Itens de Acesso"><dx:PanelContent ID="PanelContent1" runat="server">
        <dx:ASPxPageControl ID="Paginas" runat="server">
            <dx:TabPage runat="server" Text="Itens de Menu"><dx:ContentControl ID="ContentControl1" runat="server">
                <dx:ASPxTreeList ID="tvItensMenu" runat="server">
                    <Columns><dx:TreeListDataColumn FieldName="DESCRICAO" /></Columns>
                </dx:ASPxTreeList>
                <dx:ASPxButton ID="btnAdd" runat="server" Text="Adicionar" OnClick="btnAdd_Click" />
            </dx:ContentControl></dx:TabPage>
            <dx:TabPage runat="server" Text="Operações Restritas"><dx:ContentControl ID="ContentControl2" runat="server">
                <utils:DropDownListUtils ID="ddlItemAcesso" runat="server" />
                <dx:ASPxButton ID="btnAddOperacao" runat="server" Text="Adicionar" OnClick="btnAdd_Click" />
            </dx:ContentControl></dx:TabPage>
            <dx:TabPage runat="server" Text="Botões"><dx:ContentControl ID="ContentControl3" runat="server">
                <utils:DropDownListUtils ID="ddlBotoes" runat="server" />
                <dx:ASPxButton ID="btnAddBotoes" runat="server" Text="Adicionar" OnClick="btnAdd_Click" />
            </dx:ContentControl></dx:TabPage>
        </dx:ASPxPageControl>
    </dx:PanelContent></dx:ASPxRoundPanel>
    <dx:ASPxRoundPanel ID="Painel" runat="server" HeaderText="Itens de Acesso do Perfil"><dx:PanelContent ID="PanelContent2" runat="server">
        <dx:ASPxGridView ID="grdItem" runat="server" SettingsPager-Mode="ShowAllRecords" OnRowUpdating="grdItem_RowUpdating">
            <Columns>
                <dx:GridViewCommandColumn ShowSelectCheckbox="true" ShowEditButton="true" />
                <dx:GridViewDataColumn FieldName="IDITEMACESSO" Caption="Código" ReadOnly="true" />
                <dx:GridViewDataColumn FieldName="DESCRICAOITEMACESSO" Caption="Item de Acesso" ReadOnly="true" />
                <dx:GridViewDataColumn FieldName="TIPOOBJDESC" Caption="Tipo" ReadOnly="true" />
                <dx:GridViewDataColumn FieldName="PERMITEVIS" Caption="Visualizar" />
                <dx:GridViewDataColumn FieldName="PERMITEINC" Caption="Incluir" />
                <dx:GridViewDataColumn FieldName="PERMITEALT" Caption="Alterar" />
                <dx:GridViewDataColumn FieldName="PERMITEEXC" Caption="Excluir" />
            </Columns>
        </dx:ASPxGridView>
        <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
    </dx:PanelContent></dx:ASPxRoundPanel>
    <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp">
        <dx:PopupControlContentControl ID="PopupControlContentControl1" runat="server" />
    </dx:ASPxPopupControl>
</asp:Content>
<asp:Content ID="Barra" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnHistorico" runat="server" Text="Histórico" CausesValidation="false" OnClick="btnHistorico_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" CausesValidation="false" OnClick="btnFechar_Click" />
</asp:Content>
