/*
 * Creates, saves, opens and compares setup projects. Each project holds a name, a sensor model and
 * screen values whose concrete type the caller picks through T. A project file is UTF-8 text of
 * three parts joined by '|': the name, the model as a number, then the text the ScreenValues
 * subclass writes in SerializeObject. To open a file, call GetProjectModel first so the matching
 * BaseScreenValues type can be chosen, then call OpenProject<T> with that type.
 */
using GallaVik.Enum;
using System;
using System.IO;
using System.Text;

namespace GallaVik.Project
{
    public static class ProjectHelper
    {
        /// <summary>
        /// Instanciates a new Project that is totally clean.
        /// </summary>
        /// <typeparam name="T">The type that the project will hold.</typeparam>
        /// <returns></returns>
        public static Project NewProject<T>() where T : BaseScreenValues, new()
        {
            // Only ScreenValues is set here. Name and FilePath stay null and Model keeps its enum
            // default until the caller fills them, and FilePath must be set before calling
            // SaveProject.
            Project project = new();
            project.ScreenValues = new T();
            return project;
        }

        /// <summary>
        /// Saves a project to a file path
        /// </summary>
        /// <param name="toSave">The project that will be saved</param>
        public static void SaveProject(Project toSave)
        {
            // For example, a project named Line1 whose model hash is 2 is written as Line1|2|
            // followed by the screen values text. Any existing file at that path is overwritten.
            File.WriteAllBytes(toSave.FilePath, Encoding.UTF8.GetBytes(toSave.Name + "|" + toSave.Model.GetHashCode().ToString() + "|" + toSave.ScreenValues.SerializeObject()));
        }
        /// <summary>
        /// Opens a project from the file system
        /// </summary>
        /// <typeparam name="T">The project screen vlaues.</typeparam>
        /// <param name="pPath">the file system path to the project</param>
        /// <returns></returns>
        public static Project OpenProject<T>(string pPath) where T : BaseScreenValues, new()
        {
            // Fields are taken by position: index 0 is the name, 1 the model and 2 the screen
            // values. A file with fewer than three parts throws IndexOutOfRangeException, and a
            // model that is not a number throws FormatException.
            string[] objectFileSplit = Encoding.UTF8.GetString(File.ReadAllBytes(pPath)).Split(new[] { '|' }, 3);


            Project project = new()
            {
                Name = objectFileSplit[0],
                Model = (ProjectModel)(int.Parse(objectFileSplit[1])),
                FilePath = pPath,
                ScreenValues = new T()
            };
            // The screen values object starts from T's parameterless constructor and is then
            // filled from the stored text.
            project.ScreenValues.DeserializeObject(objectFileSplit[2]);
            return project;
        }
        /// <summary>
        /// Gets the project ProjectModel, so the caller can then instanciate the desired screen values for the project with<see cref="ProjectHelper.OpenProject{T}(string)"/>
        /// </summary>
        /// <param name="pPath"></param>
        /// <returns></returns>
        public static ProjectModel GetProjectModel(string pPath)
        {
            string[] objectFileSplit = Encoding.UTF8.GetString(File.ReadAllBytes(pPath)).Split('|');
            return (ProjectModel)(int.Parse(objectFileSplit[1]));
        }

        /// <summary>
        /// Checks if a project has any changes from when it was originally selected.
        /// </summary>
        /// <param name="openedProject">The project to be measured.</param>
        /// <returns></returns>
        public static bool ProjectHasChanged<T>(Project openedProject) where T : BaseScreenValues, new()
        {
            // Changes are measured against the saved file, so FilePath must point to an existing
            // file, and Model is not compared. ScreenValues.Equals compares references unless the
            // subclass overrides it, and in that case two separately loaded objects always differ.
            Project originalProject = OpenProject<T>(openedProject.FilePath);
            return (!originalProject.Name.Equals(openedProject.Name)) ||
                   (!originalProject.ScreenValues.Equals(openedProject.ScreenValues));

        }
    }
    /// <summary>
    /// Base screen values
    /// </summary>
    public abstract class BaseScreenValues
    {

        /// <summary>
        /// Creates a string containing the serialized values of the object
        /// </summary>
        /// <returns></returns>
        public abstract string SerializeObject();

        /// <summary>
        /// Deserialize a string containing the object values
        /// </summary>
        /// <param name="toDeserialize"></param>
        public abstract void DeserializeObject(string toDeserialize);

        /// <summary>
        /// Sets the default values of the object.
        /// </summary>
        /// <returns></returns>
        public abstract void Default();

    }

    /// <summary>
    /// Project that holds a name a sensor model and screen values
    /// </summary>
    public class Project
    {
        public ProjectModel Model { get; set; }
        public string Name { get; set; }
        public string FilePath { get; set; }
        public BaseScreenValues ScreenValues { get; set; }

    }
}
