using System;
using System.Collections.Generic;
using UnityEngine;

public class TowerDefenseSceneManager // TODO(level): only what the HUD and its panels call so far; no level is built yet
{
    public List<int> enabledDefenseTowers = new List<int>();
    public int curResource;
    public int curToolIndex { get; set; }
    public TowerDefenser powerSource;

    private int _curTower;
    private List<AttackTowerBatch> _batches = new List<AttackTowerBatch>();
    private int _batchIndex;

    /// <summary>
    /// Registered at load, before the HUD's first StartLevel dispatches the event.
    /// </summary>
    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_TowerDefenseLevelStart>(evt => Singleton<TowerDefenseSceneManager>.instance.StartLevel(evt.startGame));
    }

    private void StartLevel(bool startGame)
    {
        enabledDefenseTowers = TowerDefenseUtils.GenerateEnabledDefenseTowers(GameLogic.CurLevel, new System.Random(GameLogic.CurLevel));
        _batches = TowerDefenseUtils.GenerateAttackTowers(GameLogic.CurMode, GameLogic.CurLevel);
        _batchIndex = 0;
        _curTower = 0;
    }

    /// <summary>index is a position in enabledDefenseTowers.</summary>
    public void SetCurTower(int index)
    {
        _curTower = index;
    }

    public void MoveCamera(Vector2 d)
    {
        if (Camera.main != null)
        {
            Camera.main.transform.position += new Vector3(d.x, 0, d.y);
        }
    }

    public void PutTower()
    {
    }

    public void DeletePutTower()
    {
    }

    public int GetAttackTowerBatchIndex()
    {
        return _batchIndex;
    }

    /// <summary>Never null: an empty wave stands in before the first level and past the last.</summary>
    public AttackTowerBatch GetAttackTowerBatch(int i)
    {
        return i >= 0 && i < _batches.Count ? _batches[i] : new AttackTowerBatch();
    }

    public int GetTotalBatchCount()
    {
        return _batches.Count;
    }
}
