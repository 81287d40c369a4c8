/*
 * Holds the one open project shared by the whole application. Instance creates the holder on first
 * use under a lock with a second null check. Project stays null until a caller assigns one.
 */
namespace GallaVik.Project
{
    public sealed class ProjectSingleton
    {
        public static ProjectSingleton Instance
        {
            get
            {

                if (instance == null)
                {
                    // 1st check instance lock
                    lock (Instancelock)
                    { //2nd check instance lock
                        instance ??= new ProjectSingleton();
                    }
                }
                return instance;
            }
        }
        private Project _project;

        private static readonly object Instancelock = new object();

        private ProjectSingleton() { } 
        private static ProjectSingleton instance = null;

     
        public Project Project
        {
            get
            {
                return _project;
            }
            set
            {
                _project = value;
            }
        }
    }
}
