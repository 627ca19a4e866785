namespace Notificador.Classes.Notificacao {
    partial class DsNOTIFICACAO {
    }
}

namespace Notificador.Classes.Notificacao {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DsNOTIFICACAO")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class DsNOTIFICACAO : global::System.Data.DataSet {
        
        private NOTIFICACAOENVIOMAILDataTable tableNOTIFICACAOENVIOMAIL;
        
        private NOTIFICACAOENVIOSMSDataTable tableNOTIFICACAOENVIOSMS;

        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
        public DsNOTIFICACAO() {
            this.tableNOTIFICACAOENVIOMAIL = new NOTIFICACAOENVIOMAILDataTable();
            this.tableNOTIFICACAOENVIOSMS = new NOTIFICACAOENVIOSMSDataTable();
            base.Tables.Add(this.tableNOTIFICACAOENVIOMAIL);
            base.Tables.Add(this.tableNOTIFICACAOENVIOSMS);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public NOTIFICACAOENVIOMAILDataTable NOTIFICACAOENVIOMAIL {
            get {
                return this.tableNOTIFICACAOENVIOMAIL;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public NOTIFICACAOENVIOSMSDataTable NOTIFICACAOENVIOSMS {
            get {
                return this.tableNOTIFICACAOENVIOSMS;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
        [global::System.ComponentModel.BrowsableAttribute(true)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public new global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class NOTIFICACAOENVIOMAILDataTable : global::System.Data.TypedTableBase<NOTIFICACAOENVIOMAILRow> {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public NOTIFICACAOENVIOMAILDataTable() {
                this.TableName = "NOTIFICACAOENVIOMAIL";
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NOTIFICACAOENVIOMAILRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(NOTIFICACAOENVIOMAILRow);
            }
        }

        /// <summary>
        ///Represents the strongly named DataRow class.
        ///</summary>
        public partial class NOTIFICACAOENVIOMAILRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            internal NOTIFICACAOENVIOMAILRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public System.DateTime DATAHORA {
                get {
                    return this["DATAHORA"] as global::System.DateTime? ?? default(global::System.DateTime);
                }
                set {
                    this["DATAHORA"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public string MENSAGEM {
                get {
                    return this["MENSAGEM"] as string;
                }
                set {
                    this["MENSAGEM"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public string COMPLEMENTO {
                get {
                    return this["COMPLEMENTO"] as string;
                }
                set {
                    this["COMPLEMENTO"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public decimal IDPESSOA {
                get {
                    return global::System.Convert.ToDecimal(this["IDPESSOA"]);
                }
                set {
                    this["IDPESSOA"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public decimal IDNOTIFICACAOENVIOMAIL {
                get {
                    return global::System.Convert.ToDecimal(this["IDNOTIFICACAOENVIOMAIL"]);
                }
                set {
                    this["IDNOTIFICACAOENVIOMAIL"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public decimal IDNOTIFICACAO {
                get {
                    return global::System.Convert.ToDecimal(this["IDNOTIFICACAO"]);
                }
                set {
                    this["IDNOTIFICACAO"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public byte TIPO {
                get {
                    return global::System.Convert.ToByte(this["TIPO"]);
                }
                set {
                    this["TIPO"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public string NOME {
                get {
                    return this["NOME"] as string;
                }
                set {
                    this["NOME"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public string MAIL {
                get {
                    return this["MAIL"] as string;
                }
                set {
                    this["MAIL"] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class NOTIFICACAOENVIOSMSDataTable : global::System.Data.TypedTableBase<NOTIFICACAOENVIOSMSRow> {        

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public NOTIFICACAOENVIOSMSDataTable() {
                this.TableName = "NOTIFICACAOENVIOSMS";
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NOTIFICACAOENVIOSMSRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(NOTIFICACAOENVIOSMSRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataRow class.
        ///</summary>
        public partial class NOTIFICACAOENVIOSMSRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            internal NOTIFICACAOENVIOSMSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public System.DateTime DATAHORA {
                get {
                    return this["DATAHORA"] as global::System.DateTime? ?? default(global::System.DateTime);
                }
                set {
                    this["DATAHORA"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public string MENSAGEM {
                get {
                    return this["MENSAGEM"] as string;
                }
                set {
                    this["MENSAGEM"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public string COMPLEMENTO {
                get {
                    return this["COMPLEMENTO"] as string;
                }
                set {
                    this["COMPLEMENTO"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public decimal IDPESSOA {
                get {
                    return global::System.Convert.ToDecimal(this["IDPESSOA"]);
                }
                set {
                    this["IDPESSOA"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public decimal IDNOTIFICACAOENVIOSMS {
                get {
                    return global::System.Convert.ToDecimal(this["IDNOTIFICACAOENVIOSMS"]);
                }
                set {
                    this["IDNOTIFICACAOENVIOSMS"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public decimal IDNOTIFICACAO {
                get {
                    return global::System.Convert.ToDecimal(this["IDNOTIFICACAO"]);
                }
                set {
                    this["IDNOTIFICACAO"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public byte TIPO {
                get {
                    return global::System.Convert.ToByte(this["TIPO"]);
                }
                set {
                    this["TIPO"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public string NOME {
                get {
                    return this["NOME"] as string;
                }
                set {
                    this["NOME"] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "14.0.0.0")]
            public string CELULAR {
                get {
                    return this["CELULAR"] as string;
                }
                set {
                    this["CELULAR"] = value;
                }
            }
        }
    }
}
