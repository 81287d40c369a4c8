/*
 * The format form dialog, where a shape for the selected field is typed as numbers. It keeps the
 * field and unit it was opened with for its four shape tabs, which take its event aggregator to
 * publish the shape they build.
 */
using DialogWindow.Dialogs.DialogService;
using GallaVik.GlobalVariables;
using LanguageSupport.Properties;
using Prism.Events;
using Prism.Regions;
using WUtils;

namespace FormatFormWindow.ViewModels
{
    public class FormatFormWindowViewModel : DialogViewModelBase
    {
        internal IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;

        public FormatFormWindowViewModel(IRegionManager regionManager, IEventAggregator eventAggregator, NodeIndex selectedNode, MeasurmentUnit unit)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            SelectedNode = selectedNode;
            Unit = unit;
            Title = Resources.ANTICOLLISION_FORMAT_FORM;
        }

        public NodeIndex SelectedNode { get; }

        public MeasurmentUnit Unit { get; }
    }
}
