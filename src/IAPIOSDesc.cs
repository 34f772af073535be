/*
 * Maps in-game products to iOS store product IDs in both directions using one static table of
 * pairs. GetMarketID scans the table for the product and returns its ID string. GetProduct scans
 * it for an ID string and returns the product. Both throw ArgumentException when nothing matches,
 * so a product added to the enum needs a row here. The strings match the Android switch.
 */
using System;

using UnityEngine;
using Model.IAP;

public class IAPIOSDesc : Purchaser.IAPProductDesc
{
    /// <summary>
    /// Shared by every instance, with one row per product. With linear scans the first matching row
    /// wins, so a repeated product or ID makes any later row unreachable.
    /// </summary>
    static DefineStruct.Tuple<Purchaser.IAPProduct, string>[] Datas = new DefineStruct.Tuple<Purchaser.IAPProduct, string>[]
    {
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_01, "zombie.gem.01"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_02, "zombie.gem.02"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_03, "zombie.gem.03"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_04, "zombie.gem.04"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_05, "zombie.gem.05"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.GEM_06, "zombie.gem.06"),

        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_ATT01, "zombie.package.att01"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_ATT02, "zombie.package.att02"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_ATT03, "zombie.package.att03"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DEF01, "zombie.package.def01"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DEF02, "zombie.package.def02"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DEF03, "zombie.package.def03"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GROW01, "zombie.package.grow01"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GROW02, "zombie.package.grow02"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GROW03, "zombie.package.grow03"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DRONE01, "zombie.package.drone01"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_DRONE02, "zombie.package.drone02"),

        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF01, "zombie.buff.01"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_BUFF02, "zombie.buff.02"),
        new DefineStruct.Tuple<Purchaser.IAPProduct, string>(Purchaser.IAPProduct.PACKAGE_GOLD, "zombie.gold.01")
    };

    /// <summary>
    /// For example, PACKAGE_GROW02 is found in the fourteenth row and returns
    /// "zombie.package.grow02".
    /// </summary>
    public override string GetMarketID(Purchaser.IAPProduct product)
    {
        foreach(var data in Datas)
        {
            if (data.first == product)
                return data.second;
        }

        // Reached only when the product has no row. The exception carries no message.
        throw new System.ArgumentException();
    }
    
    /// <summary>
    /// Uses ordinal, case-sensitive string equality, so "Zombie.gem.01" finds nothing. A null ID
    /// also matches no row and throws.
    /// </summary>
    public Purchaser.IAPProduct GetProduct(string marketId)
    {
        foreach (var data in Datas)
        {
            if (data.second == marketId)
                return data.first;
        }

        throw new System.ArgumentException();
    }
}
