<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Consulta.Master" Inherits="ControleAcesso.WebForms.Agendamento.ConsAgendamento" %>
<asp:Content ID="Filtros" ContentPlaceHolderID="ContentFiltros" runat="server">
    <p>
        <asp:Label ID="Label5" runat="server" Text="Local de Atendimento" />
        <asp:DropDownList ID="ddlUnidadeAtd" runat="server" />
        <ajaxToolkit:ListSearchExtender ID="ListSearchExtender2" runat="server" TargetControlID="ddlUnidadeAtd" />
    </p>
    <p>
        <asp:Label ID="Label6" runat="server" Text="Período de" />
        <utils:TextBoxUtils ID="txtDataIni" runat="server" MaxLength="10" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtDataIni" Format="dd/MM/yyyy" />
        <asp:Label ID="Label7" runat="server" Text="até" />
        <utils:TextBoxUtils ID="txtDataFim" runat="server" MaxLength="10" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="txtDataFim" Format="dd/MM/yyyy" />
        <dx:ASPxButton ID="btnPesquisar" runat="server" Text="Pesquisar" OnClick="btnPesquisar_Click" />
    </p>
</asp:Content>
<asp:Content ID="Grid" ContentPlaceHolderID="ContentGrid" runat="server">
    <dx:ASPxGridView ID="grdConsulta" runat="server" SettingsBehavior-AllowFocusedRow="true">
        <Columns>
            <dx:GridViewDataColumn FieldName="DATAHORA" Caption="Data/Hora" />
            <dx:GridViewDataColumn FieldName="NOME" Caption="Nome" />
            <dx:GridViewDataColumn FieldName="CPF" Caption="CPF" />
            <dx:GridViewDataColumn FieldName="FONECEL" Caption="Celular" />
            <dx:GridViewDataColumn FieldName="EMAIL" Caption="E-mail" />
            <dx:GridViewDataColumn FieldName="UNIDADEATDDESC" Caption="Local de Atendimento" />
            <dx:GridViewDataColumn FieldName="SITUACAODESC" Caption="Situação" />
        </Columns>
    </dx:ASPxGridView>
    <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp">
        <dx:PopupControlContentControl ID="PopupControlContentControl1" runat="server" />
    </dx:ASPxPopupControl>
</asp:Content>
<asp:Content ID="ToolBar" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnImprimir" runat="server" Text="Imprimir" OnClick="btnImprimir_Click" Enabled="false" />
</asp:Content>
