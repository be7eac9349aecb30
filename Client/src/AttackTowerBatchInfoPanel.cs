/*
 * Shows the attack-tower wave that is currently active. Each frame it reads the batch index from
 * the tower-defense scene manager. It shows that index as a one-based count over the total number
 * of batches. It then rebuilds a list with one row per tower type in that batch.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackTowerBatchInfoPanel:MonoBehaviour
{
    public UILabel      BatchIndexLabel;
    public UIContainer  AttackTowerContainer;
    void Update()
    {
        int batchIndex          = Singleton<TowerDefenseSceneManager>.instance.GetAttackTowerBatchIndex();
        AttackTowerBatch batch  = Singleton<TowerDefenseSceneManager>.instance.GetAttackTowerBatch(batchIndex);
        BatchIndexLabel.text    = "第" + (batchIndex + 1) + "/" + Singleton<TowerDefenseSceneManager>.instance.GetTotalBatchCount() + "波";
        // The callback captures this frame's batch, so rows always show the batch that the index
        // points to right now. Each data item is a tower-type key, which is used to look up the
        // table row, the level and the count.
        AttackTowerContainer.initializeItem = (obj, data) =>
        {
            CommonItem item = obj.GetComponent<CommonItem>();
            int type = (int)data;
            Table_AttackTower t = Table_AttackTower.getById(type);
            item.Label1.text = t.Name + "(" + batch.levels[type] + "级)";
            item.Label2.text = batch.typeCounts[type].ToString();
        };
        // The list is built from the keys of typeCounts, so any type whose level is read on the
        // line above must also be a key in levels.
        AttackTowerContainer.listData = new List<int>(batch.typeCounts.Keys);
        AttackTowerContainer.Refresh();
    }
}
