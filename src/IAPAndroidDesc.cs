/*
 * Maps each in-game product to its Android store product ID with a switch. The ID strings are the
 * same as those in the iOS table.
 */
using UnityEngine;
using Model.IAP;

public class IAPAndroidDesc : Purchaser.IAPProductDesc
{
    /// <summary>
    /// Works in one direction only. There is no reverse lookup from ID to product here.
    /// </summary>
    public override string GetMarketID(Purchaser.IAPProduct product)
    {
        switch (product)
        {
			case Purchaser.IAPProduct.GEM_01:
				return "zombie.gem.01";
			case Purchaser.IAPProduct.GEM_02:
				return "zombie.gem.02";
			case Purchaser.IAPProduct.GEM_03:
				return "zombie.gem.03";
			case Purchaser.IAPProduct.GEM_04:
				return "zombie.gem.04";
			case Purchaser.IAPProduct.GEM_05:
				return "zombie.gem.05";
			case Purchaser.IAPProduct.GEM_06:
				return "zombie.gem.06";

			case Purchaser.IAPProduct.PACKAGE_ATT01:
				return "zombie.package.att01";
			case Purchaser.IAPProduct.PACKAGE_ATT02:
				return "zombie.package.att02";
			case Purchaser.IAPProduct.PACKAGE_ATT03:
				return "zombie.package.att03";
			case Purchaser.IAPProduct.PACKAGE_DEF01:
				return "zombie.package.def01";
			case Purchaser.IAPProduct.PACKAGE_DEF02:
				return "zombie.package.def02";
			case Purchaser.IAPProduct.PACKAGE_DEF03:
				return "zombie.package.def03";
			case Purchaser.IAPProduct.PACKAGE_GROW01:
				return "zombie.package.grow01";
			case Purchaser.IAPProduct.PACKAGE_GROW02:
				return "zombie.package.grow02";
			case Purchaser.IAPProduct.PACKAGE_GROW03:
				return "zombie.package.grow03";
			case Purchaser.IAPProduct.PACKAGE_DRONE01:
				return "zombie.package.drone01";
			case Purchaser.IAPProduct.PACKAGE_DRONE02:
				return "zombie.package.drone02";

			case Purchaser.IAPProduct.PACKAGE_BUFF01:
				return "zombie.buff.01";
			case Purchaser.IAPProduct.PACKAGE_BUFF02:
				return "zombie.buff.02";

			case Purchaser.IAPProduct.PACKAGE_GOLD:
				return "zombie.gold.01";
			// An unlisted product gets an empty string instead of an exception, so callers must
			// check for it. The table-based maps throw in that case.
			default:
                return string.Empty;
        }
    }
}
