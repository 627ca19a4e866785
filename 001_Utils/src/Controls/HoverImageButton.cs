/*
 * ImageButton that swaps images: a hover image through onmouseover/onmouseout script, and a
 * disabled image chosen on the server. ImageUrl keeps the normal image in ViewState under
 * '_ImageUrl', so the normal image survives while the disabled one is shown. OnPreRender calls
 * ChangeImage to pick the image for the current Enabled state before the tag is written.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.Design;

namespace Utils.Controls
{
    [ToolboxData("<{0}:HoverImageButton runat=\"server\" />")]
    public class HoverImageButton : ImageButton
    {
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [UrlProperty]
        public string HoverImageUrl
        {
            get
            {
                string value = (string)ViewState["HoverImageUrl"];
                if (null == value)
                    return String.Empty;

                return value;
            }
            set
            {
                ViewState["HoverImageUrl"] = value;
            }
        }

        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [UrlProperty]
        public string DisabledImageUrl
        {
            get
            {
                string value = (string)ViewState["DisabledImageUrl"];
                if (null == value)
                    return String.Empty;

                return value;
            }
            set
            {
                ViewState["DisabledImageUrl"] = value;
            }
        }

        /// <summary>
        /// The setter records the value as the normal image only when none is stored yet or the
        /// button is enabled, and it always sets the base value. Example with normal 'a.png' and
        /// disabled 'b.png': while Enabled is false, ChangeImage sets 'b.png', the stored 'a.png'
        /// is kept, and the getter returns 'b.png'. When the button is enabled again, ChangeImage
        /// restores 'a.png'.
        /// </summary>
        public override string ImageUrl
        {
            get
            {
                string _imgUrl = (string)ViewState["_ImageUrl"];

                if (null == _imgUrl || _imgUrl == String.Empty)
                    return base.ImageUrl;

                return (!this.Enabled) ? base.ImageUrl : _imgUrl;
            }
            set
            {
                if (null == ViewState["_ImageUrl"] || this.Enabled)
                    ViewState["_ImageUrl"] = value;

                base.ImageUrl = value;
            }
        }
        private void ChangeImage()
        {
            if (this.Enabled)
                this.ImageUrl = Convert.ToString(this.ViewState["_ImageUrl"]);
            else if (!string.IsNullOrEmpty(this.DisabledImageUrl))
                this.ImageUrl = this.DisabledImageUrl;
        }
        /// <summary>
        /// Permite adicionar atributos a tag html do controle
        /// </summary>
        /// <param name="writer">A Classe que escreve a tag html do controle</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (this.Enabled)
            {
                if (!string.IsNullOrEmpty(this.HoverImageUrl))
                {
                    writer.AddAttribute("onmouseover", "this.src = '" + this.ResolveClientUrl(this.HoverImageUrl) + "';");
                    // Mouse-out switches back to ImageUrl, which while enabled is the stored
                    // normal image.
                    writer.AddAttribute("onmouseout", "this.src = '" + this.ResolveClientUrl(this.ImageUrl) + "';");
                }
            }

        }
        /// <summary>
        /// ChangeImage has to run before base.OnPreRender and rendering so that the chosen image is
        /// the one written.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            this.ChangeImage();
            base.OnPreRender(e);
        }
    }
}
