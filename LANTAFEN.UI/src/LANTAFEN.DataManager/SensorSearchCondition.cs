namespace LANTAFEN.DataManager
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    /// <summary>
    /// The results of sensor tests a remote search asks for: test name and creator containing
    /// the given texts (case ignored) and a time within From..To. An empty or missing part
    /// matches all.
    /// </summary>
    [ProtoContract]
    public class SensorSearchCondition : AppsSearchCondition
    {
        [ProtoMember(1)]
        public string Name { get; set; }

        [ProtoMember(2)]
        public string Creator { get; set; }

        [ProtoMember(3)]
        public DateTime? From { get; set; }

        [ProtoMember(4)]
        public DateTime? To { get; set; }

        public static List<FileResultItem> SensorConfromedSearching(List<FileResultItem> items, SensorSearchCondition condition)
        {
            return items.FindAll(x => Contains(x.Name, condition.Name) && Contains(x.Creator, condition.Creator)
                && (!condition.From.HasValue || x.Time >= condition.From.Value) && (!condition.To.HasValue || x.Time <= condition.To.Value));
        }

        private static bool Contains(string text, string part)
        {
            return string.IsNullOrEmpty(part) || (text ?? string.Empty).IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
