/*
 * Pairs a user, identified only by uuid, with a subscription.
 */
namespace SupervisionApp.Services.Api.JsonModel
{
    internal class Order
    {
        public UuidParam User { get; set; }
        public Subscription Subscription { get; set; }
    }
}
