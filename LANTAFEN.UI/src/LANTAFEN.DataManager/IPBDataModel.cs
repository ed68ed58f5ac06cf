namespace LANTAFEN.DataManager
{
    /// <summary>
    /// A result an application saves as a protobuf (.pb) file.
    /// </summary>
    public interface IPBDataModel
    {
    }
}
