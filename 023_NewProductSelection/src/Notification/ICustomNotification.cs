/*
 * The context type of the product page's popup requests (RawdataPopUpCommand,
 * NavigationPopUpCommand, AntiCollisionPopUpCommand). Nothing raises those requests or reads a
 * member of the context, so the interface declares none.
 */
namespace NewProductSelection.Notification
{
    public interface ICustomNotification
    {
    }
}
