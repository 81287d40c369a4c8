/*
 * Tests of the rule by which DialogService finds the view of a dialog view model, on the names of
 * the program's own dialog view models (their views are WPF controls, which Mono cannot load).
 */
using DialogWindow.Dialogs.DialogService;
using Xunit;

namespace BrateRen.Tests.Dialogs
{
    public class DialogViewLocatorTests
    {
        [Theory]
        [InlineData("ErrorLog.ViewModels.ErrorLogViewModel", "ErrorLog.Views.ErrorLogView")]
        [InlineData("PDFViewerPopup.ViewModels.PDFViewerPopupViewModel", "PDFViewerPopup.Views.PDFViewerPopupView")]
        [InlineData("NewProductSelection.ViewModels.Rawdata.RawdataViewModel", "NewProductSelection.Views.Rawdata.RawdataView")]
        public void ViewModelsNamespaceAndSuffixBecomeViews(string viewModel, string view)
        {
            Assert.Equal(view, DialogViewLocator.GetViewTypeName(viewModel));
        }

        [Fact]
        public void OnlyTheLastViewModelsSegmentIsRenamed()
        {
            Assert.Equal("ViewModels.A.Views.FooView", DialogViewLocator.GetViewTypeName("ViewModels.A.ViewModels.FooViewModel"));
        }

        [Theory]
        [InlineData("GallaVik.Settings.HistoryHelper")]
        [InlineData("ErrorLog.Models.ErrorLogViewModel")]
        [InlineData("ErrorLog.ViewModels.ErrorLogModel")]
        [InlineData("ErrorLogViewModel")]
        [InlineData("")]
        [InlineData(null)]
        public void NamesOutsideTheRuleGiveNull(string viewModel)
        {
            Assert.Null(DialogViewLocator.GetViewTypeName(viewModel));
        }
    }
}
