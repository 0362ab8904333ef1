// Stand-in for the in-app billing plug-in. Billing answers NotAvailable and Purchase buys nothing;
// only a test's own call to SetAvailabilityForTest changes the availability.
public class InAppBilling
{
	public static BillingAvailability availability { get; private set; } = BillingAvailability.NotAvailable;
	// The product last asked for; it is never bought.
	public static string requested { get; private set; }

	public static void Purchase(string productId) { requested = productId; }

	public static void SetAvailabilityForTest(BillingAvailability a) { availability = a; requested = null; }
}

public enum BillingAvailability
{
	Unknown,
	Available,
	NotAvailable,
}
