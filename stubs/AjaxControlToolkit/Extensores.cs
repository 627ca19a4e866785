// Stand-in for AjaxControlToolkit.CalendarExtender and ListSearchExtender: declared in markup next to their
// target (TargetControlID); they add no behaviour, so the target TextBox and list work as they do alone
// (dates are typed as dd/MM/yyyy; a list selects by typing, as browsers do).
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }
        public string Format { get; set; }
    }

    public class ListSearchExtender : Control
    {
        public string TargetControlID { get; set; }
    }
}
