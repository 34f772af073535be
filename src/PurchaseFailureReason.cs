/*
 * Why a store purchase failed (Purchaser.PurchaseFailedDelegator).
 */
public enum PurchaseFailureReason
{
}
