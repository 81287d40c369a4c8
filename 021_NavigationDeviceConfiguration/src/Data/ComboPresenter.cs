namespace NavigationDeviceConfiguration.Data
{
    public class ComboPresenter<T> : BasePresenter
    {
        public T PresenterKey { get; set; }
    }
}
