// Stands in for the Ultimate Mobile plug-in: the in-app store (it knows no products and answers unpaid, unless a
// test pays a purchase), local notifications kept as a schedule (SA.Pattern.Singleton), and sharing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Pattern
{
    public static class Singleton<T> where T : class, new()
    {
        static T one;
        public static T instance { get { return one ?? (one = new T()); } }
    }
}

public class UM_InAppPurchaseManager
{
    public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();
    static Action<UM_PurchaseResult> finished;
    static Action<UM_BillingConnectionResult> connected;
    static HashSet<string> paid = new HashSet<string>();

    public event Action<UM_PurchaseResult> OnPurchaseFinished { add { finished += value; } remove { finished -= value; } }
    public event Action<UM_BillingConnectionResult> OnServiceConnected { add { connected += value; } remove { connected -= value; } }

    public void Connect()
    {
        Engine.Device("store: no store to connect to");
        connected?.Invoke(new UM_BillingConnectionResult());
    }

    public void Purchase(string productId)
    {
        bool ok = paid.Remove(productId);
        Engine.Device("store: purchase " + productId + (ok ? " paid" : " not paid"));
        finished?.Invoke(new UM_PurchaseResult { isSuccess = ok, product = new UM_InAppProduct { id = productId } });
    }

    public static UM_InAppProduct GetProductById(string id) { return null; }

    // For tests: the next purchase of this product succeeds.
    public static void PayNextPurchase(string productId) { paid.Add(productId); }
}

public class UM_InAppProduct
{
    public string id;
    public float ActualPrice;
    public UM_ProductTemplate AndroidTemplate = new UM_ProductTemplate();
}

public class UM_ProductTemplate
{
    public string LocalizedPrice;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_LocalNotification
{
    public int Id, Seconds;
    public string Title, Message;
    public DateTime At;
}

public class UM_NotificationController
{
    // For tests: what is scheduled and not cancelled.
    public static List<UM_LocalNotification> Pending = new List<UM_LocalNotification>();
    static int last;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        var n = new UM_LocalNotification { Id = ++last, Title = title, Message = message, Seconds = seconds, At = DateTime.Now.AddSeconds(seconds) };
        Pending.Add(n);
        Engine.Device("notification " + n.Id + " in " + seconds + " s: " + message);
        return n.Id;
    }

    public void CancelLocalNotification(int id)
    {
        if (Pending.RemoveAll(n => n.Id == id) > 0)
            Engine.Device("notification " + id + " cancelled");
    }

    public void CancelAllLocalNotifications()
    {
        Pending.Clear();
        Engine.Device("notifications cancelled");
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Engine.Device("share: " + caption + " | " + message + " | image " + texture.width + "x" + texture.height);
    }
}
