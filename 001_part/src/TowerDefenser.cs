using UnityEngine;

public class TowerDefenser : MonoBehaviour // TODO(level): a placed defence tower; only what the level-up bar and the HUD call so far
{
    public bool active = true;
    public int level = 1;
    public Table_DefenseTower towerInfo;
    public LogicObject logicObject;

    /// <summary>The next level's cost and attack bonus, or the top-level text at level 3.</summary>
    public string GetLevelUpDesc()
    {
        if (level >= 3)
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
        if (level >= 3)
        {
            return;
        }
        TowerDefenseSceneManager scene = Singleton<TowerDefenseSceneManager>.instance;
        int cost = towerInfo.LevelUpResource_[level - 1];
        if (scene.curResource < cost)
        {
            return;
        }
        scene.curResource -= cost;
        level++;
    }

    public void SellOut()
    {
        Singleton<TowerDefenseSceneManager>.instance.curResource += GetSelloutResource();
        Destroy(gameObject);
    }
}
