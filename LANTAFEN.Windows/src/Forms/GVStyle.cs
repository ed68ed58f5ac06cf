namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Look and selection of a ucGridView. List: a line under each item; Matrix: a frame round
    /// each item; Button: items on the button colour; White: items on white; CheckBox: a check
    /// box per item, any number checked; OwnerDraw: only OnDrawGrid draws; ShowVScroller: the
    /// scroll bar always shows. All but CheckBox select one item at a time.
    /// </summary>
    public enum GVStyle
    {
        List,
        Matrix,
        Button,
        White,
        CheckBox,
        MultiSingle,
        OwnerDraw,
        ShowVScroller
    }
}
