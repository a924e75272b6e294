/*
 * Plain holder for one store product's details, with price and localized price kept as strings;
 * ToString lists every field on one line.
 */
using UnityEngine;
using UniRx;

namespace JALRERA.Manager
{
	public class ProductItem
	{
	    public string id { get; set; }
	    public string title { get; set; }
	    public string description { get; set; }
	    public string price { get; set; }
	    public string localizedPrice { get; set; }
	    public string currencyCode { get; set; }
	    public override string ToString ()
	    {
	        return string.Format ("[ProductItem: id={0}, title={1}, description={2}, price={3}, localizedPrice={4}, currencyCode={5}]", id, title, description, price, localizedPrice, currencyCode);
	    }
	}
}
