using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class ProductConnectionEvent : PubSubEvent<ProductConnectionTypeEnum>
    {
        #region Constructor

        /// <summary>
        /// Prism event carrying a ProductConnectionTypeEnum value for subscribers.
        /// </summary>
        public ProductConnectionEvent()
        { }
        #endregion
    }
}
