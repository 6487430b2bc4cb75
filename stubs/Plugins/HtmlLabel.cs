// Stand-in for the NuGet package Xam.Plugin.HtmlLabel (no registry here serves it), under the
// namespace SeldaNor uses. Its platform renderer draws Text as HTML; here it is a plain Label.
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
    }
}
