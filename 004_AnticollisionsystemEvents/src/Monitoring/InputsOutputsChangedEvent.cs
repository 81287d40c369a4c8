using AnticollisionDataModel.InputOutputModel;
using Prism.Events;

namespace AnticollisionsystemEvents.Monitoring
{
    /// <summary>
    /// The flag tells subscribers whether current data should be requested in addition to the
    /// model.
    /// </summary>
    public class InputsOutputsChangedEvent : PubSubEvent<(InputOutputDataModel model, bool requestCurrentData)>
    {

    }
}
