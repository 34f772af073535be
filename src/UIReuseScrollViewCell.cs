/*
 * Base of the cell objects a UIReuseGrid fills: UpdateData hands the cell the item it shows.
 */
using UnityEngine;

public class UIReuseScrollViewCell : MonoBehaviour
{
	public virtual void UpdateData(IReuseCellData CellData)
	{
	}
}
