namespace LANTAFEN.UI.Base.Sensors
{
    using System.Collections.Generic;
    using LANTAFEN.UI.Components;

    /// <summary>
    /// Picks the sensor to copy: one row per object, its kind (formats) and its option text.
    /// SelectedIndex indexes names, objects and options alike.
    /// </summary>
    public class SensorsRTDCopySelectForm : RadioListForm
    {
        public SensorsRTDCopySelectForm(string title, string[] names, object[] objects, Dictionary<object, string> formats, string[] options)
            : base(title, RowTexts(names, objects, formats, options))
        {
        }

        private static string[] RowTexts(string[] names, object[] objects, Dictionary<object, string> formats, string[] options)
        {
            string[] texts = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                string kind;
                formats.TryGetValue(objects[i], out kind);
                texts[i] = string.IsNullOrEmpty(kind) ? options[i] : string.Format("{0}  {1}", kind, options[i]);
            }
            return texts;
        }
    }
}
