/*
 * Published when the user picks a product or a project of another product is opened; carries
 * the product, so each panel shows itself only for its own products.
 */
using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class SensorTypeChangeEvent : PubSubEvent<ProjectModel>
    {
    }
}
