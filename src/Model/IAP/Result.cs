/*
 * Result part of a One Store response: codes, the transaction and its receipt, and the products
 * with their prices.
 */
using System;
using System.Collections.Generic;

namespace Model.IAP
{
	[Serializable]
	public class Result
	{
		public string code;
		public string message;
		public string txid;
		public string receipt;
		public List<OnestoreProduct> product;
	}

	[Serializable]
	public class OnestoreProduct
	{
		public string id;
		public float price;
		public int validity;
	}

	[Serializable]
	public class Product
	{
	}
}
