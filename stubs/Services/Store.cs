// Stand-in for the app store's billing service (not rebuilt): every purchase is answered unpaid,
// unless a test's own call to AnswerPaid says otherwise. Nothing is bought.
using System;
using UnityEngine;

public static class Store
{
    static bool answerPaid;

    /// <summary>For tests only: makes the store answer the next purchases paid (or unpaid again).</summary>
    public static void AnswerPaid(bool paid)
    {
        answerPaid = paid;
    }

    internal static void Reset()
    {
        answerPaid = false;
    }

    public static void Purchase(string productId, Action<bool> onAnswer)
    {
        Debug.Log("Store: purchase " + productId + (answerPaid ? " paid" : " not paid"));
        onAnswer(answerPaid);
    }
}
