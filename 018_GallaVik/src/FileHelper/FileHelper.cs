/*
 * Shows an open or save-as dialog with a title and a filter built from format descriptions. It
 * returns the chosen path, or an empty string when the action is neither or the user cancels.
 */
using GallaVik.Converter;
using GallaVik.Enum;
using Microsoft.Win32;
using System.Collections.Generic;

namespace GallaVik.FileHelper
{
    public class FileHelper
    {
        public static string GetCompleteFilePath(MenuActionsEnum dialogType, string fileName, List<FileFormatsEnum> formatList, string title)
        {
            FileDialog dialog;

            if (dialogType == MenuActionsEnum.Open)
            {
                dialog = new OpenFileDialog();
            }
            else if (dialogType == MenuActionsEnum.SaveAs)
            {
                dialog = new SaveFileDialog();
                (dialog as SaveFileDialog).FileName = fileName;
            }
            else
            {
                return string.Empty;
            }

            dialog.Title = title;

            List<string> fileFormatString = new List<string>();
            foreach (var item in formatList)
            {
                fileFormatString.Add(EnumDescConverter.GetDescription(item));
            }

            if (fileFormatString != null && fileFormatString.Count > 0)
            {
                // Descriptions are joined with |, so each must itself be a label|pattern pair; an
                // odd number of parts makes the Filter setter throw.
                dialog.Filter = string.Join("|", fileFormatString);
            }

            if (dialog.ShowDialog() == true)
                return dialog.FileName;

            return string.Empty;
        }
    }
}
