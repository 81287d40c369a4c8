namespace NavigationDeviceConfiguration.Data
{
    public class ComboPresenter<T> : BasePresenter
    {
        public T PresenterKey { get; set; }

        // The view models select an entry by a new presenter holding only its key, so a combo
        // box finds the entry of its list whose key is equal.
        public override bool Equals(object obj)
        {
            return obj is ComboPresenter<T> other && Equals(PresenterKey, other.PresenterKey);
        }

        public override int GetHashCode()
        {
            return PresenterKey == null ? 0 : PresenterKey.GetHashCode();
        }
    }
}
