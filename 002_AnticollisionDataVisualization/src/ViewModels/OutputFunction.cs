/*
 * Holds one output choice: a numeric id and its display name.
 */
namespace AnticollisionDataVisualization.ViewModels
{
    /// <summary>
    /// Represents an output function option
    /// </summary>
    public class OutputFunction
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Stores both arguments without checks; null names are kept.
        /// </summary>
        public OutputFunction(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
