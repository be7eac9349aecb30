/*
 * A floating level-up and sell bar for a placed defense tower. Selecting an active TowerDefenser
 * opens it, unless that defenser is exactly EmptyTowerDefenser. Its buttons hide the bar and then
 * act on the stored defenser. Each frame it pins itself to the tower's screen position until the
 * tower stops being valid.
 */
using UnityEngine;

public class DefenseTowerLevelUpBar:MonoBehaviour
{
    public GameObject   Root;
    public UILabel      LevelUpDescLabel;
    public UILabel SellDescLabel;
    /// <summary>
    /// Passed to ScenePosToUIPos as the second argument when the bar is positioned over the tower.
    /// </summary>
    public float heightRefix = 60;
    TowerDefenser       m_defenser;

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

    void OnEnable()
    {
        Root.SetActive(false);
        ControllerManager.On_SelectObject += OnSelectObject;
    }

    void OnDisable()
    {
        ControllerManager.On_SelectObject -= OnSelectObject;
    }

    void Show(TowerDefenser defenser)
    {
        m_defenser          = defenser;
        Root.SetActive(true);
        LevelUpDescLabel.text = m_defenser.GetLevelUpDesc();
        SellDescLabel.text = StrDictionary.GetStr(855, m_defenser.GetSelloutResource());        
    }
    void OnSelectObject(GameObject obj, Vector3 hitPoint)
    {         
         // Searches upward through parents, so clicking any child part of a tower still finds its
         // TowerDefenser.
         TowerDefenser defenser = obj.GetComponentInParent<TowerDefenser>();
        if (defenser != null && defenser.active)
        {
            // Compares exact types, so only EmptyTowerDefenser itself hides the bar; a subclass of
            // it would not match.
            if(defenser.GetType() == typeof(EmptyTowerDefenser))
            {
                Root.SetActive(false);
                return;
            }
            Show(defenser);
            return;
        }
        Root.SetActive(false);
    }

    public void OnBtnLevelUp()
    {
        // At level 3 or above the button does nothing, and the bar stays open.
        if (m_defenser.level >= 3) { return; }
        // The bar is hidden before LevelUp runs, so the defenser's state may change after the bar
        // is already gone.
        Root.SetActive(false);
        m_defenser.LevelUp();
    }

    public void OnBtnSell()
    {
        Root.SetActive(false);
        m_defenser.SellOut();       
    }

    void Update()
    {
        if (!Root.activeSelf) { return; }
        if (!m_defenser.IsValid())
        {
            Root.SetActive(false);
            return;
        }
        Vector3 pos = m_defenser.transform.position;
        transform.position = UIManager.ScenePosToUIPos(pos, heightRefix);
    }  
}
