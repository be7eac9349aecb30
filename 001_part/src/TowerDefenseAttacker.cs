using UnityEngine;

public class TowerDefenseAttacker : MonoBehaviour // TODO(level): an attacking unit; only what the info bar reads so far
{
    public Table_AttackTower towerInfo;
    public int level = 1;
    public int attack;
    public int defense;
    public LogicObject logicObject;
}
