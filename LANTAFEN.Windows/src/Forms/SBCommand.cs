/*
 * Four directional commands, up, down, left and right, with the values 0 to 3.
 */
namespace LANTAFEN.Windows.Forms
{
    public enum SBCommand
    {
        Up,
        Down,
        Left,
        Right
    }
}
