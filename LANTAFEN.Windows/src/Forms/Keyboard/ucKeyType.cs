/*
 * Three key kinds numbered from 1, so the default value 0 matches none of them.
 */
namespace LANTAFEN.Windows.Forms.Keyboard
{
    public enum ucKeyType
    {
        Alpha = 1,

        BackgroundFunction = 2,

        Function = 3
    }
}
