public class EmptyTowerDefenser : TowerDefenser // TODO(level): an empty build slot
{
}
