namespace App.Updater
{
    /// <summary>
    /// One profile key to set: Value goes to [Section] Key of the profile file Path. Without
    /// OverWrite a key that holds a value, or a file that is missing, is left alone. SNListName
    /// and Category limit it as for FileOption.
    /// </summary>
    public class ProfileOption
    {
        public string Path;
        public string Section;
        public string Key;
        public string Value;
        public bool OverWrite;
        public string SNListName;
        public string Category;
    }
}
