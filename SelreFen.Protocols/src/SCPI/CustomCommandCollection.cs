using System;
using System.Collections.Generic;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The command definitions in the order they were added; the first that fits a header wins.
    /// </summary>
    public class CustomCommandCollection
    {
        private List<CustomCommandInfo> commands = new List<CustomCommandInfo>();

        public void Add(string cmd)
        {
            commands.Add(new CustomCommandInfo(cmd));
        }

        public void Insert(int index, string cmd)
        {
            commands.Insert(index, new CustomCommandInfo(cmd));
        }

        /// <summary>
        /// Removes the definition FindIndex gives for head; false when there is none.
        /// </summary>
        public bool Remove(string head)
        {
            return RemoveAt(FindIndex(head));
        }

        public bool RemoveAt(int index)
        {
            if (index < 0 || index >= commands.Count)
                return false;
            commands.RemoveAt(index);
            return true;
        }

        public CustomCommandInfo[] GetAll()
        {
            return commands.ToArray();
        }

        /// <summary>
        /// Null for an index out of range.
        /// </summary>
        public CustomCommandInfo GetOne(int index)
        {
            if (index < 0 || index >= commands.Count)
                return null;
            return commands[index];
        }

        /// <summary>
        /// Index of the first definition whose head is header (ignoring case) or fits it as a
        /// received header; -1 when none does.
        /// </summary>
        public int FindIndex(string header)
        {
            for (int i = 0; i < commands.Count; i++)
            {
                if (string.Equals(commands[i].Head, header, StringComparison.OrdinalIgnoreCase) || commands[i].Matches(header))
                    return i;
            }
            return -1;
        }
    }
}
