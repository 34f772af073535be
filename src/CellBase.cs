/*
 * Base of the list cells that ListManager refreshes through GetComponent<CellBase>().UpdateData:
 * refreshType 0 checks the price against the player's money, 1 re-reads the cell's data,
 * 2 re-reads the owned item counts.
 */
using UnityEngine;

public class CellBase : MonoBehaviour
{
	public virtual void UpdateData(int refreshType)
	{
	}
}
