/*
 * What the four shape tabs of the format form share: the event aggregator taken from the form's
 * window, the selected field and unit the form was opened with, the unit text shown beside the
 * inputs, and Apply, which publishes the typed shape as DrawingSelectedEvent so that the field
 * canvas draws it.
 */
using AnticollisionsystemEvents;
using FormatFormWindow.Models;
using GallaVik.GlobalVariables;
using LanguageSupport.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using WUtils;

namespace FormatFormWindow.ViewModels
{
    public abstract class ShapeViewModelBase : BindableBase
    {
        internal IEventAggregator _eventAggregator;
        private string _unitText = Resources.GENERAL_UNIT_MM;

        protected ShapeViewModelBase()
        {
            ApplyCommand = new DelegateCommand(Apply);
        }

        public DelegateCommand ApplyCommand { get; }

        /// <summary>
        /// The field set and field the form was opened for.
        /// </summary>
        public NodeIndex SelectedNode { get; set; }

        /// <summary>
        /// The unit the values are typed in, the one the field canvas shows.
        /// </summary>
        public MeasurmentUnit SelectedUnit { get; set; } = MeasurmentUnit.Metric;

        public string UnitText
        {
            get => _unitText;
            set => SetProperty(ref _unitText, value);
        }

        public void SetEventAggregator(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void UpdateUnitText(MeasurmentUnit unit)
        {
            UnitText = unit == MeasurmentUnit.Metric ? Resources.GENERAL_UNIT_MM : Resources.GENERAL_UNIT_INCH;
        }

        /// <summary>
        /// The shape as typed so far.
        /// </summary>
        public abstract DrawingBase CreateDrawing();

        private void Apply()
        {
            _eventAggregator?.GetEvent<DrawingSelectedEvent>().Publish(CreateDrawing());
        }
    }
}
