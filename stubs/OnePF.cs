// Stand-in for the in-app billing plug-in (OnePF: Purchase, PurchaseEvent, IABManager).
// Every purchase answers not paid; only a test's own call to AnswerPaid makes it answer paid.
// No store is reached.
using System;
using UnityEngine;

namespace OnePF
{
	public enum PurchaseEvent { PURCHASE_SUCCESS, PURCHASE_FAILED }

	public class Purchase
	{
		public string Sku;
	}

	public class IABManager
	{
		static IABManager instance;
		static bool answerPaid;
		Action<PurchaseEvent, string, Purchase> listener;

		public static IABManager GetInstance { get { return instance ?? (instance = new IABManager()); } }

		/// <summary>Host, tests only: the next purchases answer paid (true) or not paid (false).</summary>
		public static void AnswerPaid(bool paid) { answerPaid = paid; }

		public void Init(string publicKey) { Debug.Log("IAB Init"); }

		/// <summary>The listener takes every purchase answer; a new one replaces the last.</summary>
		public void RegisterEventListener(Action<PurchaseEvent, string, Purchase> eventListener) { listener = eventListener; }

		public void Purchase(string sku)
		{
			Debug.Log("IAB Purchase " + sku + (answerPaid ? ": paid" : ": not paid"));
			if (listener == null) return;
			if (answerPaid) listener(PurchaseEvent.PURCHASE_SUCCESS, "Purchase succeeded", new Purchase { Sku = sku });
			else listener(PurchaseEvent.PURCHASE_FAILED, "Purchase not paid", null);
		}
	}
}
