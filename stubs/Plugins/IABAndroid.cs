// Stand-in for the Android in-app billing plugin (IABAndroid / IABAndroidManager): not the plugin, no store.
// It answers, a frame later as the native side would, like a store for a player who has paid for nothing:
// billing supported, nothing to restore, every purchase failed (or cancelled). Only a test's own call to
// AnswerNextPurchase may make one purchase succeed.
using System;
using UnityEngine;

public static class IABAndroid
{
	public enum Answer { Failed, Cancelled, Succeeded }

	static Answer next = Answer.Failed;

	/// <summary>For tests only: how the store answers the next purchase (then it answers Failed again).</summary>
	public static void AnswerNextPurchase(Answer answer) { next = answer; }

	public static void init(string publicKey) { Debug.Log("IABAndroid.init"); }

	public static void startCheckBillingAvailableRequest() { NativeAnswers.Later(() => IABAndroidManager.Raise(IABAndroidManager.billingSupportedEvent, true)); }

	public static void restoreTransactions() { NativeAnswers.Later(() => { if (IABAndroidManager.transactionsRestoredEvent != null) IABAndroidManager.transactionsRestoredEvent(); }); }

	public static void purchaseProduct(string productId)
	{
		Answer answer = next;
		next = Answer.Failed;
		NativeAnswers.Later(() =>
		{
			if (answer == Answer.Succeeded) IABAndroidManager.Raise(IABAndroidManager.purchaseSucceededEvent, productId);
			else if (answer == Answer.Cancelled) IABAndroidManager.Raise(IABAndroidManager.purchaseCancelledEvent, productId);
			else IABAndroidManager.Raise(IABAndroidManager.purchaseFailedEvent, "Item unavailable: " + productId);
		});
	}
}

public class IABAndroidManager : MonoBehaviour
{
	public static Action<bool> billingSupportedEvent;
	public static Action<string> purchaseSucceededEvent, purchaseCancelledEvent, purchaseFailedEvent, transactionRestoreFailedEvent;
	public static Action transactionsRestoredEvent;

	internal static void Raise<T>(Action<T> e, T value) { if (e != null) e(value); }
}
