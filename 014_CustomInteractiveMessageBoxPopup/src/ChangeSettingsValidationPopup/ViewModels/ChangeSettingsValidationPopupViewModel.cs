/*
 * The confirmation shown before a configuration screen writes its settings to the sensor. ShowMsg
 * lists each setting whose value differs between the applied and the edited table, waits for the
 * user's answer and returns it in the form the callers compare: MessagePopupResultTypes.Ok as text
 * when the user applies, "Cancel" otherwise. Clearing the box "show this dialog before applying"
 * publishes DisplaySettingsDialogEvent(false), whose menu subscriber stores the choice in the
 * registry.
 */
using System.Collections.Generic;
using System.Windows;
using ChangeSettingsValidationPopup.Models;
using DialogWindow.Dialogs.DialogService;
using GallaVik.Enum;
using PelroVo;
using Prism.Commands;
using Prism.Events;

namespace ChangeSettingsValidationPopup.ViewModels
{
    public class ChangeSettingsValidationPopupViewModel : DialogViewModelBase
    {
        /// <summary>
        /// The text 003 compares the answer with to leave the apply.
        /// </summary>
        private const string CancelResult = "Cancel";

        public ChangeSettingsValidationPopupViewModel(Dictionary<string, string> applied, Dictionary<string, string> edited)
        {
            Title = LanguageSupport.Properties.Resources.GENERAL_CONFIRM;
            ChangedSettings = ChangedSetting.GetChangedSettings(applied, edited);
            ApplyCommand = new DelegateCommand<object>(parameter => CloseDialogWithResult(parameter as Window, DialogResult.OK));
            CancelCommand = new DelegateCommand<object>(parameter => CloseDialog(parameter as Window));
        }

        public List<ChangedSetting> ChangedSettings { get; }

        /// <summary>
        /// Bound to the check box; true while the user wants this confirmation before each apply.
        /// </summary>
        public bool IsShownBeforeApply { get; set; } = true;

        public DelegateCommand<object> ApplyCommand { get; }

        public DelegateCommand<object> CancelCommand { get; }

        public static string ShowMsg(Dictionary<string, string> applied, Dictionary<string, string> edited, IEventAggregator eventAggregator)
        {
            var viewModel = new ChangeSettingsValidationPopupViewModel(applied, edited);
            DialogResult result = DialogService.OpenDialog(viewModel);

            if (!viewModel.IsShownBeforeApply)
            {
                eventAggregator?.GetEvent<DisplaySettingsDialogEvent>().Publish(false);
            }

            return result == DialogResult.OK ? MessagePopupResultTypes.Ok.ToString() : CancelResult;
        }
    }
}
