/// <summary>
/// A free cell of the level's grid (x, y index its cells): a floor cell where towers are put, or
/// a hole where a floor cell can be built. active is false while a tower stands on it.
/// </summary>
public class EmptyTowerDefenser : TowerDefenser
{
    public int x;
    public int y;
    public bool hole;
}
