/*
 * A floating info bar for an attacking unit. It opens when a selected object, or one of its
 * children, has a TowerDefenseAttacker. It closes when the selection has none. While it is open,
 * it follows the unit and refreshes its HP every frame. It hides itself once the unit stops being
 * valid.
 */
using UnityEngine;

public class AttackTowerInfoBar:MonoBehaviour
{
    public GameObject   Root;
    public UILabel      NameLabel;
    public UILabel      HPLabel;
    public UILabel      SpeedLabel;
    public UILabel      AttackLabel;
    public UILabel      DefenseLabel;
    TowerDefenseAttacker m_attacker;

    Transform m_transform;
    /// <summary>
    /// Hides Component.transform and looks up the object's own transform only once, on first use.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (m_transform == null)
            {
                m_transform = gameObject.transform;
            }
            return m_transform;
        }
    }

    /// <summary>
    /// The bar starts hidden each time it is enabled. It stays subscribed to selection events only
    /// while enabled, so OnDisable has to remove the same handler.
    /// </summary>
    void OnEnable()
    {
        Root.SetActive(false);
        ControllerManager.On_SelectObject += OnSelectObject;
    }

    void OnDisable()
    {
        ControllerManager.On_SelectObject -= OnSelectObject;
    }

    void Show(TowerDefenseAttacker attacker)
    {
        // The attacker must be stored before RefreshInfo runs, because RefreshInfo reads
        // m_attacker.
        m_attacker = attacker;
        Root.SetActive(true);
        NameLabel.text  = attacker.towerInfo.Name + "(" + attacker.level + "级)";
        RefreshInfo();
        // Speed, attack and defense are set only here, when the bar is shown. HP is the only value
        // that updates each frame.
        SpeedLabel.text = attacker.towerInfo.MoveSpeed.ToString();
        AttackLabel.text = attacker.attack.ToString();
        DefenseLabel.text = attacker.defense.ToString();
    }
    public void OnSelectObject(GameObject obj, Vector3 hitPoint)
    {
        TowerDefenseAttacker attacker = obj.GetComponentInChildren<TowerDefenseAttacker>();
        if (attacker != null)
        {
            Show(attacker);
            return;
        }
        Root.SetActive(false);
    }

    void Update()
    {
        if (!Root.activeSelf) { return; }
        if (!m_attacker.IsValid())
        {
            Root.SetActive(false);
            return;
        }
        // Anchors the bar one world unit above the attacker's position before converting it to UI
        // space, using 20 as the second argument.
        Vector3 pos = m_attacker.transform.position;
        pos = new Vector3(pos.x, pos.y + 1, pos.z);
        transform.position = UIManager.ScenePosToUIPos(pos, 20);
        RefreshInfo();
    }

    void RefreshInfo()
    {
        // HP is read from the Creature on the attacker's logic object, not from the attacker
        // itself.
        Creature creature = m_attacker.logicObject.GetComponent<Creature>();
        HPLabel.text = creature.HP + "/" + creature.MaxHP;
    }
}
