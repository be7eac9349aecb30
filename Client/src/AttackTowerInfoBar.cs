using UnityEngine;

/// <summary>
/// A floating info bar above whichever attacker is selected. Selecting anything else hides it.
/// </summary>
public class AttackTowerInfoBar:MonoBehaviour
{
    public GameObject   Root;
    public UILabel      NameLabel;
    public UILabel      HPLabel;
    public UILabel      SpeedLabel;
    public UILabel      AttackLabel;
    public UILabel      DefenseLabel;
    TowerDefenseAttacker m_attack;

    Transform m_transform;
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
    /// Subscribing here and unsubscribing in OnDisable keeps the static event from holding a
    /// disabled bar.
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

    void Show(TowerDefenseAttacker attack)
    {
        m_attack = attack;
        Root.SetActive(true);
        NameLabel.text  = attack.towerInfo.Name + "(" + attack.level + "级)";
        RefreshInfo();
        // Speed, attack and defense are read once at selection. Only HP is refreshed each frame.
        SpeedLabel.text = attack.towerInfo.MoveSpeed.ToString();
        AttackLabel.text = attack.attack.ToString();
        DefenseLabel.text = attack.defense.ToString();
    }
    public void OnSelectObject(GameObject obj, Vector3 hitPoint)
    {
        TowerDefenseAttacker attack = obj.GetComponentInChildren<TowerDefenseAttacker>();
        if (attack != null)
        {
            Show(attack);
            return;
        }
        Root.SetActive(false);
    }

    void Update()
    {
        if (!Root.activeSelf) { return; }
        // The target can stop being valid while selected, so the bar hides instead of reading it.
        if (!m_attack.IsValid())
        {
            Root.SetActive(false);
            return;
        }
        Vector3 pos = m_attack.transform.position;
        // Lifted one unit up so the bar sits above the model.
        pos = new Vector3(pos.x, pos.y + 1, pos.z);
        transform.position = UIManager.ScenePosToUIPos(pos, 20);
        RefreshInfo();
    }

    void RefreshInfo()
    {
        Creature creature = m_attack.logicObject.GetComponent<Creature>();
        HPLabel.text = creature.HP + "/" + creature.MaxHP;
    }
}
