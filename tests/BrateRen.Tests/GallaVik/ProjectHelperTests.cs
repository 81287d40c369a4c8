/*
 * Tests of the project file format of GallaVik.Project.ProjectHelper: "Name|model|payload" in
 * UTF-8, read back by position, and the change check against the saved file.
 */
using System;
using System.IO;
using GallaVik.Enum;
using GallaVik.Project;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class ProjectHelperTests : IDisposable
    {
        public class TextValues : BaseScreenValues
        {
            public string Text { get; set; } = "";
            public override string SerializeObject() => Text;
            public override void DeserializeObject(string toDeserialize) => Text = toDeserialize;
            public override void Default() => Text = "";
            public override bool Equals(object obj) => obj is TextValues other && other.Text == Text;
            public override int GetHashCode() => Text.GetHashCode();
        }

        private readonly string _path = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(_path);
        }

        private Project Save(string name, string text)
        {
            var project = ProjectHelper.NewProject<TextValues>();
            project.Name = name;
            project.Model = ProjectModel.NAVIGATION;
            project.FilePath = _path;
            ((TextValues)project.ScreenValues).Text = text;
            ProjectHelper.SaveProject(project);
            return project;
        }

        [Fact]
        public void SaveWritesNameModelAndPayloadAndOpenReadsThemBack()
        {
            Save("Line1", "a;b");

            Assert.Equal("Line1|" + (int)ProjectModel.NAVIGATION + "|a;b", File.ReadAllText(_path));
            Assert.Equal(ProjectModel.NAVIGATION, ProjectHelper.GetProjectModel(_path));
            var opened = ProjectHelper.OpenProject<TextValues>(_path);
            Assert.Equal("Line1", opened.Name);
            Assert.Equal(_path, opened.FilePath);
            Assert.Equal("a;b", ((TextValues)opened.ScreenValues).Text);
        }

        [Fact]
        public void BarInPayloadIsKeptAndBadFilesThrow()
        {
            Save("P", "x|y");
            Assert.Equal("x|y", ((TextValues)ProjectHelper.OpenProject<TextValues>(_path).ScreenValues).Text);

            File.WriteAllText(_path, "P|1");
            Assert.Throws<IndexOutOfRangeException>(() => ProjectHelper.OpenProject<TextValues>(_path));
            File.WriteAllText(_path, "P|one|x");
            Assert.Throws<FormatException>(() => ProjectHelper.GetProjectModel(_path));
        }

        [Fact]
        public void AProjectSavedUnderOnePartsProductNameOpensAsThatProductInTheOthers()
        {
            var project = Save("P", "x");
            project.Model = ProjectModel.Rod300;
            ProjectHelper.SaveProject(project);
            Assert.Equal(ProjectModel.ROD300, ProjectHelper.GetProjectModel(_path));

            project.Model = ProjectModel.AntiCollisionFlexi;
            ProjectHelper.SaveProject(project);
            Assert.Equal(ProjectModel.Anticollision, ProjectHelper.GetProjectModel(_path));

            project.Model = ProjectModel.RD;
            ProjectHelper.SaveProject(project);
            Assert.Equal(ProjectModel.RawData, ProjectHelper.GetProjectModel(_path));
        }

        [Fact]
        public void ProjectHasChangedComparesNameAndValuesWithTheFile()
        {
            var project = Save("P", "x");
            Assert.False(ProjectHelper.ProjectHasChanged<TextValues>(project));

            ((TextValues)project.ScreenValues).Text = "y";
            Assert.True(ProjectHelper.ProjectHasChanged<TextValues>(project));

            ((TextValues)project.ScreenValues).Text = "x";
            project.Name = "Q";
            Assert.True(ProjectHelper.ProjectHasChanged<TextValues>(project));
        }
    }
}
