namespace LANTAFEN.Windows.Forms.Keyboard
{
    /// <summary>
    /// Characters of the keyboard's function keys (the layouts' control characters): case,
    /// language and layout switches, and backspace.
    /// </summary>
    public enum KeyChar
    {
        BSKc = 0x08,
        upperlowerKc = 0x0F,
        APKc = 0x10,
        CNKc = 0x11,
        ENKc = 0x12,
        NumKc = 0x13,
        SymbolKc = 0x14
    }
}
