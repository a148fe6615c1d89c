/// <summary>
/// Vertical list: a one-column grid of cells of one size, pooled and filled through the data
/// source.
/// </summary>
public class VListController : GridListController
{
}
