/*
 * Deserialized wrapper that holds a list of orders, each linking a user to a subscription.
 */
using System.Collections.Generic;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class ListPurchaseResponse
    {
        public List<Order> Orders { get; set; }
    }
}
