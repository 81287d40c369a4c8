/*
 * Holds one active-level choice: a numeric id and its display name.
 */
namespace AnticollisionDataVisualization.ViewModels
{
    /// <summary>
    /// Represents an active level configuration option
    /// </summary>
    public class ActiveLevelOption
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Accepts any id and name, including duplicate ids or a null name.
        /// </summary>
        public ActiveLevelOption(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
