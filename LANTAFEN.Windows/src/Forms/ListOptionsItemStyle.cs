/*
 * Four item styles: text or image, each in an edit or a view form.
 */
namespace LANTAFEN.Windows.Forms
{
    public enum ListOptionsItemStyle
    {
        TextEdit,
        TextView,
        ImageEdit,
        ImageView,
    }
}
