/*
 * Handler signature whose one bool is true when the new language is Chinese.
 */
namespace LANTAFEN.Windows.Forms
{
    public delegate void OnKeyboardLanguageChangedEventHandler(bool isChinese);
}
