namespace RawDataDeviceConfiguration.Data
{
    /// <summary>
    /// Pairs the displayed text with the value it stands for, so the selection maps back to a
    /// setting.
    /// </summary>
    public class ComboPresenter<T> : BasePresenter
    {
        public T PresenterKey { get; set; }
    }
}
