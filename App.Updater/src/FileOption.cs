namespace App.Updater
{
    /// <summary>
    /// One file step of an update. Path is "source;target" for copies, the path alone for
    /// deletes; a relative copy takes the source below the service package. SNListName names a
    /// serial-number list of the SNLists file, Category is a pattern on the LPC1549 firmware
    /// version: the step runs only where they match.
    /// </summary>
    public class FileOption
    {
        public string Path;
        public FileOptionMode Mode;
        public string SNListName;
        public string Category;
    }
}
