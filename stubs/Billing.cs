// Stand-in for the app store billing (in-app purchase) service that MasterControl buys through.
// A small stand-in written from its callers: our own code, not a store's, with only the members the
// game calls. No store can be reached here, so a purchase answers unpaid.
using System;

public static class Billing
{
    // Only a test's own call may set this: the game and the host never set it.
    public static bool AnswerPaid { get; set; }

    public static bool Purchase(string productId)
    {
        bool paid = AnswerPaid;
        Console.WriteLine("Store: purchase " + productId + (paid ? " paid" : " unpaid"));
        return paid;
    }
}
