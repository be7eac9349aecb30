using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one tower-defence level: builds the floor, the power source and the waves on
/// E_TowerDefenseLevelStart, spawns and walks the attackers, lets the player put towers on free
/// cells and use tools, and ends the level. Its numbers live in the Constant table (ids 701-705)
/// and the DefenseTower/AttackTower tables.
/// </summary>
public class TowerDefenseSceneManager
{
    const int StartResourceId = 701;
    const int PowerSourceHpId = 702;
    const int BatchIntervalId = 703;
    const int KillResourceId = 704;
    const int EffectTimeId = 705;

    public List<int> enabledDefenseTowers = new List<int>();
    public int curResource;
    /// <summary>The tool bought for the next tap on the map, -1 for none.</summary>
    public int curToolIndex { get; set; } = -1;
    public TowerDefenser powerSource;

    private GameObject _root;
    private bool _running;
    private List<List<bool>> _cells;
    private Rect _range;
    private int _startX, _startY, _endX, _endY;
    private int _curTower;
    private List<AttackTowerBatch> _batches = new List<AttackTowerBatch>();
    private int _batchIndex;
    private float _spawnTimer;
    private readonly List<TowerDefenseAttacker> _attackers = new List<TowerDefenseAttacker>();
    private readonly List<TowerDefenser> _towers = new List<TowerDefenser>();
    private EmptyTowerDefenser _putSlot;
    private GameObject _preview;
    private Camera _camera;
    private Vector3 _cameraHome;

    /// <summary>
    /// Registered at load, before the HUD's first StartLevel dispatches the event.
    /// </summary>
    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_TowerDefenseLevelStart>(evt => Singleton<TowerDefenseSceneManager>.instance.StartLevel());
        ControllerManager.On_SelectObject += (obj, point) => Singleton<TowerDefenseSceneManager>.instance.OnSelectObject(obj, point);
        MainLogic.OnUpdate += () => Singleton<TowerDefenseSceneManager>.instance.Update();
        // The level goes with the scene (its logic objects are torn down at step 1).
        EventManager.RegisterEventHandler<E_SwitchSceneStart>(evt => Singleton<TowerDefenseSceneManager>.instance._running = false);
    }

    static int Const(int id)
    {
        return Table_Constant.getById(id).Value;
    }

    /// <summary>What a table's level-2 and level-3 column pair adds at the given level.</summary>
    public static int LevelAdd(int[] adds, int level)
    {
        return level > 1 ? adds[level - 2] : 0;
    }

    /// <summary>A logic object with AttrOwner and Creature at full HP.</summary>
    public static LogicObject CreateCreature(string name, int level, int hp)
    {
        LogicObject obj = LogicObjectManager.instance.CreateLogicObject();
        AttrOwner attr = obj.AddComponent<AttrOwner>();
        obj.AddComponent<Creature>();
        attr.CombatAttrs.Set(CombatAttrTypeDef.MaxHP, hp);
        attr.SetAttr(AttributeTypeDef.Name, name);
        attr.SetAttr(AttributeTypeDef.Level, level);
        attr.SetAttr(AttributeTypeDef.CurHP, hp);
        return obj;
    }

    /// <summary>Takes damage off the object's HP (not below 0), marks it dead at 0 and returns the HP left.</summary>
    public static int Damage(LogicObject obj, int damage)
    {
        AttrOwner attr = obj.GetComponent<AttrOwner>();
        int hp = Mathf.Max(0, obj.GetComponent<Creature>().HP - damage);
        attr.SetAttr(AttributeTypeDef.CurHP, hp);
        if (hp == 0)
        {
            attr.SetAttr(AttributeTypeDef.Die, (byte)1);
            obj.DispatchEvent(new E_Die());
        }
        return hp;
    }

    private void StartLevel()
    {
        DeletePutTower();
        if (_root != null)
        {
            Object.Destroy(_root);
        }
        _attackers.Clear();
        _towers.Clear();
        int level = GameLogic.CurLevel;
        _root = new GameObject("TowerDefenseLevel");

        // The floor is the same for a level every time: the generator is seeded with it.
        List<Vector3> boxes = new List<Vector3>();
        Vector3 powerPos = Vector3.zero;
        _cells = new List<List<bool>>();
        _range = new Rect();
        TowerDefenseUtils.GenerateLevel(new System.Random(level), boxes, _cells, ref _range, ref powerPos);
        _startX = -(int)_range.xMin;
        _startY = -(int)_range.yMin;
        _endX = Mathf.RoundToInt(powerPos.x - _range.xMin);
        _endY = Mathf.RoundToInt(powerPos.z - _range.yMin);
        for (int x = 0; x < _cells.Count; x++)
        {
            for (int y = 0; y < _cells[x].Count; y++)
            {
                if (_cells[x][y])
                {
                    // Nothing is built where the attackers come in or on the power source.
                    CreateSlot(x, y, false).active = !(x == _startX && y == _startY) && !(x == _endX && y == _endY);
                }
                else if (IsHole(x, y))
                {
                    CreateSlot(x, y, true);
                }
            }
        }

        GameObject power = Object.Instantiate(TowerDefenseUtils.GetTowerPrefab(TowerDefenseUtils.BaseTowerId), powerPos, Quaternion.identity, _root.transform);
        power.name = "PowerSource";
        powerSource = power.AddComponent<TowerDefenser>();
        powerSource.active = false;
        powerSource.towerInfo = Table_DefenseTower.getById(TowerDefenseUtils.BaseTowerId);
        powerSource.logicObject = CreateCreature("能源", 1, Const(PowerSourceHpId));
        power.AddComponent<HeadBoardOwnerGfx>().logicObject = powerSource.logicObject;

        enabledDefenseTowers = TowerDefenseUtils.GenerateEnabledDefenseTowers(level, new System.Random(level));
        _batches = TowerDefenseUtils.GenerateAttackTowers(GameLogic.CurMode, level);
        _batchIndex = 0;
        _spawnTimer = Const(BatchIntervalId);
        _curTower = 0;
        curResource = Const(StartResourceId);

        // Each level starts with the camera where the scene put it.
        Camera cam = Camera.main;
        if (cam != null)
        {
            if (cam != _camera)
            {
                _camera = cam;
                _cameraHome = cam.transform.position;
            }
            cam.transform.position = _cameraHome;
        }
        _running = true;
    }

    /// <summary>An empty cell between four floor cells, where a floor cell can be built.</summary>
    private bool IsHole(int x, int y)
    {
        return x > 0 && y > 0 && x < _cells.Count - 1 && y < _cells[x].Count - 1
            && _cells[x - 1][y] && _cells[x + 1][y] && _cells[x][y - 1] && _cells[x][y + 1];
    }

    private Vector3 CellPos(int x, int y, float height)
    {
        return new Vector3(x + _range.xMin, height, y + _range.yMin);
    }

    private EmptyTowerDefenser CreateSlot(int x, int y, bool hole)
    {
        Vector3 pos = CellPos(x, y, 0.5f);
        string name = (hole ? "Hole " : "Floor ") + pos.x + "," + pos.z;
        GameObject go;
        if (hole)
        {
            go = new GameObject(name);
            go.transform.SetParent(_root.transform);
            go.transform.position = pos;
            // Tapped on its top, as a floor cell is.
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.45f, 0);
            box.size = new Vector3(1, 0.1f, 1);
        }
        else
        {
            go = Object.Instantiate(TowerDefenseUtils.GetTowerPrefab(TowerDefenseUtils.FloorTowerId), pos, Quaternion.identity, _root.transform);
            go.name = name;
        }
        EmptyTowerDefenser slot = go.AddComponent<EmptyTowerDefenser>();
        slot.x = x;
        slot.y = y;
        slot.hole = hole;
        return slot;
    }

    /// <summary>index is a position in enabledDefenseTowers; an open preview changes to the new type.</summary>
    public void SetCurTower(int index)
    {
        _curTower = index;
        if (_putSlot != null)
        {
            ShowPut(_putSlot);
        }
    }

    public void MoveCamera(Vector2 d)
    {
        if (Camera.main != null)
        {
            Camera.main.transform.position += new Vector3(d.x, 0, d.y);
        }
    }

    private void OnSelectObject(GameObject obj, Vector3 point)
    {
        if (!_running || _root == null)
        {
            return;
        }
        if (curToolIndex >= 0)
        {
            UseTool(point);
            return;
        }
        EmptyTowerDefenser slot = obj.GetComponentInParent<EmptyTowerDefenser>();
        if (slot != null && slot.active)
        {
            ShowPut(slot);
        }
        else if (_putSlot != null)
        {
            DeletePutTower();
        }
    }

    /// <summary>
    /// Floor goes only into a hole, every other tower only onto a floor cell that leaves the
    /// attackers a way from the start to the power source.
    /// </summary>
    private bool CanPut(EmptyTowerDefenser slot, int towerId)
    {
        if (slot.hole != (towerId == TowerDefenseUtils.FloorTowerId))
        {
            return false;
        }
        if (slot.hole)
        {
            return true;
        }
        _cells[slot.x][slot.y] = false;
        bool open = TowerDefenseUtils.FindingPath(_cells, _startX, _startY, _endX, _endY).Count > 0;
        _cells[slot.x][slot.y] = true;
        return open;
    }

    private void ShowPut(EmptyTowerDefenser slot)
    {
        DestroyPreview();
        int towerId = enabledDefenseTowers[_curTower];
        Table_DefenseTower info = Table_DefenseTower.getById(towerId);
        _putSlot = slot;
        _preview = Object.Instantiate(TowerDefenseUtils.GetTowerPrefab(towerId), CellPos(slot.x, slot.y, slot.hole ? 0.5f : 1f), Quaternion.identity, _root.transform);
        _preview.name = "PutPreview";
        Material material = CanPut(slot, towerId) ? TowerDefenseUtils.material_g : TowerDefenseUtils.material_r;
        foreach (Renderer r in _preview.GetComponentsInChildren<Renderer>())
        {
            r.sharedMaterial = material;
        }
        // Taps go through the preview to the cells.
        foreach (Collider c in _preview.GetComponentsInChildren<Collider>())
        {
            c.enabled = false;
        }
        if (info.Range > 0)
        {
            GameObject indicator = Object.Instantiate(TowerDefenseUtils.rangeIndicatorRPrefab, _preview.transform);
            indicator.transform.localScale = Vector3.one * info.Range;
        }
        EventManager.DispatchEvent(new E_TowerDefenseShowPutMenu(true, slot.transform));
    }

    private void DestroyPreview()
    {
        if (_preview != null)
        {
            Object.Destroy(_preview);
        }
        _preview = null;
    }

    /// <summary>Builds the previewed tower if the cell takes it and curResource pays the table's cost.</summary>
    public void PutTower()
    {
        EmptyTowerDefenser slot = _putSlot;
        DeletePutTower();
        if (slot == null || !slot.active)
        {
            return;
        }
        int towerId = enabledDefenseTowers[_curTower];
        Table_DefenseTower info = Table_DefenseTower.getById(towerId);
        if (!CanPut(slot, towerId) || curResource < info.Resource)
        {
            return;
        }
        curResource -= info.Resource;
        if (slot.hole)
        {
            Object.Destroy(slot.gameObject);
            CreateSlot(slot.x, slot.y, false);
            _cells[slot.x][slot.y] = true;
        }
        else
        {
            GameObject go = Object.Instantiate(TowerDefenseUtils.GetTowerPrefab(towerId), CellPos(slot.x, slot.y, 1f), Quaternion.identity, _root.transform);
            TowerDefenser tower = go.AddComponent<TowerDefenser>();
            tower.towerInfo = info;
            tower.slot = slot;
            slot.active = false;
            _cells[slot.x][slot.y] = false;
            _towers.Add(tower);
        }
        Repath();
    }

    public void DeletePutTower()
    {
        DestroyPreview();
        _putSlot = null;
        EventManager.DispatchEvent(new E_TowerDefenseShowPutMenu(false));
    }

    /// <summary>Frees the tower's cell (TowerDefenser.SellOut).</summary>
    public void RemoveTower(TowerDefenser tower)
    {
        _towers.Remove(tower);
        tower.slot.active = true;
        _cells[tower.slot.x][tower.slot.y] = true;
        Object.Destroy(tower.gameObject);
        Repath();
    }

    /// <summary>Corners of the way from pos to the power source, null when there is none.</summary>
    private List<Vector3> PathFrom(Vector3 pos)
    {
        int x = Mathf.RoundToInt(pos.x - _range.xMin), y = Mathf.RoundToInt(pos.z - _range.yMin);
        List<Vector3> path = new List<Vector3>();
        if (x != _endX || y != _endY)
        {
            foreach (KeyValuePair<int, int> corner in TowerDefenseUtils.FindingPath(_cells, x, y, _endX, _endY))
            {
                path.Add(CellPos(corner.Key, corner.Value, 1f));
            }
            if (path.Count == 0)
            {
                return null;
            }
        }
        path.Add(powerSource.transform.position);
        return path;
    }

    /// <summary>Attackers turn to the new shortest way; one cut off keeps its old way.</summary>
    private void Repath()
    {
        foreach (TowerDefenseAttacker attacker in _attackers)
        {
            List<Vector3> path = PathFrom(attacker.transform.position);
            if (path != null)
            {
                attacker.SetPath(path);
            }
        }
    }

    private void UseTool(Vector3 point)
    {
        int i = curToolIndex;
        curToolIndex = -1;
        PlayEffect(TowerDefenseUtils.GetToolEffectPrefab(i), TowerDefenseUtils.toolSound, point);
        foreach (TowerDefenseAttacker attacker in _attackers.ToArray())
        {
            if (MathUtils.HorizenLength(attacker.transform.position - point) <= TowerDefenseUtils.ToolRanges[i])
            {
                attacker.Hurt(TowerDefenseUtils.ToolAttacks[i]);
            }
        }
        EventManager.DispatchEvent(new E_TowerDefenseUseToolComplete());
    }

    private void PlayEffect(GameObject prefab, AudioClip sound, Vector3 pos)
    {
        Object.Destroy(Object.Instantiate(prefab, pos, Quaternion.identity, _root.transform), Const(EffectTimeId));
        AudioSource.PlayClipAtPoint(sound, pos);
    }

    /// <summary>The first attacker within range of pos.</summary>
    public TowerDefenseAttacker FindTarget(Vector3 pos, float range)
    {
        foreach (TowerDefenseAttacker attacker in _attackers)
        {
            if (MathUtils.HorizenLength(attacker.transform.position - pos) <= range)
            {
                return attacker;
            }
        }
        return null;
    }

    /// <summary>An attacker leaves the map: killed (the player earns resource) or spent on the power source.</summary>
    public void RemoveAttacker(TowerDefenseAttacker attacker, bool killed)
    {
        _attackers.Remove(attacker);
        PlayEffect(TowerDefenseUtils.explosionPrefab, TowerDefenseUtils.explosionSound, attacker.transform.position);
        if (killed)
        {
            curResource += Const(KillResourceId);
        }
        else
        {
            Damage(attacker.logicObject, attacker.logicObject.GetComponent<Creature>().HP);
        }
        Object.Destroy(attacker.gameObject);
    }

    /// <summary>
    /// The waves come one after another: each unit appears its time after the one before, and a
    /// wave's first unit the Constant table's interval after the last unit of the wave before.
    /// </summary>
    private void Spawn(float dt)
    {
        AttackTowerBatch batch = _batches[_batchIndex];
        _spawnTimer -= dt;
        if (batch.towers.Count > 0 && _spawnTimer <= 0)
        {
            AttackTowerBatch.AttackTower unit = batch.towers[0];
            batch.CreateTower();
            // Type -1 units hold a place in the wave and bring no attacker.
            if (unit.type != -1)
            {
                GameObject go = Object.Instantiate(TowerDefenseUtils.GetAttackerPrefab(unit.type), CellPos(_startX, _startY, 1f), Quaternion.identity, _root.transform);
                TowerDefenseAttacker attacker = go.AddComponent<TowerDefenseAttacker>();
                attacker.Init(Table_AttackTower.getById(unit.type), unit.level);
                attacker.SetPath(PathFrom(go.transform.position));
                _attackers.Add(attacker);
            }
            _spawnTimer = batch.towers.Count > 0 ? batch.towers[0].time : Const(BatchIntervalId);
        }
        else if (batch.towers.Count == 0 && _batchIndex < _batches.Count - 1)
        {
            _batchIndex++;
        }
    }

    private void Update()
    {
        if (!_running)
        {
            return;
        }
        // The scene was left: the level went with it.
        if (_root == null)
        {
            _running = false;
            return;
        }
        float dt = Time.deltaTime;
        if (dt <= 0)
        {
            return;
        }
        Spawn(dt);
        foreach (TowerDefenseAttacker attacker in _attackers.ToArray())
        {
            if (attacker.Walk(dt))
            {
                Damage(powerSource.logicObject, attacker.attack);
                RemoveAttacker(attacker, false);
            }
        }
        foreach (TowerDefenser tower in _towers)
        {
            tower.Tick(dt);
        }

        if (powerSource.logicObject.GetComponent<Creature>().HP <= 0)
        {
            End();
            EventManager.DispatchEvent(new E_TowerDefenseLevelFailed());
        }
        else if (_batchIndex == _batches.Count - 1 && _batches[_batchIndex].towers.Count == 0 && _attackers.Count == 0)
        {
            End();
            EventManager.DispatchEvent(new E_TowerDefenseLevelSuccess());
        }
    }

    private void End()
    {
        _running = false;
        DeletePutTower();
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
