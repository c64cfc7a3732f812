namespace Telbebex.Common
{
	/// <summary>
	/// Structure that contains the information between GoodName Goodcode Price Quantity
	/// </summary>
	public struct BONElement 
	{
        public string GoodCode;
        public string GoodName;
        public string Price;
        public string Quantity;
	}
}
