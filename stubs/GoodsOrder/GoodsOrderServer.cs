// Stands in for the goods-order server: records each order it receives.
using System.Collections.Generic;

public static class GoodsOrderServer
{
    public class Order
    {
        public string sku;
        public string orderId;
        public string payLoad;
        public string name;
        public string address;
        public string phone;
    }

    public static readonly List<Order> Orders = new List<Order>();

    public static void Send(string sku, string orderId, string payLoad, string name, string address, string phone)
    {
        Order order = new Order();
        order.sku = sku;
        order.orderId = orderId;
        order.payLoad = payLoad;
        order.name = name;
        order.address = address;
        order.phone = phone;
        Orders.Add(order);
    }
}
