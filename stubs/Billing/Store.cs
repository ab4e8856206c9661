// Stand-in for the app store's billing service, which cannot be had here. Every purchase is
// answered unpaid; only a test's own call may set the answer (the setter is visible to the tests
// alone).
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace Billing
{
	public static class Store
	{
		public static bool AnswersPaid { get; internal set; }

		/// <summary>Asks to buy the product; true when it was paid.</summary>
		public static bool Purchase(string productId)
		{
			Debug.Log("Billing: purchase of " + productId + (AnswersPaid ? " paid" : " not paid"));
			return AnswersPaid;
		}
	}
}
