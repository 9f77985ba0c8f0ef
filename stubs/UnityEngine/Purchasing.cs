// Stand-in for the UnityEngine.Purchasing enum the game names.
namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
}
