using UnityEngine;

/// <summary>
/// A placed defence tower: by its DefenseTower row and level it hits the first attacker
/// in Range every AttackTime. The power source is one too, inactive, with its logic object.
/// </summary>
public class TowerDefenser : MonoBehaviour
{
    /// <summary>False for what cannot be levelled up or sold (the power source, a used cell).</summary>
    public bool active = true;
    public int level = 1;
    public Table_DefenseTower towerInfo;
    /// <summary>The floor cell the tower stands on.</summary>
    public EmptyTowerDefenser slot;
    public LogicObject logicObject;

    private float _cooldown;

    public int attack
    {
        get { return towerInfo.Attack + TowerDefenseSceneManager.LevelAdd(towerInfo.AddAttackLevel_, level); }
    }

    /// <summary>Called by the level every frame it runs.</summary>
    public void Tick(float dt)
    {
        if (!active || towerInfo.Range <= 0 || (_cooldown -= dt) > 0)
        {
            return;
        }
        TowerDefenseAttacker target = Singleton<TowerDefenseSceneManager>.instance.FindTarget(transform.position, towerInfo.Range);
        if (target == null)
        {
            return;
        }
        _cooldown = towerInfo.AttackTime;
        // A tower described by string 856 slows instead of hurting: its attack is the percentage
        // of speed left, for as long as its attack time.
        if (towerInfo.DescStrId == 856)
        {
            target.Slow(attack / 100f, towerInfo.AttackTime);
        }
        else
        {
            target.Hurt(Mathf.Max(1, attack - target.defense));
        }
    }

    /// <summary>The next level's cost and attack bonus, or the top-level text at level 3 and for what does not attack (Range 0).</summary>
    public string GetLevelUpDesc()
    {
        if (level >= 3 || towerInfo.Range <= 0)
        {
            return StrDictionary.GetStr(860);
        }
        return StrDictionary.GetStr(859, level + 1, towerInfo.LevelUpResource_[level - 1], towerInfo.AddAttackLevel_[level - 1]);
    }

    public int GetSelloutResource()
    {
        return towerInfo.SellOutResource_[level - 1];
    }

    /// <summary>Pays the level-up cost from the level's resource; without enough nothing happens.</summary>
    public void LevelUp()
    {
        TowerDefenseSceneManager scene = Singleton<TowerDefenseSceneManager>.instance;
        if (level >= 3 || towerInfo.Range <= 0 || scene.curResource < towerInfo.LevelUpResource_[level - 1])
        {
            return;
        }
        scene.curResource -= towerInfo.LevelUpResource_[level - 1];
        level++;
    }

    public void SellOut()
    {
        TowerDefenseSceneManager scene = Singleton<TowerDefenseSceneManager>.instance;
        scene.curResource += GetSelloutResource();
        scene.RemoveTower(this);
    }
}
