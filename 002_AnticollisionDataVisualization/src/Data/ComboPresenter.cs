/*
 * One combo box item of the anticollision screens: the displayed text and the setting value it
 * stands for. Two items with the same key are equal, so a selection built from a device value
 * (key only) selects the matching item of the list.
 */
using System.Collections.Generic;

namespace AnticollisionDataVisualization.Data
{
    public class ComboPresenter<T> : BasePresenter
    {
        public T PresenterKey { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ComboPresenter<T> other && EqualityComparer<T>.Default.Equals(PresenterKey, other.PresenterKey);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T>.Default.GetHashCode(PresenterKey);
        }
    }
}
