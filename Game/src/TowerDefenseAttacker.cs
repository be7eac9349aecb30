using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An attacking unit: stats from its AttackTower row and level, HP on its logic object; it walks
/// its corners to the power source.
/// </summary>
public class TowerDefenseAttacker : MonoBehaviour
{
    public Table_AttackTower towerInfo;
    public int level = 1;
    public int attack;
    public int defense;
    public LogicObject logicObject;

    private List<Vector3> _path;
    private int _next;
    private float _slowRate;
    private float _slowTime;

    public void Init(Table_AttackTower info, int level)
    {
        towerInfo = info;
        this.level = level;
        attack = info.Attack + TowerDefenseSceneManager.LevelAdd(info.AddAttackLevel_, level);
        defense = info.Defense + TowerDefenseSceneManager.LevelAdd(info.AddDefenseLevel_, level);
        logicObject = TowerDefenseSceneManager.CreateCreature(info.Name, level, info.Hp);
        gameObject.AddComponent<HeadBoardOwnerGfx>().logicObject = logicObject;
    }

    public void SetPath(List<Vector3> path)
    {
        _path = path;
        _next = 0;
    }

    /// <summary>Moves at MoveSpeed (slowed while a slow lasts); true once at the power source.</summary>
    public bool Walk(float dt)
    {
        float step = towerInfo.MoveSpeed * (_slowTime > 0 ? _slowRate : 1f) * dt;
        _slowTime -= dt;
        while (step > 0 && _next < _path.Count)
        {
            Vector3 pos = transform.position;
            float distance = Vector3.Distance(pos, _path[_next]);
            if (distance <= step)
            {
                transform.position = _path[_next++];
                step -= distance;
            }
            else
            {
                transform.position = pos + (_path[_next] - pos) * (step / distance);
                step = 0;
            }
        }
        return _next >= _path.Count;
    }

    public void Slow(float rate, float time)
    {
        _slowRate = rate;
        _slowTime = time;
    }

    /// <summary>Takes damage as it comes; at 0 HP the attacker is killed.</summary>
    public void Hurt(int damage)
    {
        if (logicObject.GetComponent<Creature>().HP > 0 && TowerDefenseSceneManager.Damage(logicObject, damage) == 0)
        {
            Singleton<TowerDefenseSceneManager>.instance.RemoveAttacker(this, true);
        }
    }
}
