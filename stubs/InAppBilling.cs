using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InAppBilling
{
	public static BillingAvailability availability;
	public static void Purchase(string productId) { throw new System.NotImplementedException(); }
}

public enum BillingAvailability
{
	Unknown,
	Available,
	NotAvailable,
}
