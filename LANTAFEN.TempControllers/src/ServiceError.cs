using LANTAFEN.Resources;

namespace LANTAFEN.TempControllers
{
    /// <summary>
    /// Why a heat source could not be connected or started, as a string key.
    /// </summary>
    public class ServiceError
    {
        private readonly string _key;

        public ServiceError(string key)
        {
            _key = key;
        }

        /// <summary>
        /// The text of the key in the current language, or the key itself when it has none.
        /// </summary>
        public string Message
        {
            get
            {
                string text = StringsManager.GetString(_key);
                return string.IsNullOrEmpty(text) ? _key : text;
            }
        }
    }
}
