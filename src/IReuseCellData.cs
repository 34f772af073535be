/*
 * One item of a UIReuseGrid list; Index is its position in the grid.
 */
public interface IReuseCellData
{
	int Index { get; set; }
}
