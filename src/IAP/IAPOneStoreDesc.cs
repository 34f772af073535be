/*
 * Maps in-game products to ONE store product IDs in both directions using one static table of
 * pairs. The IDs are numeric strings but are compared as text. GetMarketID and GetProduct scan the
 * table linearly and throw ArgumentException when no row matches. A new product needs a row here,
 * or lookups for it fail.
 */
using System;

using UnityEngine;
using Model.IAP;

namespace IAP
{
    public class IAPOneStoreDesc : Purchaser.IAPProductDesc
    {
        /// <summary>
        /// Rows follow the product enum grouping, not the numeric order of the IDs. For example,
        /// the GROW rows come before DRONE in ID order but after DEF in the table.
        /// </summary>
        static DefineStruct.Tuple<Purchaser.IAPProduct, string>[] Datas = new DefineStruct.Tuple<Purchaser.IAPProduct, string>[]
        {
            new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_01, "0910067307"),
            new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_02, "0910067308"),
            new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_03, "0910067309"),
            new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_04, "0910067310"),
            new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_05, "0910067311"),
            new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_06, "0910067312"),

			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_ATT01, "0910067320"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_ATT02, "0910067321"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_ATT03, "0910067322"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DEF01, "0910067323"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DEF02, "0910067324"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DEF03, "0910067325"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GROW01, "0910067317"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GROW02, "0910067318"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GROW03, "0910067319"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DRONE01, "0910067313"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DRONE02, "0910067314"),

			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF01, "0910067315"),
			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF02, "0910067316"),

			new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GOLD, "0910067594")
		};

        /// <summary>
        /// Returns the first row's ID for the product; PACKAGE_GOLD gives "0910067594".
        /// </summary>
        public override string GetMarketID(Purchaser.IAPProduct product)
        {
            foreach(var data in Datas)
            {
                if (data.first == product)
                    return data.second;
            }

            throw new System.ArgumentException();
        }

        /// <summary>
        /// Matches whole strings exactly, so leading zeros count: "910067307" does not match the
        /// GEM_01 row "0910067307" and throws.
        /// </summary>
        public Purchaser.IAPProduct GetProduct(string marketId)
        {
            foreach (var data in Datas)
            {
                if (data.second == marketId)
                    return data.first;
            }

            // Thrown without a message for any ID not in the table, including null.
            throw new System.ArgumentException();
        }
    }
}
