using System.Collections.Generic;

namespace RawDataDeviceConfiguration.Data
{
    /// <summary>
    /// Pairs the displayed text with the value it stands for, so the selection maps back to a
    /// setting.
    /// </summary>
    public class ComboPresenter<T> : BasePresenter
    {
        public T PresenterKey { get; set; }

        /// <summary>
        /// Presenters of one value are equal, so a presenter made for a loaded setting selects the
        /// entry of that value in the list a combo box shows.
        /// </summary>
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
