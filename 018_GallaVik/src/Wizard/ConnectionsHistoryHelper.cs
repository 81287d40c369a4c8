/*
 * Keeps a list of history entries as one JSON array in a file, serialized with Newtonsoft.Json.
 * Every method reads the whole file, changes the list in memory and writes it all back, so nothing
 * is cached between calls. Entries are matched only by T's CompareTo returning zero, so the
 * identity rule is defined by T.
 */
namespace GallaVik.Wizard
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;

    /// <summary>
    /// Helper that takes care of reading/writing/updating the connectio history
    /// </summary>
    /// <typeparam name="T">The item that will be stored into the history</typeparam>
    public class ConnectionsHistoryHelper<T> where T : IComparable<T>
    {
        private string _filePath;
 
        public ConnectionsHistoryHelper(string pPath)
        {
            // The path is built by plain concatenation, so pPath must end with a separator:
            // C:\data\ gives C:\data\history.hst, while C:\data gives C:\datahistory.hst.
            _filePath = pPath + "history.hst";
        }

        /// <summary>
        /// Adds a connection to the end of the file
        /// </summary>
        /// <param name="toAdd">connection to add</param>
        public void AddToHistory(T toAdd)
        {
            // Get the list of items
            List<T> list = HistoryList();
            // Add the new item
            list.Add(toAdd);

            // Save the updated history
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(list));
        }

        /// <summary>
        /// Reads and returns the hist file
        /// </summary>
        /// <returns>A list of the desired objects</returns>
        public List<T> HistoryList()
        {
            // String that will read the history
            string historyString = "";
            // Check if there is a path
            if (File.Exists(_filePath))
                historyString = File.ReadAllText(_filePath);

            // Return or empty list or deserialized list
            if (historyString.Equals(""))
                return new List<T>();
            else
                return JsonConvert.DeserializeObject<List<T>>(historyString);
        }

        /// <summary>
        /// Searches for a connection that has the same identifier of the one passed as paramter
        /// </summary>
        /// <param name="itemToUpdate">New info to be updated with</param>
        public void UpdateHistoryItem(T itemToUpdate)
        {
            // Without a history file there is nothing to update, so the call does nothing and does
            // not add the item.
            if (File.Exists(_filePath))
            {
                List<T> list = JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(_filePath));

                // AddToHistory appends without checking for duplicates, and this loop replaces
                // every entry with a matching identifier, so such duplicates are all updated
                // together.
                for(int i = 0; i < list.Count; i++)
                {
                    if (list[i].CompareTo(itemToUpdate) == 0)
                    {
                        list[i] = itemToUpdate;
                    }
                }

                File.WriteAllText(_filePath, "");
                File.WriteAllText(_filePath, JsonConvert.SerializeObject(list));
            }
        }

        /// <summary>
        /// Gets an item from the list that has the same identifier as the one <see cref="IComparable{T}"/>
        /// </summary>
        /// <param name="identifier">the identifier object</param>
        /// <returns>if no objects have the same identifier returns null</returns>
        public T GetItemByIdentifier(T identifier)
        {
            if (File.Exists(_filePath))
            {
                List<T> list = JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(_filePath));
                // Returns the first match only. When nothing matches, FirstOrDefault yields
                // default(T), which is null for reference types such as ConnectionHistoryWrapper.
                return list.Where(x => x.CompareTo(identifier) == 0).FirstOrDefault();
            }

            return default;
        }

        /// <summary>
        /// Removes only the first entry with a matching identifier; later duplicates stay in the
        /// file.
        /// </summary>
        public void DeleteItemByIdentifier(T identifier)
        {
            if (File.Exists(_filePath))
            {
                List<T> list = JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(_filePath));
                T itemToRemove = list.Where(x => x.CompareTo(identifier) == 0).FirstOrDefault();

                // The file is rewritten only when a match was found, so deleting an unknown
                // identifier leaves the file untouched.
                if(itemToRemove != null)
                {
                    list.Remove(itemToRemove);
                    File.WriteAllText(_filePath, "");
                    File.WriteAllText(_filePath, JsonConvert.SerializeObject(list));
                }
            }

        }
    }
}
