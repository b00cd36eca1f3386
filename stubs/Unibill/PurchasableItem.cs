// Stands in for the Unibill billing plug-in: an item of the purchasable inventory.
public class PurchasableItem {

	public string Id { get; private set; }

	internal PurchasableItem(string id) {
		Id = id;
	}
}
