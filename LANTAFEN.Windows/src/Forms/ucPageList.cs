/*
 * Specializes the generic paged list so that each checked item's stored value is the item itself.
 */
namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// 简易分页列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ucPageList<T> : ucGenericPageList<T, T>
    {
        protected override T GetCheckedDictionaryValue(T value)
        {
            return value;
        }
    }
}
