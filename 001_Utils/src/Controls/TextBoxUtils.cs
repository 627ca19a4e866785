/*
 * TextBox that adds browser-side input formatting and a required-field colour. At render time,
 * Formato picks a mask or a formatter, and InserirAtributo writes a 'return function(args);' call
 * into onkeypress. When set, it also writes onfocus, onblur and right alignment, calling browser
 * functions by name. The mask settings live in ViewState through the static
 * AddViewState/GetViewState helpers, which prefix every key with '__'. The other settings are
 * plain fields. Render runs the formatting first, so all attributes reach the input tag.
 */
using System;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI;

namespace Utils.Controls
{
    public class TextBoxUtils : TextBox
    {
        /// <summary>
        /// Direita right-aligns the text only when a Formato other than Nenhum is set, because the
        /// style is written inside InserirAtributo.
        /// </summary>
        public enum Alinhamento
        {
            Esquerda,
            Direita
        }

        /// <summary>
        /// Nenhum adds no script at all, which also turns off AlinhamentoTexto and TextoLostFocus.
        /// Customizada uses the Mascara string.
        /// </summary>
        public enum Formatacao
        {
            Nenhum,
            CEP,
            CPFCNPJ,
            CPF,
            CNPJ,
            Data,
            Inteiro,
            Real,
            Telefone,
            CoordenadaMT,
            Customizada,
            TelefoneCel
        }

        /// <summary>
        /// Names of the browser functions and events written into the input tag. The functions are
        /// called by name, so they must exist in the page's script.
        /// </summary>
        private static class Constantes
        {
            public const string FormataData = "formataData";
            public const string FormataReal = "formataValor";
            public const string FormataCPFCNPJ = "formataCpfCnpj";
            public const string FormataCustomizada = "aplicarMascara";
            public const string EventoOnKeyPress = "onkeypress";
            public const string EventoOnFocus = "onfocus";
            public const string PosicionaCursorDireita = "PosicionaCursorDireita";
        }

        /// <summary>
        /// These are plain fields, so unlike the ViewState-backed mask settings, this class does
        /// not keep them across postbacks.
        /// </summary>
        private bool _Required;
        private bool _PosicionaCursorDireita;
        private string _DataMember;
        private string _DataField;
        private string _Label;
        private string _DefaultValue;
        private bool _SomenteNumeros;
        private bool _AutoIncremento;

        public TextBoxUtils()
        {

        }

        [Category("Behavior")]
        [Description("Define se o Preenchimento do TextBox é Obrigatório.")]
        public bool Required
        {
            get { return _Required; }
            set { _Required = value; }
        }

        [Category("Data")]
        [Description("Define o Nome da Tabela Vinculado ao TextBox.")]
        public string DataMember
        {
            get { return _DataMember; }
            set { _DataMember = value; }
        }

        [Category("Data")]
        [Description("Define o Nome do Atributo Vinculado ao TextBox.")]
        public string DataField
        {
            get { return _DataField; }
            set { _DataField = value; }
        }

        [Category("Appearance")]
        [Description("Descrição referente a informação viculada ao TextBox.")]
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }       

        [Category("Data")]
        [Description("Define o Valor Default aplicado no TextBox.")]
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }

        [Category("Behavior")]
        [Description("Define se o Preenchimento do TextBox deverá ser apenas por números .")]
        public bool SomenteNumeros
        {
            get { return _SomenteNumeros; }
            set { _SomenteNumeros = value; }
        }

        [Category("Behavior")]
        [Description("Define se o Campo é AutoIncremento.")]
        public bool AutoIncremento
        {
            get { return _AutoIncremento; }
            set { _AutoIncremento = value; }
        }

        #region MascaraTextBox

        /// <summary>
        /// Returns an empty string when unset, because the two-argument GetViewState turns a
        /// missing value into ''.
        /// </summary>
        [Category("Formatação")]
        [Description("Define o texto que o controle terá caso o usuário saia do controle e o deixe em branco.")]
        public string TextoLostFocus
        {
            get
            {
                return GetViewState(ViewState, "textoLostFocus");
            }
            set
            {
                AddViewState(ViewState, "textoLostFocus", value);
            }
        }

        [Category("Formatação")]
        [Description("Define o tipo de formatação utilizado pelo MaskedTexBox.")]
        public Formatacao Formato
        {
            get
            {
                // The first read stores Formatacao.Nenhum under '__maskFormato'. The stored value
                // goes through ToString and Enum.Parse, so a stored CPF is read back as 'CPF' and
                // parsed to Formatacao.CPF.
                return (Formatacao)Enum.Parse(typeof(Formatacao), GetViewState(ViewState, "maskFormato", true, Formatacao.Nenhum).ToString());
            }
            set
            {
                AddViewState(ViewState, "maskFormato", value);
                // The new value is stored before Mascara is cleared, so the Mascara setter already
                // sees the new Formato and writes an empty string.
                if (value != Formatacao.Customizada)
                {
                    Mascara = "";
                }
                // From here on, ViewState writes on this control are marked as changed, even if
                // the setter runs before the page starts tracking.
                TrackViewState();
            }
        }

        [Category("Formatação")]
        [Description("Define o alinhameto do texto do MaskedTextBox.")]
        public Alinhamento AlinhamentoTexto
        {
            get
            {
                return (Alinhamento)Enum.Parse(typeof(Alinhamento), GetViewState(ViewState, "maskTextAlinhamento", true, Alinhamento.Esquerda).ToString());
            }
            set
            {
                AddViewState(this.ViewState, "maskTextAlinhamento", value);
            }
        }

        [Category("Formatação")]
        [Description("Define a mascára utilizada caso a opção seja customizada. Ex: #####-###.")]
        public string Mascara
        {
            get { return GetViewState(ViewState, "maskMascara"); }
            set
            {
                // Set Mascara only after Formato is Customizada. With any other format the value
                // is replaced by an empty string, so setting them in the opposite order loses the
                // mask.
                if (Formato == Formatacao.Customizada)
                {
                    AddViewState(ViewState, "maskMascara", value);
                    
                }
                else
                {
                    AddViewState(ViewState, "maskMascara", string.Empty);
                }
            }
        }

        /// <summary>
        /// Used only with Formatacao.Real, where it adds an onfocus call.
        /// </summary>
        [Category("Formatação")]
        [Description("Define se o cursor será posicionado a direita quando o textbox receber o focus")]
        [DefaultValue(false)]
        public bool PosicionaCursorDireita
        {
            get { return _PosicionaCursorDireita; }
            set { _PosicionaCursorDireita = value; }
        }

        #endregion








        /// <summary>
        /// Writes value under the key '__' + name. A null StateBag is ignored.
        /// </summary>
        public static void AddViewState(StateBag state, string name, object value)
        {
            if (state != null)
            {
                name = "__" + name;
                state.Add(name, value);
            }
        }

        /// <summary>
        /// Reads without creating an entry. A missing value comes back as '', and any other value
        /// goes through ToString.
        /// </summary>
        public static string GetViewState(StateBag state, string name)
        {
            object value = GetViewState(state, name, false, null);
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        /// Like the two-argument form, except that a missing entry is first stored with valor.
        /// </summary>
        public static string GetViewState(StateBag state, string name, string valor)
        {
            object value = GetViewState(state, name, true, valor);
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        /// Core read: returns the value under '__' + name. When that value is null and criar is
        /// true, it stores valor and returns it. A null StateBag gives null and stores nothing.
        /// </summary>
        public static object GetViewState(StateBag state, string name, bool criar, object valor)
        {
            object guardado = null;
            if (state != null)
            {
                name = "__" + name;
                guardado = state[name];
                if (guardado == null && criar)
                {
                    state[name] = valor;
                    guardado = valor;
                }
            }
            return guardado;
        }



        private void InserirFormatacao(HtmlTextWriter writer)
        {
            // Each fixed format maps to a mask for aplicarMascara, except Data, CPFCNPJ and Real,
            // which have their own functions. A value without a case, Nenhum included, writes
            // nothing.
            switch (this.Formato)
            {
                case Formatacao.CEP:
                    this.FormatarCustomizada(writer, "#####-###");
                    break;

                case Formatacao.CPFCNPJ:
                    this.FormatarCpfCnpj(writer);
                    break;

                case Formatacao.CPF:
                    this.FormatarCustomizada(writer, "###.###.###-##");
                    break;

                case Formatacao.CNPJ:
                    this.FormatarCustomizada(writer, "##.###.###/####-##");
                    break;

                case Formatacao.Data:
                    this.FormatarData(writer);
                    break;

                case Formatacao.Inteiro:
                    this.FormatarCustomizada(writer, "######");
                    break;

                case Formatacao.Real:
                    this.FormatarReal(writer);
                    break;

                case Formatacao.Telefone:
                    this.FormatarCustomizada(writer, "(##) ####-####");
                    break;

                case Formatacao.TelefoneCel:
                    this.FormatarCustomizada(writer, "(##) #####-####");
                    break;
              
                case Formatacao.CoordenadaMT:
                    this.FormatarCustomizada(writer, "[-##] [##] [##.##]");
                    break;
                
                case Formatacao.Customizada:
                    this.FormatarCustomizada(writer, this.Mascara);
                    break;
            }
        }

        /// <summary>
        /// Builds the call from the parameters in order. For example, FormatarCustomizada with
        /// '#####-###' gives onkeypress="return aplicarMascara(this, '#####-###', event);".
        /// Parameters are written as script text, so string arguments must carry their own quotes.
        /// An empty function name writes nothing, including the alignment and placeholder
        /// attributes.
        /// </summary>
        private void InserirAtributo(HtmlTextWriter writer, string evento, string funcao, string[] parametros)
        {
            if (funcao != string.Empty)
            {
                string funcaoComParametros = "return " + funcao + "(";

                for (int i = 0; i < parametros.Length; i++)
                {
                    if (i == 0)
                    {
                        funcaoComParametros += parametros[i];
                    }

                    else
                    {
                        funcaoComParametros += ", " + parametros[i];
                    }
                }

                funcaoComParametros += ");";

                writer.AddAttribute(evento, funcaoComParametros);

                if (this.AlinhamentoTexto == Alinhamento.Direita)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "right");
                }

                // The placeholder text is put straight into the script with quotes around it and
                // is not escaped. Setting Text here makes the empty box show the placeholder when
                // rendered; a typed value is kept.
                if (!string.IsNullOrEmpty(this.TextoLostFocus))
                {
                    string onBlur = "this.value==''?this.value='" + this.TextoLostFocus + "':0";
                    string onFocus = "this.value=='" + this.TextoLostFocus + "'?this.value='':0";

                    writer.AddAttribute("onblur", onBlur);
                    writer.AddAttribute("onfocus", onFocus);
                    if (string.IsNullOrEmpty(this.Text))
                        this.Text = this.TextoLostFocus;
                }
            }
        }

        private void FormatarData(HtmlTextWriter writer)
        {
            string[] parametros = { "this", "event" };
            this.InserirAtributo(writer, Constantes.EventoOnKeyPress, Constantes.FormataData, parametros);

        }

        private void FormatarCpfCnpj(HtmlTextWriter writer)
        {
            string[] parametros = { "this", "event" };
            this.InserirAtributo(writer, Constantes.EventoOnKeyPress, Constantes.FormataCPFCNPJ, parametros);

        }

        private void FormatarReal(HtmlTextWriter writer)
        {
            // Parameters are passed verbatim; the second onkeypress argument is the literal 10.
            string[] parametrosKeyPress = { "this", "10", "event" };
            string[] parametrosFocus = { "this", "value" };
            this.InserirAtributo(writer, Constantes.EventoOnKeyPress, Constantes.FormataReal, parametrosKeyPress);

            // The cursor call goes on onfocus, and only for Real boxes with PosicionaCursorDireita
            // set.
            if (this.PosicionaCursorDireita)
            {
                this.InserirAtributo(writer, Constantes.EventoOnFocus, Constantes.PosicionaCursorDireita, parametrosFocus);
            }
        }
       

        private void FormatarCustomizada(HtmlTextWriter writer, string mascara)
        {
            // The mask is wrapped in single quotes so it reaches the script as a string literal.
            string[] parametros = { "this", "'" + mascara + "'", "event" };
            this.InserirAtributo(writer, Constantes.EventoOnKeyPress, Constantes.FormataCustomizada, parametros);

        }

        protected override void Render(HtmlTextWriter writer)
        {
            InserirFormatacao(writer);
            // Formatting attributes are added before base.Render, so they are written on the input
            // tag along with the text. AutoIncremento boxes never get the required colour, even
            // when Required is set.
            if (Required && !AutoIncremento)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#FFFFCC");                            
            }

            base.Render(writer);
        }




    }
}
